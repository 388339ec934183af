/// <summary>
/// Single-player mode contract: lifecycle calls, scoreboard display, an active check, and
/// description, score and name as text.
/// </summary>
public interface ISinglePlayerGameMode
{
	void InitialiseMode();
	void ModeReset();
	void ModeFinish();
	void ModeQuit();
	void ShowScoreBoard();
	bool IsActive();

	string GetModeDescription();
	string GetModeScore();
	string GetModeName();

}
