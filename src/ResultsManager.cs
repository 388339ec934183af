/*
 * Ends a match for the local player. It ranks the room by score, pays credits and the same amount
 * of experience by place or infection role, increments saved win counters, sets achievement flags
 * and opens the results screen. NewResultsScreen is the entry point. Infection mode works out its
 * own rewards and passes the winning side and reward values to the UI, while other modes run
 * SortByScore and then AwardTrophy. PlayersFinal carries the ranking between those steps, and
 * AwardCredits is the one place where credits, experience and the GameWon and PodiumFinish flags
 * are written.
 */
using UnityEngine;
using GooglePlayGames.BasicApi;
using System.Linq;

public class ResultsManager : MonoBehaviour {
    /// <summary>
    /// The first instance created; Awake destroys any later object carrying this component.
    /// </summary>
    public static ResultsManager Instance;
    public ModeType GameMode;
    PhotonPlayer[] Players;
    PhotonPlayer[] PlayersFinal;
    /// <summary>
    /// These amounts are paid as credits, and AwardCredits gives the same number as experience.
    /// </summary>
    private int firstPlaceReward = 15;
    private int secondPlaceReward = 10;
    private int thirdPlaceReward = 5;
    private int bonusPlaceReward = 1;
    private int infectionTagReward = 3;
    public int BuyingTile;
    LeaderboardScoreData _leaderBoard;
    ResultsState _resultsState;
    string[] positionList = new string[8] { "1st", "2nd", "3rd", "4th", "5th", "6th", "7th", "8th" };

    // Used for dividing CoinA's and Flag's as they often give us a ridiculous amount of points.
    private int coinMultiplier = 2;
    /// <summary>
    /// Coin leads are halved and flag leads are paid one to one; a coin lead of 10 adds 5.
    /// </summary>
    private int flagMultiplier = 1;

    //cUnity Functions

    void Awake()
    {
        if (Instance)
            DestroyImmediate(gameObject);
        else
            Instance = this;
    }


    //Logic Functions
    public void NewResultsScreen(BaseMode gameMode, bool zombiesWin = false, bool hostZombie = false, bool taggedZombie = false, int playersTaggedByUs = 0)
    {
        BuyingTile = 0;
        TargetArrow.Instance.RemoveTarget();
        GameMode = gameMode.ThisMode;
        // A value of 1 is what the UI shows unless the local player is a winning survivor.
        int infectionSurvivorReward = 1;
        // Passed to the UI: -1 means zombies won, 1 means survivors won, and it stays 0 only
        // outside infection mode.
        int infectionWin = 0;
        // Base pay for zombies, before the tag and host bonuses below.
        int zombieReward = 5;
        PlayerState playerState = CustomPropertiesHelper.instance.state;
        if (gameMode.ThisMode == ModeType.InfectionMode)
        {
            // An unsorted copy that SortByScore below overwrites with the ranked list.
            PlayersFinal = new PhotonPlayer[PhotonNetwork.playerList.Length];
            System.Array.Copy(PhotonNetwork.playerList, PlayersFinal, PhotonNetwork.playerList.Length);

            int survivorCount = 0;

            if (zombiesWin)     // Zombies Win
            {
                Debug.Log("Zombies Win!");
                infectionWin = -1;

                // A host zombie gets 5 base, 5 bonus and 3 per tag; two tags give 16.
                if (playerState == PlayerState.HostZombie)
                {
                    SaveGameHandler.instance.IncrementScore("InfectionZombieWins", 1, true, true);
                    zombieReward += 5;
                    zombieReward += playersTaggedByUs * infectionTagReward;
                    AwardCredits(zombieReward, true, true);
                }
                else if (playerState == PlayerState.None)       // Blank Player
                {
                    Debug.LogError("Zombie mode blank player");
                }
                else if (playerState != PlayerState.Survivor)
                {
                    // Other zombies get the base plus tags without the host bonus, and losing
                    // survivors get nothing.
                    SaveGameHandler.instance.IncrementScore("InfectionZombieWins", 1, true, true);
                    zombieReward += playersTaggedByUs * infectionTagReward;
                    AwardCredits(zombieReward, true, true);
                }
            }
            else    // Survivors Win
            {
                Debug.Log("Survivors Win!");
                infectionWin = 1;

                // Determine how many people survived
                for (int i = 0; i < PhotonNetwork.playerList.Length; i++)
                {
                    // Counts every player, the local one included, whose state property is not 2.
                    if ((int)PhotonNetwork.playerList[i].customProperties["state"] != (int)PlayerState.Survivor)
                        survivorCount++;
                }

                // Infection survived
                if (playerState == PlayerState.Survivor)
                {
                    SaveGameHandler.instance.IncrementScore("InfectionSurvivorWins", 1, true, true);
                    AwardCredits(firstPlaceReward, true, true);
                    infectionSurvivorReward = firstPlaceReward;
                    AchievementTriggerManager.Instance.SurvivorWin = true;

                    // Triggers only when exactly 7 players counted as survivors.
                    if (survivorCount == 7)
                        AchievementTriggerManager.Instance.HitTrigger("Can't Touch This");
                }
                // Zombie
                else if (playerState == PlayerState.None)  // Blank state
                {
                    Debug.LogError("Zombie mode blank player");
                }
                else
                {
                    // Zombies on the losing side still get the base plus tags, but with both
                    // achievement flags false.
                    zombieReward += playersTaggedByUs * infectionTagReward;
                    AwardCredits(zombieReward, false, false);
                }
            }

            SortByScore();

            // In infection mode, the screen receives the win side and both reward values instead
            // of a position.
            MainUIControler.Instance.OpenMultiPlayerResultsScreen(gameMode, infectionWin, infectionSurvivorReward, zombieReward, playerState);
        }
        else
        {
            SortByScore();
            AwardTrophy(gameMode);
        }
    }

