/*
 * Runs the endurance variant of a race on a RaceController map. Setup copies the map's endurance
 * time limit and hands the race type to the map, and BeginMode points the target arrow at the
 * first checkpoint and frees the local vehicle's rigidbody. While the mode is active, Update keeps
 * that rigidbody free and clears ScoreCashed every four seconds. Finished hides the checkpoints
 * and stores the player's score under "EnduranceBest".
 */
using UnityEngine;

public class EnduranceRaceMode : BaseMode
{
    public RaceController RaceMap;
    /// <summary>
    /// Seconds left until ScoreCashed is next cleared; it is set back to 4 each time it drops below
    /// zero.
    /// </summary>
    private float scoreUpdate = 4;

    public override void MultiplayerSetup(MapController NewMap, bool MapChanged, PhotonView MainView, bool masterStart = false)
    {
        // For any other map type nothing here runs, base setup included, and RaceMap keeps
        // whatever value it already held.
        if (NewMap is RaceController)
        {
            RaceMap = (RaceController)NewMap;
            TimeLimit = (int)RaceMap._enduranceTimeLimit;
            Debug.Log("Joined Game: " + JoinedGame);
            // The base call always gets false for MapChanged and masterStart, whatever this method
            // was given.
            base.MultiplayerSetup(NewMap, false, MainView, false);

            RaceMap.MultiplayerSetup(racetype.Endurance, JoinedGame);
            TargetArrow.Instance.SetColors(Color.yellow, Color.red);
        }
    }

    public override void BeginMode()
    {
        base.BeginMode();
        TargetArrow.Instance.ChangeTarget(RaceMap.CheckPoints[0].gameObject, new Color());

        ControlScript.Instance.newVehicle.rigidbody.isKinematic = false;
        ControlScript.Instance.newVehicle.rigidbody.constraints = RigidbodyConstraints.None;
    }

    public override void Finished(bool winsync = false)
    {
        base.Finished(winsync);

        if (RaceMap != null)
        {
            RaceMap.CheckPointParent.SetActive(false);
        }

        SaveGameHandler.instance.SetScore("EnduranceBest", PhotonNetwork.player.GetScore(), true, true);
    }

    protected override void Update()
    {
        if (Application.loadedLevel == 1)
            return;

        // Update returns early unless the matchmaker's current mode is endurance, so this
        // component does nothing while another mode is selected.
        if (RandomMatchmaker.Instance.gameMode.ThisMode != ModeType.EnduranceRaceMode)
        {
            return;
        }
        if (ModeActive)
        {
            // The rigidbody is made non-kinematic and unconstrained on every active frame, not
            // only once in BeginMode.
            ControlScript.Instance.newVehicle.rigidbody.isKinematic = false;
            ControlScript.Instance.newVehicle.rigidbody.constraints = RigidbodyConstraints.None;

            scoreUpdate -= Time.deltaTime;
            // With 60 frames per second, about 240 frames pass between each clearing of
            // ScoreCashed.
            if (scoreUpdate < 0)
            {
                scoreUpdate = 4;
                ScoreCashed = false;
            }
        }

        base.Update();
    }
}
