/*
 * Base game-mode component that subclasses override. It holds the round timer and the active flag,
 * and builds score and player text from the Photon player list. MultiplayerSetup stores the map
 * and the scene view, then BeginMode activates the mode. Update counts the timer down. When the
 * timer runs out, the master client asks every client through the "EndCurrentGame" RPC; until then
 * each client refreshes the mode UI. SortPlayers orders players by score, records the local
 * player's rank and sets ScoreCashed. While that flag is set, GetTopScores returns its cached
 * string; Finished, Connected, PlayerDisconnected, ShowResults and BeginMode clear it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class BaseMode : MonoBehaviour {

	public string ModeName = "Base";

	[TextArea(2, 10)]
	public string ModeTip = "How Are you playing the base mode \n whatisthisidontevenknow";

	/// <summary>
	/// Handed to AchievementTriggerManager in BeginMode.
	/// </summary>
	public ModeType ThisMode = ModeType.FreeRoam;
	
	/// <summary>
	/// Suffix shown after the local score by GetPlayerScore, e.g. "12 : BASE".
	/// </summary>
	public string ScoreType = "BASE";

    /// <summary>
    /// When true, MultiplayerSetup sets ModeActive straight away and does not reload modeTimer from
    /// TimeLimit. OnLevelWasLoaded sets it back to true whenever scene index 1 loads.
    /// </summary>
    public bool JoinedGame = true;

	protected MapController CurrentMap;

	protected PhotonView ScenePhotonView;

	/// <summary>
	/// Seconds copied into modeTimer by MultiplayerSetup, only when the timer has run out and
	/// JoinedGame is false.
	/// </summary>
	public int TimeLimit;
	/// <summary>
	/// Seconds left, reduced by Time.deltaTime in Update. Finished sets it to -1, so GetTime then
	/// shows "0:00".
	/// </summary>
	public float modeTimer;
    
    [SerializeField]
    [TextArea(3, 10)]
	public string ModeDiscription = "THIS IS A MODE. \nYou DO things in it";

    public bool ModeActive;

	/// <summary>
	/// 1-based rank of the local player. It is written only by SortPlayers and keeps its old value
	/// until that runs.
	/// </summary>
	protected int LocalPosition;
	/// <summary>
	/// Last text built by GetTopScores. It is returned unchanged while ScoreCashed is true.
	/// </summary>
	protected string ScoreString = string.Empty;
	
	[SerializeField]
	protected string[] Best;
    
	public bool ScoreCashed = false;

	//Setup Functions
    //Setsup the mode the very first time its loaded up 
	public virtual void MultiplayerSetup(MapController NewMap, bool MapChanged, PhotonView MainView, bool masterStart = false)
	{
		
		// This shortcut only reruns setup on the map already stored in CurrentMap. It relies on an
		// earlier call having set that field and skips the timer, view and score steps.
		if(masterStart)
		{
			CurrentMap.MultiplayerSetup(true);
			return;
		}
		
		
		CurrentMap = NewMap;
		
		
		// The timer is reloaded only when it has expired and this client did not join mid-game, so
		// a joiner keeps the timer value it already holds.
		if(modeTimer <= 0 && !JoinedGame)
			modeTimer = TimeLimit;
		
        CurrentMap.MultiplayerSetup(true);
		ScenePhotonView = MainView;
        
		if(JoinedGame)
		{
            DB.Log(DB.Sonny, "Just joined game, modeActive has been set to true");
			ModeActive = true;
		}
		else
		{
			ModeActive = false;
		}
		
		// The local Photon score is cleared on every setup.
		PhotonNetwork.player.SetScore(0);
		
		// Only the master client removes leftover flags. PhotonNetwork.Destroy removes networked
		// objects on every client, so others must not repeat it.
		if(PhotonNetwork.isMasterClient)
		{
			FlagScript[] flags = FindObjectsOfType<FlagScript>();
			
			foreach(FlagScript flag in flags)
			{
				PhotonNetwork.Destroy(flag.gameObject);
			}
		}
	}
    //Called at the start of a mode, sets upt the current map, modetimer and tells the player it is ready to play
	public virtual void BeginMode()
	{
        DB.Log(DB.Dave, "Begin Mode has been called.");
        ModeActive = true;
		ScoreCashed = false;
		MainUIControler.Instance.StartMultiModeUI();
        
        ControlScript.Instance.newVehicle.GetComponent<MultiplayerVehicleData>().CallBlinkStart(5f);
		AchievementTriggerManager.Instance.CurrentMode = ThisMode;
       
		
		// Falls back to the matchmaker's map when BeginMode runs before MultiplayerSetup stored
		// one.
		if(CurrentMap == null){
			CurrentMap = RandomMatchmaker.Instance.gameMap;
		}
	}

	public virtual void PlayerTextUpdate(UILabel playertext)
	{
		playertext.text = "Error Base Update used";
	}
    
	/// <summary>
	/// Moves the player to the map's first start position, or to (0,0,10) when no map is set.
	/// </summary>
	public virtual void PlayerSuicide(GameObject Player)
	{
		if(CurrentMap != null)
        	Player.rigidbody.MovePosition(CurrentMap._startPostions[0].transform.position);
		else
			Player.rigidbody.MovePosition(new Vector3(0f, 0f, 10f));
	}

	/// <summary>
	/// Setting the timer negative and ModeActive false stops Update's countdown. Clearing
	/// ScoreCashed makes the next score query sort afresh.
	/// </summary>
	public virtual void Finished(bool winsync = false)
	{
		modeTimer = -1f;
		ModeActive = false;

		ScoreCashed = false;
	}

	public virtual void Connected()
	{
		ScoreCashed = false;
	}

	public virtual void PlayerDisconnected()
	{
		ScoreCashed = false;
	}
	//Updates called during the game
	protected virtual void Start()
	{
		
	}
	
	protected virtual void Update()
	{
        if (!ModeActive)
        {
            return;
        }

        // The countdown runs on every client; only the master acts on the result below.
        if (modeTimer > 0.0f && ModeActive)
        {
            modeTimer -= Time.deltaTime;

            // Under 100 seconds left, the master spawns one cargo plane. Clearing BonusDrop first
            // means one plane per time the flag is set.
            if (PhotonNetwork.isMasterClient && modeTimer < 100f)
            {
                if (RandomMatchmaker.Instance.BonusDrop)
                {
                    RandomMatchmaker.Instance.BonusDrop = false;
                    RandomMatchmaker.Instance.BonusPlane = PhotonNetwork.Instantiate("CargoPlane", new Vector3(-200, 0f), Quaternion.identity, 0, null);
                }
            }
        }

        // The RPC is sent each frame while the timer is at or below zero and ModeActive stays true
        // on the master.
        if (modeTimer <= 0.0f && PhotonNetwork.isMasterClient && ModeActive)
        {
            ScenePhotonView.RPC("EndCurrentGame", PhotonTargets.All, false);
        }
        else
        {
            // Runs on non-master clients every frame, and on the master until the timer expires.
            MainUIControler.Instance.UpdateMultiModeUI(this, modeTimer);
        }
	}
	
	//Following are all modevirtmainfunctions that should be getter functions to solve everyones problems
	
	public virtual string GetTime()
	{
        // Example: modeTimer 125.7 gives min = 2 and sec = floor(125.7 - 120) = 5, so the result
        // is "Time Left: 2:05". An expired timer returns "0:00" with no prefix.
        if (modeTimer > 0.0f)
        {
            int min = Mathf.FloorToInt(modeTimer / 60F);
            int sec = Mathf.FloorToInt(modeTimer - min * 60);

            string time = string.Format("{0:0}:{1:00}", min, sec);

            return "Time Left: " + time;
        }
        else
        {
            return "0:00";
        }	
	}
	
	public virtual string GetScorelist()
	{
		string ScoreList;
		if(ModeActive)
		{
			ScoreList = ModeName +"- Players:";
			for(int x = 0; x < PhotonNetwork.playerList.Length; x++)
			{
				// Players with an empty name are shown as "Guest" plus their index in playerList.
				// The number can change as that list changes. Only the active form shows scores
				// and the mode name.
				if(PhotonNetwork.playerList[x].name == string.Empty)
					ScoreList = ScoreList + "\n" + PhotonNetwork.playerList[x].GetScore() + " - Guest" + x.ToString() + " [Lv" + PhotonNetwork.playerList[x].customProperties["playerLevel"] + "]";
				else
					ScoreList = ScoreList + "\n" + PhotonNetwork.playerList[x].GetScore() + " - " + PhotonNetwork.playerList[x].name + " [Lv" + PhotonNetwork.playerList[x].customProperties["playerLevel"] + "]";
			}
		}
		else
		{
			ScoreList = "Players:";
			for(int x = 0; x < PhotonNetwork.playerList.Length; x++)
			{
				if(PhotonNetwork.playerList[x].name == string.Empty)
					ScoreList = ScoreList + "\n" + "Guest" + x.ToString() + " [Lv" + PhotonNetwork.playerList[x].customProperties["playerLevel"] + "]";
				else
					ScoreList = ScoreList + "\n" + PhotonNetwork.playerList[x].name + " [Lv" + PhotonNetwork.playerList[x].customProperties["playerLevel"] + "]";
			}
		}
		
		return ScoreList;
		
	}
	
	public virtual string GetTopScores()
	{
        if (ModeActive)
        {
            // Returns the cached text while ScoreCashed is set; SortPlayers sets the flag.
            if (ScoreCashed)
            {
                return ScoreString;
            }

            string ScoreList = string.Empty;
            int NumPlayers = PhotonNetwork.playerList.Length;

            PhotonPlayer[] Players = SortPlayers();

            // One player yields an empty string, two players list two rows, and three or more list
            // the top three.
            if (NumPlayers != 1)
            {
                ScoreList = ScoreList + Players[0].GetScore() + " - " + Players[0].name;
                ScoreList = ScoreList + "\n" + Players[1].GetScore() + " - " + Players[1].name;
            }
            if (NumPlayers > 2)
            {
                ScoreList = ScoreList + "\n" + Players[2].GetScore() + " - " + Players[2].name;
            }
            ScoreString = ScoreList;
        
            return ScoreList;
        }
        else
        {
            // When inactive, the list uses playerList order unsorted. It still overwrites
            // ScoreString but does not set the cache flag.
            string ScoreList = string.Empty;

            int NumPlayers = PhotonNetwork.playerList.Length;

           PhotonPlayer[] Players = PhotonNetwork.playerList;

            if (NumPlayers != 1)
            {
                ScoreList = ScoreList + Players[0].GetScore() + " - " + Players[0].name;
                ScoreList = ScoreList + "\n" + Players[1].GetScore() + " - " + Players[1].name;
            }
            if (NumPlayers > 2)
            {
                ScoreList = ScoreList + "\n" + Players[2].GetScore() + " - " + Players[2].name;
            }

            ScoreString = ScoreList;
            return ScoreList; 
        }
	}
	
	public virtual string GetPlayerScore()
	{
		return PhotonNetwork.player.GetScore() + " : " +ScoreType;
	}
	
	public virtual void ShowResults()
	{
		ScoreCashed = false;
		ResultsManager.Instance.NewResultsScreen(this);
	}
	
	public virtual string GetGameTip()
	{
		return ModeTip;
	}
	
	public virtual string GetStats()
	{
		return ModeName + " Wins: " + SaveGameHandler.instance.GetScore(Best[0]) + "\n" + ModeName +  " Best: " + SaveGameHandler.instance.GetScore(Best[1]);
	}
	
	public virtual void OpenScore(UILabel ScoreMenuPosLable, UILabel ScoreMenuPLayersLable, UILabel ScoreMenuSocreLable)
	{
		// Builds three parallel columns, one row per player in sorted order, each row followed by
		// a blank line. The local player's row is wrapped in the NGUI colour tag [8CF667]…[-].
		PhotonPlayer[] Players = SortPlayers();
			
		string PosList = string.Empty;
		string PlayerList = string.Empty;
		string ScoreList = string.Empty;
			
		for(int x = 0; x < Players.Length; x++)
		{
			if(Players[x].isLocal)
			{
				PosList = PosList +"[8CF667]" + (x+1) + "[-]\n\n";
				PlayerList = PlayerList + "[8CF667]" + Players[x].name + "[-]\n\n";
				ScoreList = ScoreList + "[8CF667]" + Players[x].GetScore() + "[-]\n\n";
			}
			else
			{
				PosList = PosList + (x+1) + "\n\n";
				PlayerList = PlayerList + Players[x].name + "\n\n";
				ScoreList = ScoreList + Players[x].GetScore() + "\n\n";
			}
		}		
			
		ScoreMenuPosLable.text = PosList;
		ScoreMenuPLayersLable.text = PlayerList;
		ScoreMenuSocreLable.text = ScoreList;
	}
	
	/// <summary>
	/// Insertion sort into descending score order, kept in two lists side by side: scores and
	/// playerList indices. Example with scores [5,8,5]: start with [5]/[0]. The 8 goes in front,
	/// giving [8,5]/[1,0]. The last 5 is placed before the equal 5 at position 1, giving
	/// [8,5,5]/[1,2,0]. Ties therefore put the later-listed player first.
	/// </summary>
	protected virtual PhotonPlayer[] SortPlayers()
	{
		int NumPlayers = PhotonNetwork.playerList.Length;
		
		PhotonPlayer[] Players = PhotonNetwork.playerList;
		
		List<int> PlayerScores = new List<int>(); //Score of Players
		List<int> PlayerOrder = new List<int>();
		
		PlayerScores.Add(Players[0].GetScore()); //Player 1 score
		PlayerOrder.Add(0); //Player 1 ID

		int temp = 0;
		int CurrScore = 0;
		
		for(int x = 1; x < NumPlayers; x++)
		{
			
			// The inner loop's bound is fixed before it starts, so an append inside the loop does
			// not extend it.
			temp = PlayerScores.Count; //End of shit check
			CurrScore = Players[x].GetScore();
			
			for(int y = 0; y < temp; y++)
			{
				
				if(CurrScore >= PlayerScores[y])
				{
					PlayerScores.Insert(y,CurrScore); //Put score in front
					PlayerOrder.Insert(y,x); //Put ID in fromt
					break;
				}
				// The score was not at least any existing score, so it is appended at the end.
				if(y+1 == PlayerScores.Count)
				{
					PlayerScores.Add(CurrScore);
					PlayerOrder.Add(x);	
				}
			}
		}

		
		PhotonPlayer[] NewPlayers = new PhotonPlayer[NumPlayers]; //store players in new orders
		
		for(int x = 0; x < NumPlayers; x++)
		{
            // Records the local player's 1-based rank while copying players into sorted order.
            if(Players[PlayerOrder[x]].isLocal)
                LocalPosition = x + 1;
			
			NewPlayers[x] = Players[PlayerOrder[x]];
			
		}

		// Because the flag is set here, calling SortPlayers from OpenScore also makes the next
		// active GetTopScores return the existing ScoreString.
		ScoreCashed = true;
		return NewPlayers;
	}

    /// <summary>
    /// Unity message carrying the loaded scene's build index.
    /// </summary>
    protected virtual void OnLevelWasLoaded(int level)
    {
        if(level == 1)
        {
            JoinedGame = true;
        }
    }

	public virtual string GetLocalPosition()
	{
		return LocalPosition.ToString();
	}
}
