// Stand-in for the NGUI 3.x UI library: NGUIText (only its Alignment enum is used).
public static class NGUIText
{
	public enum Alignment
	{
		Automatic,
		Left,
		Center,
	}
}
