/// <summary>
/// Rocket settings a car can carry; Car stores and returns it, and no car reads any yet.
/// </summary>
[System.Serializable]
public class RocketData
{
}
