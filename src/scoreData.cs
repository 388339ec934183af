/// <summary>
/// One named score of Scores. A struct, so fresh array slots can be written in place.
/// </summary>
[System.Serializable]
public struct scoreData
{
	public string key;
	public int value;
}
