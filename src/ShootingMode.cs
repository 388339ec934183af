/*
 * Runs a shooting mode with a fixed set of networked projectile weapons that are created at
 * BeginMode far below the map and destroyed at Finished. Update re-equips the current weapon once
 * the reload time has passed since the last shot, fires on the backslash key and refreshes a score
 * string. Fire cycles through the weapons in order. Finished saves the score as "DeathmatchBest".
 */
using UnityEngine;

public class ShootingMode : BaseMode
{
    /// <summary>
    /// weaponGOs and weapons are parallel arrays. BeginMode fills both up to weapons.Length, so
    /// weaponGOs needs at least that many slots.
    /// </summary>
    public GameObject[] weaponGOs = new GameObject[1];
    public ProjectileWeapon[] weapons = new ProjectileWeapon[1];
    int weaponCounter = 0;
    [SerializeField] float _reloadTime = 5.0f;
    float _timeSinceLastShot = 0.0f;
    public string publicScore = string.Empty;
    
    public override void MultiplayerSetup(MapController NewMap, bool MapChanged, PhotonView MainView, bool masterStart = false)
    {
        base.MultiplayerSetup(NewMap, MapChanged, MainView);


        Debug.Log ("<b>Multiplayer Shooting Mode Initialised</b>");
        AchievementTriggerManager.Instance.CurrentMode = ModeType.DeathmatchMode;

        PhotonNetwork.player.SetScore(0);
    }

    public override void BeginMode()
    {
        base.BeginMode ();
        Debug.Log ("<b>MODE STARTS.</b>");

        for (int i = 0; i < weapons.Length; i ++)
        {
            // Each weapon is spawned 10000 units below the origin, out of play.
            weaponGOs[i] = PhotonNetwork.Instantiate ("PhotonShurikenTest", Vector3.down * 10000, Quaternion.identity, 0);
            weapons [i] = weaponGOs [i].GetComponent<ProjectileWeapon> ();
        }
    }

	public override void Finished (bool winsync = false)
	{

        // The weapons are destroyed before the base Finished runs.
        for (int i = 0; i < weapons.Length; i ++)
        {
            PhotonNetwork.Destroy(weaponGOs[i]);
        }
        
		base.Finished (winsync);

        SaveGameHandler.instance.SetScore("DeathmatchBest", PhotonNetwork.player.GetScore(), true, true);
    }

    protected override void Update()
    {
        if (!ModeActive)
            return;

    	base.Update ();

        _timeSinceLastShot += Time.deltaTime;

        // With the default 5-second reload, the current weapon is equipped once more than 5
        // seconds have passed since the last shot and it is not already equipped.
        if (_timeSinceLastShot > _reloadTime && !weapons[weaponCounter].equipped)
        {
            weapons [weaponCounter].Equip ();
        }

        if (Input.GetKeyDown (KeyCode.Backslash))
        {
            Fire ();
        }


        publicScore = PhotonNetwork.player.GetScore().ToString() + " POINTS!";
    }

    public void Fire ()
    {
        if (ModeActive && weapons[weaponCounter].equipped)
        {
            // The reload clock restarts only when a shot is actually fired.
            _timeSinceLastShot = 0.0f;

            weapons [weaponCounter].Fire ();

            // Round-robin order: with 3 weapons the counter goes 0, 1, 2, 0.
            if (weaponCounter < weapons.Length - 1) 
            {
                weaponCounter ++;
            } else
            {
                weaponCounter = 0;
            }
        }
    }
}
