/*
 * Listens to AdmobAdAgent's static banner and interstitial events and logs each one when debug is
 * set. Handlers are added in OnEnable and removed in OnDisable, so they run only while the
 * component is enabled. Only the interstitial handlers change anything. Presenting sets
 * PhotonController.Instance.ShowingAdvert to true. Failing or dismissing sets it back to false,
 * and dismissing also asks AdmobAd.Instance() for another interstitial.
 */
using UnityEngine;

public class AdmobAdListener : MonoBehaviour {
	/// <summary>
	/// When false, the handlers only stop logging; the ShowingAdvert changes and the reload still
	/// happen.
	/// </summary>
	public bool debug = true;
	
	// --- AdmobAdAgent Persistent Check Across Scene Load --- //
	private static bool _instanceFound = false;
	
	void Awake () {
		// _instanceFound is static and passed by ref, so the call can read and set one flag shared
		// by every copy of this component.
		AdmobAdAgent.RetainGameObject (ref _instanceFound, gameObject, null);
		AdmobAd.Instance ();
	}

    void OnEnable()
    {
        AdmobAdAgent.OnReceiveAd += OnReceiveAd;
        AdmobAdAgent.OnFailedToReceiveAd += OnFailedToReceiveAd;
        AdmobAdAgent.OnPresentScreen += OnPresentScreen;
        AdmobAdAgent.OnDismissScreen += OnDismissScreen;
        AdmobAdAgent.OnLeaveApplication += OnLeaveApplication;

        AdmobAdAgent.OnReceiveAdInterstitial += OnReceiveAdInterstitial;
        AdmobAdAgent.OnFailedToReceiveAdInterstitial += OnFailedToReceiveAdInterstitial;
        AdmobAdAgent.OnPresentScreenInterstitial += OnPresentScreenInterstitial;
        AdmobAdAgent.OnDismissScreenInterstitial += OnDismissScreenInterstitial;
        AdmobAdAgent.OnLeaveApplicationInterstitial += OnLeaveApplicationInterstitial;

        AdmobAdAgent.OnAdShown += OnAdShown;
        AdmobAdAgent.OnAdHidden += OnAdHidden;
    }

    /// <summary>
    /// Removes exactly the handlers OnEnable added. Without this, the static events would keep
    /// delegates pointing at this component after it is disabled or destroyed, and the next
    /// OnEnable would add each handler again, so it would fire twice.
    /// </summary>
    void OnDisable()
    {
        AdmobAdAgent.OnReceiveAd -= OnReceiveAd;
        AdmobAdAgent.OnFailedToReceiveAd -= OnFailedToReceiveAd;
        AdmobAdAgent.OnPresentScreen -= OnPresentScreen;
        AdmobAdAgent.OnDismissScreen -= OnDismissScreen;
        AdmobAdAgent.OnLeaveApplication -= OnLeaveApplication;

        AdmobAdAgent.OnReceiveAdInterstitial -= OnReceiveAdInterstitial;
        AdmobAdAgent.OnFailedToReceiveAdInterstitial -= OnFailedToReceiveAdInterstitial;
        AdmobAdAgent.OnPresentScreenInterstitial -= OnPresentScreenInterstitial;
        AdmobAdAgent.OnDismissScreenInterstitial -= OnDismissScreenInterstitial;
        AdmobAdAgent.OnLeaveApplicationInterstitial -= OnLeaveApplicationInterstitial;

        AdmobAdAgent.OnAdShown -= OnAdShown;
        AdmobAdAgent.OnAdHidden -= OnAdHidden;
    }

    void OnReceiveAd()
    {
        if (debug)
            Debug.Log(GetType().ToString() + " - OnReceiveAd() Fired.");
    }
    void OnFailedToReceiveAd(string err)
    {
        if (debug)
            Debug.Log(GetType().ToString() + " - OnFailedToReceiveAd() Fired. Error: " + err);
    }
    void OnPresentScreen()
    {
        if (debug)
            Debug.Log(GetType().ToString() + " - OnPresentScreen() Fired.");
    }
    void OnDismissScreen()
    {
        if (debug)
            Debug.Log(GetType().ToString() + " - OnDismissScreen() Fired.");
    }
    void OnLeaveApplication()
    {
        if (debug)
            Debug.Log(GetType().ToString() + " - OnLeaveApplication() Fired.");
    }

    void OnReceiveAdInterstitial()
    {
        if (debug)
            Debug.Log(GetType().ToString() + " - OnReceiveAdInterstitial() Fired.");
    }
    void OnFailedToReceiveAdInterstitial(string err)
    {
        if (debug)
            Debug.Log(GetType().ToString() + " - OnFailedToReceiveAdInterstitial() Fired. Error: " + err);
        // A failed load lowers the flag just as a dismissal does.
        PhotonController.Instance.ShowingAdvert = false;
    }
    void OnPresentScreenInterstitial()
    {
        if (debug)
            Debug.Log(GetType().ToString() + " - OnPresentScreenInterstitial() Fired.");

        // Raised while an interstitial is on screen; the dismiss and failure handlers lower it
        // again.
        PhotonController.Instance.ShowingAdvert = true;

    }
    void OnDismissScreenInterstitial()
    {
        if (debug)
            Debug.Log(GetType().ToString() + " - OnDismissScreenInterstitial() Fired.");
        PhotonController.Instance.ShowingAdvert = false;
        // A new interstitial is requested as soon as the current one is closed.
        AdmobAd.Instance().LoadInterstitialAd(true);
    }
    void OnLeaveApplicationInterstitial()
    {
        if (debug)
            Debug.Log(GetType().ToString() + " - OnLeaveApplicationInterstitial() Fired.");
    }
    void OnAdShown()
    {
        if (debug)
            Debug.Log(GetType().ToString() + " - OnAdShown() Fired.");
    }
    void OnAdHidden()
    {
        if (debug)
            Debug.Log(GetType().ToString() + " - OnAdHidden() Fired.");
    }
}
