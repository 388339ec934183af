// Stand-in for the Google Universal Analytics plugin (Analytics with its static tracker `gua`):
// hits are printed, nothing is sent.
using UnityEngine;

public static class Analytics
{
	public static readonly GoogleUniversalAnalytics gua = new GoogleUniversalAnalytics();
}

public class GoogleUniversalAnalytics
{
	public void sendAppScreenHit(string screenName)
	{
		Debug.Log("Analytics: screen " + screenName);
	}

	public void sendEventHit(string eventCategory, string eventAction, string eventLabel = null, int eventValue = -1)
	{
		Debug.Log("Analytics: event " + eventCategory + " / " + eventAction
			+ (eventLabel != null ? " / " + eventLabel : "") + (eventValue >= 0 ? " = " + eventValue : ""));
	}
}
