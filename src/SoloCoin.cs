/*
 * A spinning collectible coin owned by a SoloCoinMode. When a collider named "frontcol" on an
 * object tagged "EnemyCar" touches it, it adds to the mode's score by coin type, shows a popup and
 * plays a sound, then drops itself at a new random spot on the map.
 */
using UnityEngine;


public class SoloCoin : MonoBehaviour
{

    public enum SoloCoinType : int { Gold, Silver, Bronze };
    [SerializeField]
    private Mesh lowQualityMesh;
    [SerializeField]
    private Material lowQualityMaterial;
    [SerializeField]
    private BoxCollider boxCollider;

    private Vector3 hitPoint = Vector3.zero;
    private RaycastHit hit;

    public SoloCoinType coinType;
    public SoloCoinMode coinMode;

	// Use this for initialization
	void Start () 
    {
        // At graphics level 0 the coin swaps to the low-quality mesh and material and resizes its
        // transform and box collider to match.
        if (ControlScript.graphicsLevel == 0)
        {
            this.GetComponent<MeshFilter>().mesh = lowQualityMesh;
            transform.localScale = new Vector3(4, 0.25f, 4);
            boxCollider.size = new Vector3(1, 2, 1);
            renderer.material = lowQualityMaterial;
        }
	}

    public void SetParentMode(SoloCoinMode cm)
    {
        coinMode = cm;
    }
	// Update is called once per frame
	void Update () 
    {

        transform.Rotate(Vector3.forward * 100 *Time.deltaTime);
        // Coins that fall below y -50 are moved to a fresh random position.
        if (transform.position.y < -50f)
        {
            transform.position = coinMode.spManager.mapController.RandomCoinPos();
        }
	}

    void OnTriggerEnter(Collider trigger)
    {
        // Only a collider named "frontcol" whose grandparent is tagged "EnemyCar" counts; gold
        // adds 3, silver 2 and bronze 1.
        if (trigger.name == "frontcol" && trigger.transform.parent.transform.parent.gameObject.tag == "EnemyCar")
        {
            
            if (coinType == SoloCoinType.Gold)
            {
                coinMode.coinScore += 3;
                MainUIControler.Instance.playScorePopUp(this.transform, 3, Color.yellow);
            }
            if (coinType == SoloCoinType.Silver)
            {
                coinMode.coinScore += 2;
                MainUIControler.Instance.playScorePopUp(this.transform, 2, Color.white);
            }
            if (coinType == SoloCoinType.Bronze)
            {
                coinMode.coinScore += 1;
                MainUIControler.Instance.playScorePopUp(this.transform, 1, Color.red);
            }
            SoundManager.PlayOnce(Camera.main.GetComponent<AudioSource>(), "CoinSound");
            Reset();
        }
    }

    public void Reset()
    {
        // Casts down up to 1000 units from a random map position and sets the coin on the surface
        // it hits, raised by half its collider height; on a miss it calls itself again with a new
        // random position.
        if (Physics.Raycast(coinMode.spManager.mapController.RandomCoinPos(), -Vector3.up, out hit, 1000))
        {
            hitPoint = hit.point;
            hitPoint.y += collider.bounds.extents.y;
            transform.position = hitPoint;
        }
        else Reset();
    }
}
