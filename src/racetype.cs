/// <summary>
/// The two ways RaceController runs the checkpoints: a race, or an endurance run.
/// </summary>
public enum racetype
{
	Race,
	Endurance
}
