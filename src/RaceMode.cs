/*
 * Runs a point-to-point race on a RaceController map. Setup takes the map's time limit and keeps
 * the local vehicle kinematic in a fresh game until BeginMode frees it. The first finisher stores
 * the elapsed time as their score, cuts the time left to 20 seconds and tells the others with the
 * RaceFinished RPC, and later finishers score the winner's time plus the time they took after the
 * cut.
 */
using UnityEngine;

public class RaceMode : BaseMode 
{
	public RaceController RaceMap;
    public bool raceOver = false;
    public int winnertime = 0;

	public override void MultiplayerSetup (MapController NewMap, bool MapChanged, PhotonView MainView, bool masterStart = false)
	{
		if(NewMap is RaceController)
		{
            base.MultiplayerSetup(NewMap, MapChanged, MainView);
			RaceMap = (RaceController)NewMap;
			TimeLimit = (int)RaceMap._enduranceTimeLimit;

			RaceMap.MultiplayerSetup(racetype.Race, JoinedGame);

		    // A late joiner can drive at once, while a player present at the start stays frozen
		    // until BeginMode.
		    ControlScript.Instance.newVehicle.rigidbody.isKinematic = !JoinedGame;
		}
	}

	public override void BeginMode ()
	{
		base.BeginMode();

        TargetArrow.Instance.ChangeTarget(RaceMap.CheckPoints[0].gameObject, new Color());

	    ControlScript.Instance.newVehicle.rigidbody.isKinematic = false;
	}

    protected override void Update()
    {
        if(!ModeActive)
            return;

        base.Update();
    }

    public void PlayerFinished()
    {
        if (!raceOver)
        {
            // With TimeLimit 300 and 180 seconds left, winnertime is 120.
            winnertime = (int)(TimeLimit - modeTimer);
            PhotonNetwork.player.SetScore(winnertime);
            raceOver = true;

            if (modeTimer > 20)
                modeTimer = 20;

            ScenePhotonView.RPC("RaceFinished", PhotonTargets.Others, PhotonNetwork.player);
        }
        else
            PhotonNetwork.player.SetScore((int)(winnertime + (20 - modeTimer)));
    }

    /// <summary>
    /// Handles a remote winner: their score becomes winnertime and the same 20-second cut applies,
    /// but only if no finish was recorded here yet.
    /// </summary>
    public void OtherPlayerFinished(PhotonPlayer winner)
    {
        if (!raceOver)
        {
            winnertime = winner.GetScore();
            raceOver = true;

            if (modeTimer > 20)
                modeTimer = 20;
        }
    }
}
