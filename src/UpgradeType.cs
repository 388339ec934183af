/// <summary>
/// The four car stats that can be upgraded; the name also goes into the upgrade analytics label.
/// </summary>
public enum UpgradeType
{
	Acceleration,
	Breakes,
	Handeling,
	Speed
}
