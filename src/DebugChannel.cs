namespace DaveDebug
{
	/// <summary>
	/// One developer's debug output, named in front of each line DB logs on it. Switching a
	/// channel off silences that developer's lines only.
	/// </summary>
	public class DebugChannel
	{
		public string name;
		public bool enabled = true;

		public DebugChannel(string channelName)
		{
			name = channelName;
		}
	}
}
