/*
 * Coin-collecting mode built on BaseMode. Setup loads the map's coin budget, and the master syncs
 * the timer and the budget to all clients over RPC. Every 5 seconds Update has the master spawn 3
 * bronze, 2 silver and 1 gold scene coin, then deduct 6 from the budget. GiveCoin adds 3, 2 or 1
 * points for gold, silver or bronze and publishes the running total as the Photon score. Finished
 * removes the coins on the master and saves the local score under "CoinBest".
 */
using UnityEngine;

using System.Linq;

public class CoinMode : BaseMode {

	public int playerCoins;
	public int spawningCoins;

	public float coinTimer;
	
	public override void MultiplayerSetup(MapController NewMap, bool MapChanged, PhotonView MainView, bool masterStart = false)
	{
		// masterStart is not forwarded, so the base shortcut for a master restart is never taken
		// from here.
		base.MultiplayerSetup(NewMap, MapChanged, MainView);
        // Set after the base call, which does not read ModeName.
        ModeName = "Coins";
		playerCoins = 0;
		
		if(modeTimer <= 0 && !JoinedGame)
			modeTimer = TimeLimit;
		
		// Total coins left to spawn this round, taken from the map.
		spawningCoins = NewMap.spawningCoins;
		coinTimer = 5f;
		
		if(PhotonNetwork.isMasterClient)
		{
			ScenePhotonView.RPC("SyncModeTimer", PhotonTargets.All, modeTimer);
			ScenePhotonView.RPC("UpdateSpawningCoins", PhotonTargets.All, spawningCoins);
		}
		
		AchievementTriggerManager.Instance.CurrentMode = ModeType.CoinMode;
        
        
        DB.Log(DB.Sonny, "Coin Multiplayer Setup");
	}
	
	//Called from the coin but the coin also returns with the type of coin gotten
    //Called from Coins
	public void GiveCoin(CoinType type, Transform coinpos)
	{
		SoundManager.PlayOnce(Camera.main.GetComponent<AudioSource>(), "CoinSound");
		switch(type)
		{
		case CoinType.Gold:
			playerCoins = playerCoins + 3;
			MainUIControler.Instance.playScorePopUp(coinpos, 3);
			AchievementTriggerManager.Instance.goldCoinsCollected++;
			break;
		case CoinType.Silver:
			playerCoins = playerCoins + 2;
			MainUIControler.Instance.playScorePopUp(coinpos, 2);
			AchievementTriggerManager.Instance.silverCoinsCollected++;

			break;
		case CoinType.Bronze:
		
			playerCoins = playerCoins + 1;
			MainUIControler.Instance.playScorePopUp(coinpos, 1);
			 AchievementTriggerManager.Instance.bronzeCoinsCollected++;

			break;
			
		}
		
		// The score is set to the running total rather than incremented, so playerCoins is what
		// every client sees.
		PhotonNetwork.player.SetScore(playerCoins);
	}

    //Only called from the Master Client
	public void ReplaceCoin(string replaceType)
	{
		// replaceType is the resource prefab name used for Photon's scene-object instantiation at
		// a random map position.
		CoinPickup newpickup = PhotonNetwork.InstantiateSceneObject(replaceType, CurrentMap.RandomCoinPos(), Quaternion.Euler(0.0f,0.0f,0.0f), 0, null).GetComponent<CoinPickup>();
	}

    //Called from coins, gets a new coin position and only master client spawns it
    public Vector3 GetNewCoin()
    {
        return CurrentMap.RandomCoinPos(); 
    }

    public override void Finished(bool winsync = false)
    {
        base.Finished(winsync);
        if (PhotonNetwork.isMasterClient)
        {
            GameObject[] Coins = GameObject.FindGameObjectsWithTag("Coin");

            foreach (GameObject coin in Coins)
            {
                PhotonNetwork.Destroy(coin);
            }

        }

        SaveGameHandler.instance.SetScore("CoinBest", PhotonNetwork.player.GetScore(), true, true);
    }
	
	protected override void Update()
	{

        if (!ModeActive)
        {
            return;
        }

		// Runs the base timer and UI first; ModeActive was already checked above.
		base.Update();
		
		if(spawningCoins > 0)
		{
			if(coinTimer > 0f)
			{
				coinTimer = coinTimer - Time.deltaTime;
			}
			else
			{
				// Every client resets the 5-second timer and the score cache, but only the master
				// spawns.
				coinTimer = 5f;
				ScoreCashed = false;
				if(PhotonNetwork.isMasterClient)
				{
				for(int x = 0; x < 3; x++)
				{
					
					PhotonNetwork.InstantiateSceneObject("BronzeCoin", CurrentMap.RandomCoinPos(), Quaternion.Euler(0.0f,0.0f,0.0f), 0, null).GetComponent<CoinPickup>().ModeControl = this;
				}
				
				for(int x = 0; x < 2; x++)
				{
					PhotonNetwork.InstantiateSceneObject("SilverCoin", CurrentMap.RandomCoinPos(), Quaternion.Euler(0.0f,0.0f,0.0f), 0, null).GetComponent<CoinPickup>().ModeControl = this;
				}
				
				PhotonNetwork.InstantiateSceneObject("GoldCoin", CurrentMap.RandomCoinPos(), Quaternion.Euler(0.0f,0.0f,0.0f), 0, null).GetComponent<CoinPickup>().ModeControl = this;
				
				// Spawning continues while the budget is above zero. Example: a budget of 20 goes
				// to 14, 8, 2 and then -4, giving four waves and 24 coins.
				spawningCoins = spawningCoins - 6;
				// Keeps each client's spawningCoins in step with the master's count.
				ScenePhotonView.RPC("UpdateSpawningCoins", PhotonTargets.All, spawningCoins);
				}
			}
		}
	}



}
