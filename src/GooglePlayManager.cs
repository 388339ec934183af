/*
 * Handles Google Play Games sign-in for the menu UI and shows the login text and avatar. Every
 * entry point returns early when ControlScript reports amazonVersion, and Start then also hides
 * the UI and disables this object. Achievements, scores and leaderboards are used only when the
 * local user is authenticated. A successful login loads the cloud save, stores the player name and
 * refreshes the level menu.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;

public class GooglePlayManager : MonoBehaviour {

	[SerializeField]
	public UILabel _loginText;

	[SerializeField]
	public UITexture _avatar;

	[SerializeField]
	public UISprite _Sprite;


	public static void StartGooglePlay()
	{
		// The configuration enables saved games and must be set with InitializeInstance before
		// Activate.
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().EnableSavedGames()
			.Build();

		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.DebugLogEnabled = true;
		// Activate the Google Play Games platform
		PlayGamesPlatform.Activate();
	}

	void Start()
	{
		if(ControlScript.Instance.amazonVersion){
			_loginText.enabled = false;
			_avatar.enabled = false;
			_Sprite.enabled = false;
			gameObject.SetActive(false);
			return;
		}
		
		StartGooglePlay();

		if(!Social.localUser.authenticated)
			_loginText.text = "Login to Google Play to access cloud storage, achievements and Leaderboards.";
		else
		{
			_loginText.text = "Logged in as " + Social.localUser.userName;
			_avatar.mainTexture = Social.localUser.image;
		}
	}

	public void LoginGooglePlay()
	{
		if(ControlScript.Instance.amazonVersion)
			return;

		if(!Social.localUser.authenticated)
		{
			try{
				// Authenticate reports through LoginCallback. If the call throws, the label shows
				// an error instead of "Logging In".
				Social.localUser.Authenticate(LoginCallback);
				_loginText.text = "Logging In";
			}
			catch(System.Exception){
				_loginText.text = "Error logging into GooglePlay.\nPlease try again later";
			}
		}
		else
		{
			// Already signed in: rerunning Start refreshes the label and avatar.
			Start();
		}
	}

	private void LoginCallback(bool success) {

		if(ControlScript.Instance.amazonVersion)
			return;

		// On failure nothing changes, so the label keeps "Logging In".
		if (success) {
			_loginText.text = "Logged in as " + Social.localUser.userName;
			_avatar.mainTexture = Social.localUser.image;

			SaveGameHandler.instance.LoadFromCloud();
			SaveGameHandler.instance.SetPlayerName(Social.localUser.userName);

			PlayerLevel.Instance.RefreshMenu();
		}
	}

	public static void GiveAchievement(string ID){
		if(ControlScript.Instance.amazonVersion)
			return;

		if(Social.localUser.authenticated)
			Social.ReportProgress(ID,100f, null);
	}

	public static void UploadScore(string ID, int score)
	{
		if(ControlScript.Instance.amazonVersion)
			return;

		if(Social.localUser.authenticated)
			Social.ReportScore(score, ID, null);
	}

	public void ShowLeaderboard(string ID){
		if(ControlScript.Instance.amazonVersion)
			return;

		if(Social.localUser.authenticated)
			PlayGamesPlatform.Instance.ShowLeaderboardUI(ID);
	}

	public void GetHighScores(string leaderboardID, int rows=15, LeaderboardTimeSpan timeSpan=LeaderboardTimeSpan.AllTime)
	{
		if(ControlScript.Instance.amazonVersion)
			return;
	}
}
