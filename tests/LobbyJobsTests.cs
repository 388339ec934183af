using UnityEngine;
using Xunit;
using static Host.Program;

/// <summary>
/// Jobs 40-43, 50 and 53 (connecting, the lobby, rooms, quick play, the horn, leaving a match)
/// through the host's scenes, against the Photon stand-in's in-process server.
/// </summary>
public class LobbyJobsTests : TestWorld
{
	static LobbyControler Lobby { get { return Object.FindObjectOfType<LobbyControler>(); } }

	static string RoomName { get { return PhotonNetwork.inRoom ? PhotonNetwork.room.name : null; } }

	/// Job 40: the landing shows the connection and the version; a drop shows "Not Connected",
	/// quick play then asks to reconnect, and the reconnect button joins the lobby again.
	[Fact]
	public void ConnectShowsStatusAndReconnectAfterADrop()
	{
		Boot();
		Assert.Contains("Connected\n  v1.0 (eu)", Screen().Replace("\r", ""));

		Do("network off", "wait 0.1");
		Assert.Contains("Not Connected", Screen());
		Do("call LobbyControler.QuickPlay", "wait 0.1");
		Assert.Contains("Attempting to reconnect", Screen());
		Assert.False(PhotonNetwork.connected);

		Do("network on", "call LobbyControler.RefeshConection", "wait 0.1");
		Assert.True(PhotonNetwork.insideLobby);
		Assert.Contains("v1.0 (eu)", Screen());
		Assert.DoesNotContain("Exception:", Log);
	}

	/// Job 41: each mode button shows the mode's name, description and the saved stats.
	[Fact]
	public void PickingAModeShowsItsInfoAndSavedStats()
	{
		Boot();
		string[] keys = Get<string[]>(RandomMatchmaker.Instance.flagMode, "Best");
		SaveGameHandler.instance.IncrementScore(keys[0], 3, true, true);
		Do("call MainUIControler.GoToLobby", "call LobbyControler.OpenFlag");

		string screen = Screen();
		Assert.Contains("Capture The Flag\n", screen.Replace("\r", ""));
		Assert.Contains("STATS: | Capture The Flag Wins: 3", screen);
		Assert.Equal(ModeType.FlagMode, RandomMatchmaker.Instance.CurrentServerType);
		Do("call LobbyControler.OpenRandom");
		Assert.Contains("Loop through all game modes at random", Screen());
		Assert.Equal(ModeType.Random, RandomMatchmaker.Instance.CurrentServerType);
	}

	/// Job 42: a second tap on the mode lists its rooms; tapping a room joins it, and the room's
	/// master client starts the match there.
	[Fact]
	public void RoomListJoinsTheTappedRoom()
	{
		Boot();
		Do("host Alpha CoinMode", "call MainUIControler.GoToLobby", "call LobbyControler.OpenCoin", "call LobbyControler.OpenCoin");
		Assert.Contains("Alpha | 1 / 6 | Coin Mode | Host New Game | ...[Back]", Screen().Replace("\r", "").Replace("\n  ", " | "));

		Do("call ServerButton(Clone) ServerButtonScript.Clicked", "wait 1");
		Assert.Equal("Alpha", RoomName);
		Assert.Equal(MenuState.MultiplayerIngame, MainUIControler.Instance.GetState());
		Assert.False(PhotonNetwork.isMasterClient);

		Do("rpc \"Alpha host\" RandomMatchmaker SetNextGameMode 1 0", "wait 1");
		Assert.Contains("Next Mode Coins", Screen());
		Do("wait 10", "rpc \"Alpha host\" RandomMatchmaker SetGameMode 1 0", "wait 1");
		Assert.Contains("Coins\n  2:58", Screen().Replace("\r", ""));
		Assert.DoesNotContain("Exception:", Log);
	}

	/// Job 43: quick play joins a room of the mode picked in the lobby.
	[Fact]
	public void QuickPlayJoinsARoomOfThePickedMode()
	{
		Boot();
		Do("host Alpha CoinMode", "host Beta FlagMode", "call MainUIControler.GoToLobby", "call LobbyControler.OpenFlag",
			"call LobbyControler.QuickPlay", "wait 1");
		Assert.Equal("Beta", RoomName);
		Assert.DoesNotContain("Exception:", Log);
	}

	/// Job 43: leaving in the next-mode countdown and quick-playing again, the next join starts a mode.
	[Fact]
	public void QuickPlayAfterLeavingInTheCountdownStartsAMode()
	{
		Boot();
		Do("call LobbyControler.QuickPlay", "wait 1", "join Bob", "wait 3", "call InGameUI.OpenQuit", "call NotificationPannel.ActivateQuitEvent",
			"wait 1", "call LobbyControler.OpenFlag", "call LobbyControler.QuickPlay", "wait 1", "join Carol", "wait 1");
		Assert.Contains("Next Mode Capture The Flag", Screen());
	}

	/// Job 50: the horn lights this car and goes to the other players; another player's horn
	/// lights that player's car here. The online car reached the touch controls.
	[Fact]
	public void HornIsSeenByOthers()
	{
		Boot();
		Do("call LobbyControler.QuickPlay", "wait 1", "join Bob", "wait 1", "call GameUIControlScript.HornOn");
		HornScript mine = PhotonController.Instance.playerCar.GetComponent<HornScript>();
		Assert.True(mine.Headlights.activeSelf);
		Assert.Contains("Photon: RPC ToggleSound(True) to Bob", Log);

		Do("rpc Bob BobCar ToggleSound true", "wait 0.1");
		Assert.True(GameObject.Find("BobCar").GetComponent<HornScript>().Headlights.activeSelf);
		Do("wait 2");
		Assert.False(mine.Headlights.activeSelf);
	}

