/// <summary>
/// Stages an API can target, from Sandbox through Dev, Alpha and Beta to Live.
/// </summary>
public enum APIMode
{
    Sandbox,
    Dev,
    Alpha,
    Beta,
    Live
}
