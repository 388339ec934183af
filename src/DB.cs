using UnityEngine;
using DaveDebug;

/// <summary>
/// Debug log split into one channel per developer, e.g. DB.Log(DB.Sonny, "Mode has changed")
/// prints "[Sonny] Mode has changed" while Sonny's channel is on.
/// </summary>
public static class DB
{
	public static readonly DebugChannel Sonny = new DebugChannel("Sonny");
	public static readonly DebugChannel Dave = new DebugChannel("Dave");
	public static readonly DebugChannel Adam = new DebugChannel("Adam");
	public static readonly DebugChannel Zentator = new DebugChannel("Zentator");

	public static void Log(DebugChannel channel, string message)
	{
		if (channel.enabled)
			Debug.Log("[" + channel.name + "] " + message);
	}
}
