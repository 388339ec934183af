/*
 * Shows a banner advert on a UI texture, asks for a fresh banner each time it is enabled, and
 * opens the latest click link when tapped.
 */
using UnityEngine;
using MG.Events;
using MG.Utils;

public class MGAd : MonoBehaviour
{
	Texture2D adTex;

	string _url = "https://ads.example/";

	void Awake ()
	{
		MoreGamers.OnBannerReceived += ReceivedAd;
	}

	void OnEnable()
	{
		Singleton<MoreGamers>.Instance.banner ();
	}

	void OnDestroy ()
	{
		MoreGamers.OnBannerReceived -= ReceivedAd;
	}

	public void ReceivedAd(object sender, EventBannerArgs args)
	{
		adTex = args.Image;
		_url = args.ClickURL;
		GetComponent<UITexture> ().mainTexture = adTex;
	}

	
	public void Adclicked()
	{
		
		Application.OpenURL (_url);
	}
}
