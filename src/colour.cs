/// <summary>
/// A car's custom colour as the save stores it, red, green and blue from 0 to 1; the save's
/// serializer cannot take UnityEngine.Color.
/// </summary>
[System.Serializable]
public class colour
{
	public float r;
	public float g;
	public float b;
}
