// Stand-ins for the ad and analytics plug-ins (AdmobAd, IAS, GoogleAnalyticsV3): they record what is asked for and show nothing.
using System.Collections.Generic;
using UnityEngine;

public class AdmobAd
{
	public enum BannerAdType { SmartBanner }
	public enum AdLayout { Bottom }

	static AdmobAd instance = new AdmobAd();
	public List<string> asked = new List<string>();

	public static AdmobAd Instance() { return instance; }

	public void LoadBannerAd(BannerAdType type, AdLayout layout) { asked.Add("banner " + type + " " + layout); }

	public void LoadInterstitialAd(bool show) { asked.Add("interstitial"); }
}

// The in-house ads panel: the game shows and hides its GameObject, which lives on across scene loads.
public class IAS : MonoBehaviour
{
	static IAS instance;

	public static IAS Instance
	{
		get
		{
			if (instance == null) instance = new GameObject("IAS").AddComponent<IAS>();
			return instance;
		}
	}
}

public class GoogleAnalyticsV3 : MonoBehaviour { }