	/// Job 53: quitting from the match asks first, then leaves the room for the landing screen
	/// and the lobby; the other player stays in the room.
	[Fact]
	public void LeavingAMatchGoesBackToTheLobby()
	{
		Boot();
		Do("call LobbyControler.QuickPlay", "wait 1", "join Bob", "wait 12", "call InGameUI.OpenQuit");
		Assert.Contains("Are you sure you want to quit?", Screen());

		Do("call NotificationPannel.ActivateQuitEvent", "wait 1");
		Assert.Equal(MenuState.Landing, MainUIControler.Instance.GetState());
		Assert.True(PhotonNetwork.insideLobby);
		Assert.False(ControlScript.Instance.multiPlayer);
		Assert.Contains(PhotonNetwork.GetRoomList(), r => r.name == "Guest's game" && r.playerCount == 1);
		Assert.DoesNotContain("Exception:", Log);
	}

	/// The room list shows the open rooms of the picked mode (all of them after "All", until a
	/// mode is picked again), each with its count, then the host and back rows.
	[Theory]
	[InlineData("OpenCoin", "Alpha,Gamma")]
	[InlineData("OpenFlag", "Beta")]
	[InlineData("OpenEndurance", "")]
	[InlineData("OpenAll", "Alpha,Beta,Gamma")]
	[InlineData("OpenAll OpenFlag", "Beta")]
	public void RoomListFiltersByMode(string buttons, string rooms)
	{
		Boot();
		Do("host Alpha CoinMode", "host Beta FlagMode", "host Gamma CoinMode", "host Full FlagMode");
		for (int i = 0; i < 5; i++)
			Run("join P" + i + " Full");
		Do("call MainUIControler.GoToLobby");
		foreach (string b in buttons.Split(' '))
			Do("call LobbyControler." + b);
		Do("call LobbyControler.RoomListTrigger");

		string listed = string.Empty;
		foreach (ServerButtonScript row in Lobby.GetComponentsInChildren<ServerButtonScript>())
			listed += Get<UILabel>(row, "NameLable").text + ",";
		Assert.Equal((rooms.Length > 0 ? rooms + "," : "") + "Host New Game,...[Back],", listed);
	}

	/// The all-rooms list keeps one refresh going, every 10 s, which finds new rooms.
	[Fact]
	public void AllRoomsListKeepsOneRefresh()
	{
		Boot();
		Do("call MainUIControler.GoToLobby", "call LobbyControler.OpenAll", "call LobbyControler.RefreshAllGameListEvent", "wait 30", "host Alpha CoinMode", "wait 10");

		Assert.True(Lobby.IsInvoking("RefreshAllGameList"));
		Assert.False(Lobby.IsInvoking("RefreshGameList"));
		Assert.Contains("Alpha", Screen());
	}

	/// Hosting when the room name is taken retries under a numbered name; after five failures
	/// the error is shown.
	[Theory]
	[InlineData(0, true)]
	[InlineData(5, false)]
	public void HostingATakenNameRetries(int failedBefore, bool hosted)
	{
		Boot();
		Do("host \"Guest's game\" FlagMode", "call MainUIControler.GoToLobby", "call LobbyControler.OpenCoin", "call LobbyControler.OpenCoin");
		Set(RandomMatchmaker.Instance, "createRoomFail", failedBefore);
		Do("call ServerButton(Clone) ServerButtonScript.Clicked", "wait 1");

		Assert.Equal(hosted, PhotonNetwork.inRoom);
		if (hosted)
		{
			Assert.Matches("^Guest's game[0-9]+$", RoomName);
			Assert.Equal((int)ModeType.CoinMode, (int)PhotonNetwork.room.customProperties["mode"]);
			Assert.True(PhotonNetwork.isMasterClient);
		}
		else
			Assert.Contains("Error: 32766", Screen());
	}

	/// Quick play joins the first open room of the mode, or creates one of that mode.
	[Theory]
	[InlineData(ModeType.CoinMode, 0, "Alpha")]
	[InlineData(ModeType.CoinMode, 5, "Guest's game")]
	[InlineData(ModeType.EnduranceRaceMode, 0, "Guest's game")]
	[InlineData(ModeType.Random, 0, "Guest's game")]
	public void QuickPlayCreatesWhenNothingMatches(ModeType mode, int othersInAlpha, string room)
	{
		Boot();
		Do("host Alpha CoinMode");
		for (int i = 0; i < othersInAlpha; i++)
			Run("join P" + i + " Alpha");
		Do("call MainUIControler.GoToLobby", "call LobbyControler.OpenMode " + mode, "call LobbyControler.QuickPlay", "wait 1");

		Assert.Equal(room, RoomName);
		Assert.Equal((int)mode, (int)PhotonNetwork.room.customProperties["mode"]);
	}

	/// A room that filled up after it was listed cannot be joined: the error is shown.
	[Fact]
	public void JoiningAFullRoomShowsTheError()
	{
		Boot();
		Do("host Alpha CoinMode", "call MainUIControler.GoToLobby", "call LobbyControler.OpenCoin", "call LobbyControler.OpenCoin");
		for (int i = 0; i < 5; i++)
			Run("join P" + i + " Alpha");
		Do("call ServerButton(Clone) ServerButtonScript.Clicked", "wait 1");

		Assert.False(PhotonNetwork.inRoom);
		Assert.Contains("Error: 32765", Screen());
		Assert.Contains("Failed to join room. Game full", Screen());
	}
}