    /// <summary>
    /// Insertion sort, highest score first, into PlayersFinal. Only a strictly higher score moves a
    /// player up, so ties keep join order. Scores 3, 7, 5 go to [3], then [7,3], then [7,5,3].
    /// </summary>
    void SortByScore()
    {
        // Make copies of Players
        Players = new PhotonPlayer[PhotonNetwork.playerList.Length];
        System.Array.Copy(PhotonNetwork.playerList, Players, PhotonNetwork.playerList.Length);
        PlayersFinal = new PhotonPlayer[PhotonNetwork.playerList.Length];
        System.Array.Copy(Players, PlayersFinal, PhotonNetwork.playerList.Length);

        // A snapshot of the list before an insert, used as the source for shifting lower entries
        // down.
        PhotonPlayer[] temp = new PhotonPlayer[PhotonNetwork.playerList.Length];
        int playersRanked = 0;

        // Sort players
        Debug.Log("SORTING PLAYERS");
        for (int i = 0; i < Players.Length; i++)
        {
            // Add first player
            if (i == 0)
            {
                PlayersFinal[0] = Players[0];
                Debug.Log("First run: " + PlayersFinal[0].name);
            }
            else
            {
                // Check all previous players
                for (int j = 0; j <= playersRanked; j++)
                {
                    // Sort by score (only made it this far if theres other players already added first)
                    if (Players[i].GetScore() > PlayersFinal[j].GetScore())
                    {
                        // Temporarily store our final list before the add
                        System.Array.Copy(PlayersFinal, temp, PhotonNetwork.playerList.Length);

                        // Set player to position
                        PlayersFinal[j] = Players[i];

                        // Move all players after this spot one position down
                        for (int k = j; k <= playersRanked; k++)
                        {
                            // k+1 goes up to playersRanked+1, which equals i, so it stays inside
                            // the array.
                            PlayersFinal[k + 1] = temp[k];
                        }

                        // Ends the inner loop once the player is placed.
                        j = playersRanked + 1;
                    }
                    else if (j == playersRanked)
                    {
                        // A player scoring no higher than anyone already ranked is added at the
                        // bottom.
                        PlayersFinal[j + 1] = Players[i];
                        Debug.Log(PlayersFinal[j + 1].name + " moved to bottom");
                    }

                }

                // Increment Current Ranks
                playersRanked++;
            }
        }
    }

