/// <summary>
/// A player's side in an infection match, sent as the int "state" player property. Every zombie
/// state has "Zombie" in its name, because the modes test the name. The numbers are fixed:
/// ResultsManager counts states other than 2 as zombies, and 4 is the blank state seeded by
/// CustomPropertiesHelper.
/// </summary>
public enum PlayerState
{
	Zombie = 0,
	HostZombie = 1,
	Survivor = 2,
	SuicideZombie = 3,
	None = 4
}
