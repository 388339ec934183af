/// <summary>
/// The stage of the multiplayer results screen. ResultsManager keeps a field of it but names no
/// stage yet.
/// </summary>
public enum ResultsState
{
}
