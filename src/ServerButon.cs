/// <summary>
/// What a row of the server list does when clicked: join its room, host a new game, go back to
/// the lobby, or reconnect.
/// </summary>
public enum ServerButon
{
	Room,
	Host,
	Back,
	NotConected
}
