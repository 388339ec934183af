/*
 * Fills the solo leaderboard panel from Google Play Games each time it is enabled. After half a
 * second, it asks for ten player-centred, public, all-time scores; the callback stores them and
 * calls LeaderBoardResults.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class SinglePlayerScoreBoard : MonoBehaviour
{
    public SinglePlayerManager spManager;
    public UILabel[] scorePositions;
    public UILabel[] playerNames;
    public UILabel[] scores;

    private LeaderboardScoreData _leaderBoard;

    void OnEnable()
    {
        // Started by name so that LeaderBoardResults can stop it with the same string.
        StartCoroutine( "SetupLeaderBoard" );
    }

    public IEnumerator SetupLeaderBoard()
    {
        yield return new WaitForSeconds( 0.5f );
        string scoreID = string.Empty;

        switch( spManager.currentGameMode )
        {
            case SoloGameMode.CoinMode:
                break;

            case SoloGameMode.FlagMode:
                break;

            case SoloGameMode.PinballMode:
                break;

            case SoloGameMode.SurvivalMode:
                break;
        }


        ILeaderboard lb = PlayGamesPlatform.Instance.CreateLeaderboard();
        lb.id = scoreID;

        PlayGamesPlatform.Instance.LoadScores(
            scoreID,
            LeaderboardStart.PlayerCentered,
            10,
            LeaderboardCollection.Public,
            LeaderboardTimeSpan.AllTime,
            ( LeaderboardScoreData data ) =>
            {
                _leaderBoard = data;
                LeaderBoardResults();
                return;
            } );
    }

    void LeaderBoardResults()
    {
        // A null result from LoadScores only logs a message and leaves the labels unchanged.
        if( _leaderBoard == null )
        {
            Debug.Log( "no leaderboard active!" );
            return;
        }

        playerNames[0].text = "Paella";

        StopCoroutine( "SetupLeaderBoard" );
    }
}
