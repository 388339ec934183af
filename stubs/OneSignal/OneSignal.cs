// Stand-in for the OneSignal push-notification SDK: Init keeps the handler, SendTag keeps and
// prints the tag. No push arrives by itself; the host or a test hands one over with Deliver, as
// the service would.
using System.Collections.Generic;
using UnityEngine;

public static class OneSignal
{
	public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);

	static NotificationReceived handler;
	internal static readonly Dictionary<string, string> tags = new Dictionary<string, string>();

	public static void Init(string appId, string googleProjectNumber, NotificationReceived notificationHandler)
	{
		handler = notificationHandler;
		Debug.Log("OneSignal: initialised for app " + appId);
	}

	public static void SendTag(string key, string value)
	{
		tags[key] = value;
		Debug.Log("OneSignal: tag " + key + " = " + value);
	}

	/// <summary>
	/// For the host and tests: a push arrives (isActive: while the game is in front). Dropped, as
	/// the device would, when Init was never called.
	/// </summary>
	public static void Deliver(string message, Dictionary<string, object> additionalData, bool isActive)
	{
		Debug.Log("OneSignal: push received: " + message);
		if (handler != null)
			handler(message, additionalData, isActive);
	}

	/// <summary>For the host and tests after Engine.Reset: no handler, no tags.</summary>
	internal static void Reset()
	{
		handler = null;
		tags.Clear();
	}
}
