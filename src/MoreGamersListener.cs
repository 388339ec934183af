/*
 * Keeps a single persistent listener for banner events across scene loads. It stores the latest
 * banner texture and click URL, and logs results when debugging is on.
 */
using UnityEngine;
using MG.Events;

public class MoreGamersListener : MonoBehaviour
{
	[SerializeField]
	private bool m_debug;
	private string m_URLToOpen;
	private Texture2D m_bannerTexture;
	private static bool instanceCreated = false;
	private void Awake()
	{
		// The static flag lets only the first instance survive, and any later copy destroys its
		// whole GameObject.
		if (instanceCreated)
		{
			Destroy(gameObject);
			// No need for the listener anymore
			return;
		}
		
		DontDestroyOnLoad(gameObject);
		instanceCreated = true;
		
		m_URLToOpen = null;
		m_bannerTexture = null;
	}
	
	
	private void OnEnable()
	{
		// Handlers are added on enable and removed on disable, so a disabled listener receives no
		// events.
		MoreGamers.OnBannerReceived += OnBannerReceivedHandler;
		MoreGamers.OnBannerFailedToLoad += OnBannerFailedToLoadHandler;
	}
	
	private void OnDisable()
	{
		MoreGamers.OnBannerReceived -= OnBannerReceivedHandler;
		MoreGamers.OnBannerFailedToLoad -= OnBannerFailedToLoadHandler;
	}
	
	private void OnBannerReceivedHandler(object sender, EventBannerArgs args)
	{
		// This notification will arrive when the initial banner has been loaded
		
		if (m_debug)
		{
			Debug.Log("Banner received: " + args.ClickURL);
		}
		
		m_URLToOpen = args.ClickURL;
		m_bannerTexture = args.Image;
	}
	
	private void OnBannerFailedToLoadHandler(object sender, System.EventArgs args)
	{
		if (m_debug)
		{
			Debug.Log("Banner failed to load");
		}
	}
}
