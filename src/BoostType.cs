/// <summary>
/// Boost packs, compared as ints with ControlScript's boostType, whose default 0 is the EvoPack.
/// </summary>
public enum BoostType
{
	EvoPack,
	SteroidPack,
	CrackPack
}
