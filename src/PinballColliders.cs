/*
 * Runs the pinball table's colliders: a trigger that starts the next turn or ends the game through
 * PinballMode, and bumpers that score more with each hit by the player car. Each bumper counts its
 * own hits and swaps its material on every hit. A short cooldown, counted down in Update, blocks
 * repeat hits. PinballMode.ResetAllBumpers calls ResetBumper to clear all three at each new turn.
 */
using UnityEngine;

public class PinballColliders : MonoBehaviour
{
    public PinballMode pinballMode;

    public Material defaultMaterial;
    public Material[] hitMaterial;

    private Transform transformCache;
    private int hits = 0;

    [SerializeField]
    private float cooldown = 0;
    public float maxCooldownInSeconds = 0.5f;

    void Start()
    {
        transformCache = this.transform;
        // This overrides any value set in the Inspector. An object named SinglePlayerManager with
        // a PinballMode must exist when Start runs.
        pinballMode = GameObject.Find("SinglePlayerManager").GetComponent<PinballMode>();
    }

    void OnTriggerEnter( Collider collider )
    {
        // NewTurn runs when the player car enters, or when anything enters a trigger on an object
        // not named Resetter; only a non-car entering the Resetter is ignored.
        if( collider.transform.tag != "PlayerCar" )
            if( this.gameObject.name == "Resetter" )
                return;

        pinballMode.NewTurn();
    }

    void Update()
    {
        // The last decrement can leave cooldown below zero; the next frame snaps it to 0. Only
        // then does a hit count, because the check below needs exactly 0.
        if( cooldown > 0 )
            cooldown -= Time.deltaTime;
        else
            cooldown = 0;
    }

    void OnCollisionEnter( Collision collider )
    {
        if( collider.transform.tag != "PlayerCar" )
            return;

        // Scoring depends on the object's name, while ResetBumper checks its tag.
        if( this.gameObject.name == "Bumper" && cooldown == 0 )
        {
            Debug.Log( "<b>BUMPER HIT</b>" );
            hits++;

            cooldown = maxCooldownInSeconds;

            SoundManager.PlayOnce( Camera.main.GetComponent<AudioSource>(), "PinballPing" );

            // Hits 1 to 5 score 25, 50, 75, 100 and 150 and show hitMaterial[0] to [4], so the
            // array needs five entries; later hits score 150 each.
            switch( hits )
            {
                case 1:
                    pinballMode.TriggerBumperScore( transformCache, 25 );
                    this.renderer.material = hitMaterial[0];
                    break;

                case 2:
                    pinballMode.TriggerBumperScore( transformCache, 50 );
                    this.renderer.material = hitMaterial[1];
                    break;

                case 3:
                    pinballMode.TriggerBumperScore( transformCache, 75 );
                    this.renderer.material = hitMaterial[2];
                    break;

                case 4:
                    pinballMode.TriggerBumperScore( transformCache, 100 );
                    this.renderer.material = hitMaterial[3];
                    break;

                case 5:
                    pinballMode.TriggerBumperScore( transformCache, 150 );
                    this.renderer.material = hitMaterial[4];
                    break;

                default:
                    pinballMode.TriggerBumperScore( transformCache, 150 );

                    // Picks [3] when the shared material is [4], and [4] otherwise.
                    if( this.renderer.sharedMaterial == hitMaterial[4] )
                        this.renderer.material = hitMaterial[3];
                    else
                        this.renderer.material = hitMaterial[4];

                    break;
            }
        }
    }

    public void ResetBumper()
    {
        if( this.gameObject.tag == "PinballBumper" )
        {
            hits = 0;
            cooldown = 0;
            this.renderer.material = defaultMaterial;
        }
    }
}
