// Stand-in for the MoreGamers ads SDK (class MoreGamers, MG.Utils.Singleton<T>,
// MG.Events.EventBannerArgs, MG.Enums): there is no ad network, so a banner request is answered
// at once with a blank placeholder texture that links nowhere ("about:blank").
using System;
using UnityEngine;
using MG.Events;

public class MoreGamers
{
	public static event EventHandler<EventBannerArgs> OnBannerReceived;
	public static event EventHandler OnBannerFailedToLoad;

	public void banner()
	{
		Debug.Log("MoreGamers: banner requested; a blank placeholder is given");
		if (OnBannerReceived != null)
			OnBannerReceived(this, new EventBannerArgs(new Texture2D(320, 50), "about:blank"));
	}

	/// <summary>For the host and tests after Engine.Reset: forgets the handlers.</summary>
	internal static void Reset()
	{
		OnBannerReceived = null;
		OnBannerFailedToLoad = null;
	}
}

namespace MG.Utils
{
	public static class Singleton<T> where T : new()
	{
		static T instance;

		public static T Instance
		{
			get { if (instance == null) instance = new T(); return instance; }
		}
	}
}

namespace MG.Events
{
	public class EventBannerArgs : EventArgs
	{
		public EventBannerArgs(Texture2D image, string clickURL)
		{
			Image = image;
			ClickURL = clickURL;
		}

		public Texture2D Image { get; private set; }
		public string ClickURL { get; private set; }
	}
}

namespace MG.Enums
{
	/// <summary>Present because Example.cs imports MG.Enums; src uses nothing from it.</summary>
	public enum AdType
	{
		Banner
	}
}
