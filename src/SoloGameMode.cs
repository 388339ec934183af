/// <summary>
/// The single player modes, in the order SinglePlayerManager lists them; TestMode is the
/// placeholder the menus pass when no solo mode applies.
/// </summary>
public enum SoloGameMode
{
	CoinMode,
	SurvivalMode,
	PinballMode,
	FlagMode,
	FreeRoam,
	Bowling,
	ShootingRange,
	TestMode
}
