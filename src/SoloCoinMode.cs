/*
 * Runs the coin-collecting game mode. InitialiseMode starts a countdown, and Update spawns up to
 * one coin of each type every quarter second until each type's quota is reached. Coins add to
 * coinScore as they are collected, and when time reaches zero ModeFinish pays out half the score
 * as money and shows the finish screen. ModeReset reuses the coins already spawned, while ModeQuit
 * forgets them so that a new round spawns fresh ones.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms.GameCenter;

public class SoloCoinMode : MonoBehaviour, ISinglePlayerGameMode 
{
    [TextArea(3, 10), SerializeField]
    string Description = "This is a mode";

    [SerializeField]
    string ModeName = "NameMOde";

    [SerializeField]
    float roundTimeInSeconds = 60;

    TimeSpan timeSpan = new TimeSpan();

    [SerializeField]
    SoloCoin bronzeCoin;
    [SerializeField]
    SoloCoin silverCoin;
    [SerializeField]
    SoloCoin goldCoin;

    public int numOfBronzeCoins = 5;
    public int numOfSilverCoins = 5;
    public int numOfGoldCoins = 5;

    float _randomValue;
    float _currentRoundTime;

    List<SoloCoin> _coins = new List<SoloCoin>();

    bool _intialised = false;

    [HideInInspector]
    public SinglePlayerManager spManager;

    int _coinScore;

    /// <summary>
    /// Counts of coins spawned so far per type; they only return to zero in InitialiseMode and
    /// ModeQuit, so ModeReset spawns no new coins.
    /// </summary>
    int _currentBronzeCoins = 0;
    int _currentSilverCoins = 0;
    int _currentGoldCoins = 0;

    float _coinTimer = 0;
#region interface

    public bool IsActive()
    {
        return _intialised;
    }
    #endregion

    /// <summary>
    /// SoloCoin adds to this on each pickup, and every change is also written to the debug log.
    /// </summary>
    public int coinScore
    {
        get
        {
            return _coinScore;
        }
        set
        {
            _coinScore = value;
            Debug.Log(_coinScore + " coins");
        }
    }

    //Initialise this game mode
    public void InitialiseMode()
    {
        spManager = GetComponent<SinglePlayerManager>();
        coinScore = 0;
        _currentBronzeCoins = 0;
        _currentSilverCoins = 0;
        _currentGoldCoins = 0;
        _intialised = true;
        _currentRoundTime = roundTimeInSeconds;
        // A new list means coins from an earlier round are no longer tracked by this mode.
        _coins = new List<SoloCoin>();
	}

    //As this script is attacked to the Map Controller, this method runs in MonoBehaviour. Game mode will run like any in game mode
    public void Update()
    {
        if (_intialised)
        {
            _currentRoundTime -= Time.deltaTime;
            _coinTimer += Time.deltaTime;

            // Clamping to exactly 0 is what lets the equality check below call ModeFinish.
            if (_currentRoundTime <= 0)
            {
                _currentRoundTime = 0;
            }
            MainUIControler.Instance.UpdateSoloModeUI(SoloGameMode.CoinMode, "Coins: ", _currentRoundTime, coinScore);

            if (_currentRoundTime == 0)
            {
                ModeFinish();
            }

            // Example with the default quotas of 5 each: every tick past 0.25 s adds one bronze,
            // one silver and one gold coin, so all 15 coins exist after five ticks.
            if (_coinTimer > 0.25f)
            {
                if (_currentBronzeCoins < numOfBronzeCoins)
                {
                    // Each new coin is linked to this mode before Reset, because Reset reads the
                    // map controller through coinMode.
                    _coins.Add(Instantiate(bronzeCoin, spManager.mapController.RandomCoinPos(), Quaternion.Euler(90, 0, 0)) as SoloCoin);
                    _coins[_coins.Count - 1].GetComponent<SoloCoin>().SetParentMode(this);
                    _coins[_coins.Count - 1].GetComponent<SoloCoin>().Reset();
                    _currentBronzeCoins++;
                }

                if (_currentSilverCoins < numOfSilverCoins)
                {
                    _coins.Add(Instantiate(silverCoin, spManager.mapController.RandomCoinPos(), Quaternion.Euler(90, 0, 0)) as SoloCoin);
                    _coins[_coins.Count - 1].GetComponent<SoloCoin>().SetParentMode(this);
                    _coins[_coins.Count - 1].GetComponent<SoloCoin>().Reset();
                    _currentSilverCoins++;
                }
                if (_currentGoldCoins < numOfGoldCoins)
                {
                    _coins.Add(Instantiate(goldCoin, spManager.mapController.RandomCoinPos(), Quaternion.Euler(90, 0, 0)) as SoloCoin);
                    _coins[_coins.Count - 1].GetComponent<SoloCoin>().SetParentMode(this);
                    _coins[_coins.Count - 1].GetComponent<SoloCoin>().Reset();
                    _currentGoldCoins++;
                }
                _coinTimer = 0;
            }
        }
    }

    //Game mode finishes
    public void ModeFinish()
    {
        // Clearing the flag first stops Update from calling ModeFinish again on later frames.
        _intialised = false;
        // Money is half the score with the fraction dropped, so 7 coins pay 3.
        SaveGameHandler.instance.IncrementMoney((int) (coinScore * 0.5f));
        SaveGameHandler.instance.SaveLocal(true);


        foreach (SoloCoin coin in _coins)
        {
            // Coins are parked far above the map instead of being destroyed, so ModeReset can drop
            // the same coins back.
            coin.transform.position = new Vector3(0, 99999, 0);
           
        }

        string finalText = "YOU GOT " + coinScore + " COINS.\nWANT TO TRY AGAIN?";

		if (!ControlScript.Instance.amazonVersion) {
			finalText += Social.Active.localUser.authenticated ? "\n\nUploading score..." : "\n\nSign into Google Play Games to submit your score!";

		}
		if (Social.Active.localUser.authenticated)
		{
		}
		else
		{
            MainUIControler.Instance.FinishSoloMode(SoloGameMode.CoinMode, ModeName, finalText, false);
		}
    }

    public void ModeExit()
    {
    }

    //This reinitialises the Game mode. Ideal for restarting a mode.
    public void ModeReset()
    {
        // Restarts the round with the existing coins: each one is dropped at a new random spot
        // rather than spawned again.
        MainUIControler.Instance.GoToIngame(false, SoloGameMode.CoinMode);
        _intialised = true;
        _coinTimer = 0;
        coinScore = 0;
        _currentRoundTime = roundTimeInSeconds;
        spManager.mapController.SinglePlayerSetup(spManager.vehicle);
        foreach (SoloCoin coin in _coins)
        {
            coin.Reset();
        }
    }


    public void UpdateMode()
    {
        
    }

    //Current unused
    public void ShowScoreBoard()
    {
    }
    public string GetModeDescription()
    {
        return Description;
    }
    public string GetModeScore()
    {
        return "High Score: ";
    }

    public string GetModeName()
    {
        return ModeName;
    }

    public void ModeQuit()
    {
        _intialised = false;
        // Dropping the list and the counters means the next InitialiseMode and Update spawn a full
        // new set of coins.
        _coins = new List<SoloCoin>();
        _currentGoldCoins = 0;
        _currentSilverCoins = 0;
        _currentBronzeCoins = 0;

    }
}
