// Stand-in for the AdMob plugin (AdmobAd, AdmobAdAgent, namespace AdmobAds): there is no ad.
// Loading or showing an interstitial prints what it does and, on the next frame, raises the
// plugin's OnFailedToReceiveAdInterstitial event, as a network without ads would.
using System.Collections.Generic;
using UnityEngine;
using AdmobAds;

namespace AdmobAds
{
	public delegate void AdEventHandler();
	public delegate void AdErrorEventHandler(string err);
}

public class AdmobAd
{
	static AdmobAd instance;

	public static AdmobAd Instance()
	{
		if (instance == null)
			instance = new AdmobAd();
		return instance;
	}

	public void LoadInterstitialAd(bool hide)
	{
		Debug.Log("AdMob: loading an interstitial" + (hide ? " (hidden)" : "") + ": no ad to load");
		AdmobAdAgent.FailInterstitial("No ad to show.");
	}

	public void ShowInterstitialAd()
	{
		Debug.Log("AdMob: showing an interstitial: none is loaded");
		AdmobAdAgent.FailInterstitial("No interstitial loaded.");
	}
}

/// <summary>
/// The plugin's agent: its events, and a hidden object that raises them on the frame after the
/// plugin was asked.
/// </summary>
public class AdmobAdAgent : MonoBehaviour
{
	public static event AdEventHandler OnReceiveAd;
	public static event AdErrorEventHandler OnFailedToReceiveAd;
	public static event AdEventHandler OnPresentScreen;
	public static event AdEventHandler OnDismissScreen;
	public static event AdEventHandler OnLeaveApplication;
	public static event AdEventHandler OnReceiveAdInterstitial;
	public static event AdErrorEventHandler OnFailedToReceiveAdInterstitial;
	public static event AdEventHandler OnPresentScreenInterstitial;
	public static event AdEventHandler OnDismissScreenInterstitial;
	public static event AdEventHandler OnLeaveApplicationInterstitial;
	public static event AdEventHandler OnAdShown;
	public static event AdEventHandler OnAdHidden;

	static GameObject retained;
	static AdmobAdAgent agent;
	static readonly List<string> pendingFailures = new List<string>();

	/// <summary>
	/// Keeps the first object across level loads and destroys later copies; instanceFound is the
	/// caller's flag, and a kept object that was destroyed since counts as not found.
	/// </summary>
	public static void RetainGameObject(ref bool instanceFound, GameObject gameObject, GameObject[] alsoRetain)
	{
		if (instanceFound && retained != null && retained != gameObject)
		{
			Destroy(gameObject);
			return;
		}
		instanceFound = true;
		retained = gameObject;
		DontDestroyOnLoad(gameObject);
		if (alsoRetain != null)
			foreach (GameObject other in alsoRetain)
				DontDestroyOnLoad(other);
	}

	internal static void FailInterstitial(string err)
	{
		pendingFailures.Add(err);
		if (agent == null)
		{
			GameObject go = new GameObject("AdmobAdAgent");
			DontDestroyOnLoad(go);
			agent = go.AddComponent<AdmobAdAgent>();
		}
	}

	void Update()
	{
		List<string> now = new List<string>(pendingFailures);
		pendingFailures.Clear();
		foreach (string err in now)
			if (OnFailedToReceiveAdInterstitial != null)
				OnFailedToReceiveAdInterstitial(err);
	}

	/// <summary>For the host and tests after Engine.Reset: no handlers, nothing pending.</summary>
	internal static void Reset()
	{
		OnReceiveAd = null;
		OnFailedToReceiveAd = null;
		OnPresentScreen = null;
		OnDismissScreen = null;
		OnLeaveApplication = null;
		OnReceiveAdInterstitial = null;
		OnFailedToReceiveAdInterstitial = null;
		OnPresentScreenInterstitial = null;
		OnDismissScreenInterstitial = null;
		OnLeaveApplicationInterstitial = null;
		OnAdShown = null;
		OnAdHidden = null;
		pendingFailures.Clear();
	}
}