    void AwardTrophy(BaseMode mode)
    {
        float firstScore = -1;
        float secondScore = -1;
        float thirdScore = -1;
        int firstPlaceAward = 0;
        int secondPlaceAward = 0;
        int goldCoins = 0;
        int yourPosition = 0;
        int curPlayerScore = PhotonNetwork.player.GetScore();

        // yourPosition is the local player's 1-based index in the sorted list.
        for (int i = 0; i < PlayersFinal.Length; i++)
        {
            if (PlayersFinal[i].ID == PhotonNetwork.player.ID)
            {
                yourPosition = i + 1;
                break;
            }
        }

        // Award based on position
        for (int i = 0; i < PlayersFinal.Length; i++)
        {
            if (i == 0)     // First Run
            {
                firstScore = PlayersFinal[i].GetScore();

                // First place reward, also for a player tied with the one listed first
                if (curPlayerScore == firstScore)
                {
                    // Adds one to this mode's saved win counter.
                    if (GameMode == ModeType.CoinMode)
                        SaveGameHandler.instance.IncrementScore("CoinWins", 1, true, true);
                    else if (GameMode == ModeType.FlagMode)
                        SaveGameHandler.instance.IncrementScore("FlagWins", 1, true, true);
                    else if (GameMode == ModeType.EnduranceRaceMode)
                        SaveGameHandler.instance.IncrementScore("EnduranceWins", 1, true, true);
                    else if (GameMode == ModeType.DeathmatchMode)
                        SaveGameHandler.instance.IncrementScore("DeathmatchWins", 1, true, true);

                    // A player who left before the results leaves no second place: the lead is over 0.
                    int secondPlaceScore = PlayersFinal.Length > 1 ? PlayersFinal[1].GetScore() : 0;

                    // Gold Coin earning from CT and CoinA
                    if (GameMode == ModeType.FlagMode || GameMode == ModeType.CoinMode)
                    {
                        int coinAward = 0;

                        // We divide by these as they often give us a ridiculous amount of points
                        int divider = 0;
                        if (GameMode == ModeType.FlagMode)
                            divider = flagMultiplier;
                        else
                            divider = coinMultiplier;

                        // The winner's extra pay is the lead over second place divided by the
                        // divider; coin scores 30 and 20 give 10/2 = 5 gold, paid as 15 + 5 = 20
                        // credits.
                        int pointDiff = (PlayersFinal[0].GetScore() - secondPlaceScore);
                        coinAward += pointDiff / divider;
                        goldCoins = coinAward;

                        coinAward = firstPlaceReward + coinAward;

                        AwardCredits(coinAward, true, true);
                    }
                    else
                        AwardCredits(firstPlaceReward, true, true);

                    // Exit Loop
                    i = PlayersFinal.Length;
                    // The UI shows the base reward here, with the lead bonus sent separately in
                    // goldCoins.
                    firstPlaceAward = firstPlaceReward;

                    // Clutch Victory
                    if (GameMode == ModeType.FlagMode && (firstScore - secondPlaceScore) <= 1)
                        AchievementTriggerManager.Instance.ClutchFlagFinish = true;
                }
            }
            else if (i > 0)
            {
                // Places go by distinct score, so ties share a place: scores 10, 8, 8, 5 make both
                // 8s second and the 5 third.
                if (PlayersFinal[i].GetScore() < firstScore && PlayersFinal[i].GetScore() > secondScore)       // SECOND RUN
                {
                    // Second place reward
                    secondScore = PlayersFinal[i].GetScore();
                    // This compares the local player's score, not their index, so a local player
                    // tied for second is paid here.
                    if (curPlayerScore == secondScore)
                    {
                        i = PlayersFinal.Length;

                        if (GameMode == ModeType.FlagMode || GameMode == ModeType.CoinMode)
                            AwardCredits(secondPlaceReward, false, true);
                        else
                            AwardCredits(secondPlaceReward, false, true);

                        // Only first place earns the lead bonus.
                        goldCoins = 0;
                        firstPlaceAward = secondPlaceReward;
                    }
                }
                else if (PlayersFinal[i].GetScore() < secondScore && PlayersFinal[i].GetScore() > thirdScore)  // THIRD RUN
                {
                    // Third place reward
                    thirdScore = PlayersFinal[i].GetScore();
                    if (curPlayerScore == thirdScore)
                    {
                        i = PlayersFinal.Length;
                        goldCoins = 0;
                        firstPlaceAward = thirdPlaceReward;

                        AwardCredits(thirdPlaceReward, false, true);
                    }
                }
                else if (curPlayerScore < thirdScore)  // BEYOND
                {
                    // Bonus for participation ?
                    firstPlaceAward = bonusPlaceReward;

                    // Once third place is known and the local score is lower, the player gets 1
                    // credit with both flags false.
                    AwardCredits(bonusPlaceReward, false, false);

                    // Exit Loop
                    i = PlayersFinal.Length;
                }

            }

        }

        // The screen receives the list position, the base reward and any lead bonus.
        MainUIControler.Instance.OpenMultiPlayerResultsScreen(mode, yourPosition, firstPlaceAward, goldCoins, PlayerState.None);
    }

    /// <summary>
    /// Every award path above calls this at most once, so the flags reflect the latest result.
    /// </summary>
    void AwardCredits(int amount, bool gameWon, bool podium)
    {
        CurrencyManager.Instance.Deposit(amount);
        PlayerLevel.Instance.GiveEXP(amount);

        AchievementTriggerManager.Instance.GameWon = gameWon;
        AchievementTriggerManager.Instance.PodiumFinish = podium;
    }
}
