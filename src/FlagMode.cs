/*
 * Runs a flag mode in which the master client spawns one networked flag while time remains and the
 * other clients look that flag up in the scene. Setup starts the timer from TimeLimit for a fresh
 * game, and the master then broadcasts its timer to everyone. Finished lets the master destroy the
 * flag and saves the player's score as "FlagBest".
 */
using UnityEngine;

public class FlagMode : BaseMode
{
    public FlagScript flagObject;



    public override void MultiplayerSetup(MapController NewMap, bool MapChanged, PhotonView MainView, bool masterStart = false)
    {
        base.MultiplayerSetup(NewMap, MapChanged, MainView);

        // Only a client that did not join a game in progress starts the timer, and only when no
        // time is left on it.
        if (modeTimer <= 0 && !JoinedGame)
        {
            modeTimer = TimeLimit;
        }

        // The master sends its timer value to every client through the SyncModeTimer RPC, so late
        // joiners take the master's remaining time.
        if (PhotonNetwork.isMasterClient)
            ScenePhotonView.RPC("SyncModeTimer", PhotonTargets.All, modeTimer);

        AchievementTriggerManager.Instance.CurrentMode = ModeType.FlagMode;
        TargetArrow.Instance.SetColors(Color.yellow, Color.red);
    }

    protected override void Update()
    {
        if (!ModeActive)
            return;

        base.Update();

        if (PhotonNetwork.isMasterClient)
        {
            // Only the master spawns the flag, and only while the timer is positive; it appears at
            // y = -50 and is then given the current map through Setup.
            if (flagObject == null)
                if (modeTimer > 0)
                {
                    flagObject = PhotonNetwork.InstantiateSceneObject("PhotonFlag", new Vector3 (0,-50,0), Quaternion.Euler(0, 0, 0), 0, null)
                                 .GetComponent<FlagScript>();
                    flagObject.Setup(CurrentMap);
                }
        }
        else
        {
            // Non-master clients search the scene on each frame until a FlagScript exists.
            if (flagObject == null)
                flagObject = GameObject.FindObjectOfType<FlagScript>();
        }
    }

    public override void Finished(bool winsync = false)
    {
        base.Finished(winsync);

        if (PhotonNetwork.isMasterClient)
        {
            Debug.Log("Flag Mode Ended");
            // Only the master destroys the flag; every client still saves its own best score
            // below.
            if (flagObject != null)
                PhotonNetwork.Destroy(flagObject.gameObject);
        }

        SaveGameHandler.instance.SetScore("FlagBest", PhotonNetwork.player.GetScore(), true, true);
    }
}
