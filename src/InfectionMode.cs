/*
 * Runs a tag-style infection mode in which each player is a survivor or a zombie, with the role
 * stored in the "state" custom property written through CustomPropertiesHelper. On BeginMode the
 * master picks a random host zombie. Property-change callbacks then refresh zombie visuals, report
 * zombies to the matchmaker, update LocalPosition and end the round early when no survivor car is
 * left. Update counts the timer down, sends a cargo plane below 100 seconds, ends the round
 * through the EndCurrentGame RPC once the timer is negative, and every two seconds aims the target
 * arrow at the nearest opponent.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class InfectionMode : BaseMode
{
    /// <summary>
    /// Starts at 1 and changes only when a non-master client learns from the "zombieID" property
    /// that it is the host zombie.
    /// </summary>
    private int nextZombieHost = 1;
    public string HostZombieText =
        "Tip: You are the zombie!\nTag everyone else within the time limit to win.";
    /// <summary>
    /// True when this client was picked as the first zombie, either by GetZombie on the master or
    /// through the "zombieID" property on other clients.
    /// </summary>
    private bool hostZombie = false;

    /// <summary>
    /// Set when the local player became a zombie by joining late, by being tagged or by suicide;
    /// the results screen receives it.
    /// </summary>
    public bool taggedZombie = false;
    public bool updateZombies = false;
    public float updateZombiesTimer = 0;
    /// <summary>
    /// Outcome flag sent with EndCurrentGame and passed to the results screen.
    /// </summary>
    private bool zombiesWin = false;
    public float tagLabelTimer = 0;

    /// <summary>
    /// Seconds until the next nearest-player search; reset to 2 after a search, or to 10 when no
    /// target is found.
    /// </summary>
    private float nearestPlayerUpdateTimer = 0;

    // Raised by VehicleInfectionScript.GiveZombieScores for each tag this player makes.
    public int playersTaggedByUs = 0;

    public override void MultiplayerSetup(MapController NewMap, bool MapChanged, PhotonView MainView, bool masterStart = false)
    {
        base.MultiplayerSetup(NewMap, MapChanged, MainView);
        // A client that joins a round already under way starts as a zombie, while a client present
        // at the start begins as a survivor.
        if (JoinedGame)
        {
            taggedZombie = true;
            CustomPropertiesHelper.instance.state = PlayerState.Zombie;
        }
        else
        {
            taggedZombie = false;
            CustomPropertiesHelper.instance.state = PlayerState.Survivor;
        }

        hostZombie = false;
        playersTaggedByUs = 0;

        TimeLimit = NewMap.infectionModeTimeLimit;

        // The timer starts from the map's limit only for a fresh game that has no time left on it.
        if (modeTimer <= 0 && !JoinedGame)
        {
            modeTimer = TimeLimit;
        }
        AchievementTriggerManager.Instance.CurrentMode = ModeType.InfectionMode;
        TargetArrow.Instance.SetColors(Color.white, Color.red);
        
        PhotonNetwork.player.SetScore(0);
    }

    private void GetZombie()
    {
        // Only the master chooses. Five indices are drawn, but only the last one counts; with 4
        // players the int form of Random.Range gives 0 to 3.
        if (PhotonNetwork.player.isMasterClient)
        {
            var tmp = 0;
            for (int i = 0; i < 5; i++)
            {
                tmp = Random.Range(0, PhotonNetwork.playerList.Length);
            }
            Debug.Log("<b>NUMBER OF PEOPLE IN PLAYER LIST </b>:" + PhotonNetwork.playerList.Length);

            CustomPropertiesHelper.instance.NextZombieID = PhotonNetwork.playerList[tmp].ID;

            // The callback's "zombieID" branch skips the master client, so when the master draws
            // its own ID it marks itself HostZombie here instead.
            if (CustomPropertiesHelper.instance.NextZombieID == PhotonNetwork.player.ID)
            {
                CustomPropertiesHelper.instance.state = PlayerState.HostZombie;
                hostZombie = true;
            }
        }
    }

    public override void BeginMode()
    {
        base.BeginMode();
        GetZombie();
        Debug.LogError("player id: " + PhotonNetwork.player.ID + " / " + nextZombieHost);
        // The first nearest-player search runs about two seconds after the mode begins.
        nearestPlayerUpdateTimer = 2;
        PhotonNetwork.player.SetScore(0);
    }

    public override void Connected()
    {
        base.Connected();
    }

    public override void PlayerSuicide(GameObject Player)
    {
        // Only a survivor who takes their own life becomes a SuicideZombie and triggers the
        // achievement; a player who is already a zombie keeps their state.
        if (!taggedZombie && !hostZombie)
        {
            AchievementTriggerManager.Instance.HitTrigger("Not Gone According To Plan");
            CustomPropertiesHelper.instance.state = PlayerState.SuicideZombie;
            taggedZombie = true;
        }

        base.PlayerSuicide(Player);
    }

    public void ResetZombie(bool duringCountdown = false)
    {

        // Clears the tag and win flags and republishes the saved player level; hostZombie and the
        // "state" property are left unchanged.
        taggedZombie = false;
        zombiesWin = false;

        CustomPropertiesHelper.instance.playerLevel = SaveGameHandler.instance.GetPlayerLevel();
    }

    protected override void Update()
    {
        if (!ModeActive)
            return;
        // The timer only counts down while it is positive, so once it drops to zero or below it
        // stays there.
        if (modeTimer > 0)
        {
            modeTimer -= Time.deltaTime;

            if (PhotonNetwork.isMasterClient)
            {
                if (RandomMatchmaker.Instance.BonusDrop)
                {
                    // Clearing BonusDrop before spawning means the cargo plane appears once below
                    // 100 seconds, for as long as BonusDrop stays false.
                    if (modeTimer < 100)
                    {
                        RandomMatchmaker.Instance.BonusDrop = false;
                        RandomMatchmaker.Instance.BonusPlane = PhotonNetwork.Instantiate("CargoPlane",
                            new Vector3(-200, 0), Quaternion.identity, 0);
                    }
                }
            }
        }

        // The timer can go negative by counting down, or by being forced to -1 in the property
        // callback or in PlayerDisconnected. The master then broadcasts EndCurrentGame with
        // zombiesWin. On all other frames, and on every non-master client, the mode UI is
        // refreshed.
        if (modeTimer < 0 && PhotonNetwork.isMasterClient)
        {
            ScenePhotonView.RPC("EndCurrentGame", PhotonTargets.All, zombiesWin);
        }
        else
        {
            MainUIControler.Instance.UpdateMultiModeUI(this, modeTimer);
        }

        if (nearestPlayerUpdateTimer >= 0)
        {
            nearestPlayerUpdateTimer -= Time.deltaTime;
        }
        else
        {
            nearestPlayerUpdateTimer = 2;
            // Every zombie state (Zombie, HostZombie, SuicideZombie) contains "Zombie", so all of
            // them hunt survivors, and only a Survivor tracks zombies.
            if (CustomPropertiesHelper.instance.state.ToString().Contains("Zombie"))
            {
                SearchForNearestPlayer(true);
            }
            else
            {
                SearchForNearestPlayer(false);
            }
        }
    }

    /// <summary>
    /// Scans every EnemyCar and keeps the closest one on the other side, measuring from the
    /// PlayerCar. For example, of opponents 30 and 12 units away, the 12-unit one becomes the
    /// target.
    /// </summary>
    private void SearchForNearestPlayer(bool isZombie)
    {
        GameObject nearestPlayer = null;
        GameObject player = GameObject.FindGameObjectWithTag("PlayerCar");
        GameObject[] cars = GameObject.FindGameObjectsWithTag("EnemyCar");

        PhotonView photonView;
        foreach (GameObject survivor in cars)
        {
            if (survivor == null) continue;
            photonView = survivor.GetComponent<PhotonView>();

            if (photonView == null) continue;

            // Because && binds tighter than ||, this reads as (target is Survivor and we are a
            // zombie) or (target is any zombie state and we are not).
            if ((PlayerState)(int)photonView.owner.customProperties["state"] == PlayerState.Survivor
                && isZombie ||
                ((PlayerState)(int) photonView.owner.customProperties["state"]).ToString().Contains("Zombie") && !isZombie)
            {
                if (nearestPlayer == null)
                {
                    nearestPlayer = survivor;
                }
                else if (Vector3.Distance(player.transform.position,survivor.transform.position) <
                    Vector3.Distance(player.transform.position, nearestPlayer.transform.position))
                {
                    nearestPlayer = survivor;
                }
            }
        }
        if (TargetArrow.Instance != null)
        {
            if (nearestPlayer != null)
            {
                TargetArrow.Instance.ChangeTarget(nearestPlayer, Color.red);
            }
            else
            {
                TargetArrow.Instance.RemoveTarget();
                // With no opponent left, the arrow is cleared and the next search waits 10 seconds
                // instead of 2.
                nearestPlayerUpdateTimer = 10;
            }
        }
    }

    /// <summary>
    /// Photon passes the changed player and the hashtable of changed properties. Nothing here runs
    /// unless the mode is active.
    /// </summary>
    void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
    {
        if (ModeActive)
        { 

        var localPos = 0;
        PhotonPlayer player = playerAndUpdatedProps[0] as PhotonPlayer;
        ExitGames.Client.Photon.Hashtable props =
            playerAndUpdatedProps[1] as ExitGames.Client.Photon.Hashtable;

        GameObject[] cars = GameObject.FindGameObjectsWithTag("EnemyCar");
        // The car array is grown by one so the local PlayerCar is handled together with every
        // EnemyCar.
        System.Array.Resize(ref cars, cars.Length + 1);
        cars[cars.Length-1] = GameObject.FindGameObjectWithTag("PlayerCar");

            if (props.ContainsKey("zombieID"))
            {
                Debug.Log("Actually, this happens to me, too!");
                var newHostZombie = (int) props["zombieID"];
                // Only a non-master client named in "zombieID" becomes HostZombie here; the master
                // handles its own pick in GetZombie.
                if ((PhotonNetwork.player.ID == newHostZombie) && !PhotonNetwork.player.isMasterClient)
                {
                    nextZombieHost = newHostZombie;
                    CustomPropertiesHelper.instance.state = PlayerState.HostZombie;
                    hostZombie = true;
                }
            }


        // When any player's state changes, every car is checked again. Zombie cars show
        // ZombieEffect and get a VehicleInfectionScript once, while survivor cars hide the effect
        // and are counted in localPos.
        if (props.ContainsKey("state"))
            {
                PhotonView photonView;
                foreach (GameObject car in cars)
                {
                    photonView = car.GetPhotonView();
                    if (photonView != null)
                        if (((PlayerState)(int)photonView.owner.customProperties["state"]).ToString().Contains("Zombie"))
                        {
                            car.transform.Find("ZombieEffect").gameObject.SetActive(true);
                            if (car.GetComponent<VehicleInfectionScript>() == null)
                                car.AddComponent<VehicleInfectionScript>();
                        }
                        else
                        {
                            localPos ++;
                            car.transform.Find("ZombieEffect").gameObject.SetActive(false);
                        }
                }
                // A SuicideZombie is reported with -1 as its ID and a tagged Zombie with its
                // player ID; a HostZombie change is not reported.
                if ((int)props["state"] == (int)PlayerState.SuicideZombie)
                {
                    RandomMatchmaker.Instance.UpdateZombies(player.name, -1);
                }
                else if ((int)props["state"] == (int)PlayerState.Zombie)
                {
                    RandomMatchmaker.Instance.UpdateZombies(player.name, player.ID);
                }

                // No survivor cars left means the zombies have won, and -1 makes Update end the
                // round on the master.
                if (localPos == 0)
                {
                    zombiesWin = true;
                    modeTimer = -1;
                }
            // LocalPosition ends up as the size of the other side. With 5 players and 2 survivor
            // cars, a survivor gets 5 - 2 = 3 zombies and a zombie gets 2 survivors.
            if ((int)PhotonNetwork.player.customProperties["state"] == (int)PlayerState.Survivor)
            {
                LocalPosition = PhotonNetwork.playerList.Length - localPos;
            }
            else
            {
                LocalPosition = localPos;
            }
            }
            
            // Any property change during play makes GetTopScores rebuild its text.
            ScoreCashed = false;
        }
    }

    public override void Finished(bool winsync = false)
    {
        base.Finished(winsync);
        // The winner flag sent with the end call replaces the local zombiesWin.
        zombiesWin = winsync;
        TargetArrow.Instance.RemoveTarget();
    }

    public override string GetGameTip()
    {
        return base.GetGameTip();
    }

    public void RemoveZombieEffects()
    {
        // Resets the per-round counters and hides ZombieEffect on every car, so the next round
        // starts without leftover zombie visuals.
        CustomPropertiesHelper.instance.playerLevel = SaveGameHandler.instance.GetPlayerLevel();
        playersTaggedByUs = 0;
        taggedZombie = false;
        zombiesWin = false;
        tagLabelTimer = 0;

        GameObject[] cars = GameObject.FindGameObjectsWithTag("EnemyCar");
        foreach (GameObject enemycar in cars)
        {
            if (enemycar != null)
                if (enemycar.transform.Find("ZombieEffect") != null)
                    enemycar.transform.Find("ZombieEffect").gameObject.SetActive(false);
        }

        GameObject playercar = GameObject.FindGameObjectWithTag("PlayerCar");
        if (playercar != null)
            playercar.transform.Find("ZombieEffect").gameObject.SetActive(false);
    }

    public override string GetScorelist()
    {
        if (ModeActive)
        {
            var tmpString = "Status - Players:";
            for (int i = 0; i < PhotonNetwork.playerList.Length; i++)
            {
                // Unnamed players are shown as "Guest" plus their list index; for example, the
                // third unnamed entry shows as "Guest2".
                if (PhotonNetwork.playerList[i].name == string.Empty)
                    tmpString += "\n" + ((PlayerState)(int)PhotonNetwork.playerList[i].customProperties["state"]).ToString() + " - Guest" + i + " [Lv" + PhotonNetwork.playerList[i].customProperties["playerLevel"] + "]";

                else
                    tmpString += "\n" + ((PlayerState)(int)PhotonNetwork.playerList[i].customProperties["state"]).ToString() + " - " + PhotonNetwork.playerList[i].name + " [Lv" + PhotonNetwork.playerList[i].customProperties["playerLevel"] + "]";
            }
            return tmpString;
        }
        return base.GetScorelist();
    }

    public override void PlayerDisconnected()
    {
        base.PlayerDisconnected();
        // Counts roles among the remaining players, where any state other than Survivor counts as
        // a zombie. Both outcomes force the round to end by setting the timer to -1.
        var zombieCount = 0;
        var survivorCount = 0;
        for (int i = 0; i < PhotonNetwork.playerList.Length; i++)
        {
            if ((int)PhotonNetwork.playerList[i].customProperties["state"] == (int)PlayerState.Survivor)
                survivorCount ++;
            else
                zombieCount ++;
        }
            
        // The zombie count is checked first, so if both counts are zero the survivors win.
        if (zombieCount == 0)
        {
            zombiesWin = false;
            modeTimer = -1;
        }
        else if (survivorCount == 0)
        {
            zombiesWin = true;
            modeTimer = -1;
        }
    }

    public override void ShowResults()
    {
        // The flags go to the results screen before RemoveZombieEffects resets taggedZombie and
        // playersTaggedByUs.
        ResultsManager.Instance.NewResultsScreen(this, zombiesWin, hostZombie, taggedZombie, playersTaggedByUs);
        RemoveZombieEffects();
    }

    /// <summary>
    /// Returns the local player's side first: a survivor sees survivors and then zombies, and a
    /// zombie sees zombies (HostZombie first) and then survivors. The flag localIsSurvivor is set
    /// when the local player is a survivor, so zombies come first when it is clear. LocalPosition is
    /// set to the size of the other side.
    /// </summary>
    protected override PhotonPlayer[] SortPlayers()
    {
        var zombies = new List<PhotonPlayer>();
        var survivors = new List<PhotonPlayer>();
        bool localIsSurvivor = false;
        foreach (PhotonPlayer player in PhotonNetwork.playerList)
        {
            if ((int) player.customProperties["state"] == (int) PlayerState.Survivor)
            {
                if (player.isLocal)
                {
                    localIsSurvivor = true;
                    survivors.Insert(0, player);
                }
                else
                {
                    survivors.Add(player);
                }
            }
            else if ((int) player.customProperties["state"] == (int) PlayerState.HostZombie)
                zombies.Insert(0,player);
            else
                zombies.Add(player);
        }
        // For example, a local zombie with 2 zombies and 3 survivors gets zombies then survivors,
        // with LocalPosition 3. The local zombie itself is not moved to the front.
        if (!localIsSurvivor)
        {
            zombies.AddRange(survivors);
            LocalPosition = survivors.Count;
            return zombies.ToArray();
        }

        survivors.AddRange(zombies);
        LocalPosition = zombies.Count;
        return survivors.ToArray();
    }

    /// <summary>
    /// Builds three parallel labels of position, name and score from SortPlayers, with rows
    /// separated by blank lines and the local row wrapped in the [8CF667]…[-] colour tag. Survivors
    /// show "Survivor", and zombies show their score after "HostZ:" or "Zombie:".
    /// </summary>
    public override void OpenScore(UILabel ScoreMenuPosLable, UILabel ScoreMenuPLayersLable, UILabel ScoreMenuSocreLable)
    {
        PhotonPlayer[] SortedPlayers = SortPlayers();

        string PosLable = string.Empty;
        string PlayersLable = string.Empty;
        string ScoresLable = string.Empty;

        for (int i = 0; i < SortedPlayers.Length; i++)
        {
            if (SortedPlayers[i].isLocal)
            {
                PosLable += "[8CF667]" + (i + 1) + "[-]\n\n";
                PlayersLable += "[8CF667]" + SortedPlayers[i].name + "[-]\n\n";

                if ((int) SortedPlayers[i].customProperties["state"] == (int) PlayerState.Survivor)
                    ScoresLable += "[8CF667]" + "Survivor" + "[-]\n\n";
                else if ((int) SortedPlayers[i].customProperties["state"] == (int) PlayerState.HostZombie)
                    ScoresLable += "[8CF667]" + "HostZ:" + SortedPlayers[i].GetScore() + "[-]\n\n";
                else
                    ScoresLable += "[8CF667]" + "Zombie:" + SortedPlayers[i].GetScore() + "[-]\n\n";
            }
            else
            {
                PosLable += (i + 1) + "\n\n";
                PlayersLable += SortedPlayers[i].name + "\n\n";

                if ((int) SortedPlayers[i].customProperties["state"] == (int) PlayerState.Survivor)
                    ScoresLable += "Survivor" + "\n\n";
                else if ((int) SortedPlayers[i].customProperties["state"] == (int) PlayerState.HostZombie)
                    ScoresLable += "HostZ:" + SortedPlayers[i].GetScore() + "\n\n";
                else
                    ScoresLable += "Zombie:" + SortedPlayers[i].GetScore() + "\n\n";
            }
        }

        ScoreMenuPosLable.text = PosLable;
        ScoreMenuPLayersLable.text = PlayersLable;
        ScoreMenuSocreLable.text = ScoresLable;
    }

    public override string GetTopScores()
    {
        if (ModeActive)
        {
            // The cached ScoreString is returned until ScoreCashed is cleared, which happens in
            // the property callback.
            if (ScoreCashed)
                return ScoreString;

            var tmp = string.Empty;
            var count = PhotonNetwork.playerList.Length;

            PhotonPlayer[] sortedPlayers = SortPlayers();

            // With one player the text stays empty, with two it lists both, and with three or more
            // it adds the third sorted player.
            if (count != 1)
                tmp += sortedPlayers[0].name + "-" + (PlayerState)(int) sortedPlayers[0].customProperties["state"] 
                    + "\n" + sortedPlayers[1].name + "-" + (PlayerState)(int) sortedPlayers[1].customProperties["state"];
            if (count > 2)
                tmp += "\n" + sortedPlayers[2].name + "-" + (PlayerState)(int) sortedPlayers[2].customProperties["state"];
            ScoreString = tmp;
            return tmp;
        }
        return base.GetTopScores();
    }

    public override string GetStats()
    {
        // Best is read at indexes 1, 0 and 2 to match the survivor wins, zombie wins and zombie
        // tags labels.
        return "Survivor Wins: " + SaveGameHandler.instance.GetScore(Best[1])
               + "\n Zombie Wins: " + SaveGameHandler.instance.GetScore(Best[0])
               + "\n Zombie Tags: " + SaveGameHandler.instance.GetScore(Best[2]);
    }

    public override string GetLocalPosition()
    {
        // LocalPosition holds the size of the other side, so a survivor sees a zombie count and a
        // zombie sees a survivor count.
        if ((int)PhotonNetwork.player.customProperties["state"] == (int)PlayerState.Survivor)
            return "Zombies: " + LocalPosition;
        return "Survivors: " + LocalPosition;
    }

    public override string GetPlayerScore()
    {
        // Any state other than Survivor, HostZombie and SuicideZombie included, is reported as
        // "Zombie".
        if ((int)PhotonNetwork.player.customProperties["state"] == (int)PlayerState.Survivor)
            return "Survivor";
        return "Zombie";
    }
}
