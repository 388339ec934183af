using UnityEngine;
using Xunit;

/// <summary>
/// The host's own scenes: the game boots from level 1 as `dotnet run --project host` starts it.
/// </summary>
public class HostTests : TestWorld
{
	/// Job 1: a clean save boots to the landing screen with the credits, the name and the level shown.
	[Fact]
	public void BootShowsTheLandingScreenWithCreditsNameAndLevel()
	{
		Boot();

		string screen = Screen();
		int credits = Credits;
		string name = SaveGameHandler.instance.GetPlayerName();
		int level = SaveGameHandler.instance.GetPlayerLevel();
		Assert.Equal(MenuState.Landing, MainUIControler.Instance.GetState());
		Assert.Equal("Guest", name);
		Assert.Contains("Credits: " + credits + "\n", screen.Replace("\r", ""));
		Assert.Contains("Guest [LV" + level + "]", screen);
		Assert.Contains("Connected", screen);
		Assert.DoesNotContain("Exception:", Log);
	}
}
