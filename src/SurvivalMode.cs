using UnityEngine;

public partial class SurvivalMode : MonoBehaviour, ISinglePlayerGameMode
{
	// Survival: stay on the map as long as you can. The timer counts the seconds survived and the
	// run ends when the car falls off the map (ControlScript puts it back and marks it crashing).
	// Every ten whole seconds pay one coin, and the best run is kept in the save.
	const string BestScoreKey = "SurvivalBest";

	[TextArea(3, 10), SerializeField]
	string Description = "This is a mode";

	[SerializeField]
	string ModeName = "NameMOde";

	[HideInInspector]
	public SinglePlayerManager spManager;

	VehicleParent _vehicle;
	float _timeSurvived;
	bool _initialised;

	public bool IsActive()
	{
		return _initialised;
	}

	//Initialise this game mode
	public void InitialiseMode()
	{
		spManager = GetComponent<SinglePlayerManager>();
		_vehicle = spManager.vehicle.GetComponent<VehicleParent>();
		_vehicle.crashing = false;
		_timeSurvived = 0;
		_initialised = true;
		// Shows the timer and the best run, and marks the controls as single player.
		MainUIControler.Instance.SetUpSoloGameMode(SoloGameMode.SurvivalMode, ModeName, 0, SaveGameHandler.instance.GetScore(BestScoreKey));
	}

	void Update()
	{
		if (_initialised)
		{
			_timeSurvived += Time.deltaTime;

			MainUIControler.Instance.UpdateSoloModeUI(SoloGameMode.SurvivalMode, "Score: ", _timeSurvived, (int)_timeSurvived);

			if (_vehicle.crashing)
			{
				ModeFinish();
			}
		}
	}

	//this method finishes the mode
	public void ModeFinish()
	{
		_initialised = false;

		int score = (int)_timeSurvived;
		// Money is a tenth of the whole seconds, rounded down; 47 seconds give 4.
		SaveGameHandler.instance.SetScore(BestScoreKey, score, true);
		SaveGameHandler.instance.IncrementMoney(score / 10);
		SaveGameHandler.instance.SaveLocal(true);

		string finalText = "YOU SURVIVED " + score + " SECONDS\n COINS EARNED: " + (score / 10) + ".\nWANT TO TRY AGAIN?";
		MainUIControler.Instance.FinishSoloMode(SoloGameMode.SurvivalMode, ModeName, finalText, false);
	}

	//This reinitialises the Game mode. Ideal for restarting a mode.
	public void ModeReset()
	{
		MainUIControler.Instance.GoToIngame(false, SoloGameMode.SurvivalMode);
		// The best run may have changed at the finish, so the HUD shows it again.
		MainUIControler.Instance.SetUpSoloGameMode(SoloGameMode.SurvivalMode, ModeName, 0, SaveGameHandler.instance.GetScore(BestScoreKey));
		spManager.mapController.SinglePlayerSetup(spManager.vehicle);
		_vehicle.crashing = false;
		_timeSurvived = 0;
		_initialised = true;
	}

	//this method shows the Scoreboard
	public void ShowScoreBoard()
	{
		spManager.singlePlayerScoreBoard.gameObject.SetActive(true);
	}

	//this returns the description assigned in the Inspector for this mode
	public string GetModeDescription()
	{
		return Description;
	}

	//this returns the best run kept in the save
	public string GetModeScore()
	{
		return "High Score: " + SaveGameHandler.instance.GetScore(BestScoreKey);
	}

	//this returns the mode name assigned in the Inspector for this mode
	public string GetModeName()
	{
		return ModeName;
	}

	//this method quits out the game mode
	public void ModeQuit()
	{
		_initialised = false;
	}
}
