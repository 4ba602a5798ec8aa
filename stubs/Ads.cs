// Stand-ins for the ad services: Unity Ads (UnityEngine.Advertisements) and the AdMob script
// (GoogleMobileAdsDemoScript). Each call prints a line; no ad is ever ready.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements {
	public static class Advertisement {
		public static void Initialize (string gameId, bool testMode) => Console.WriteLine ("Unity Ads: initialize " + gameId);
		public static bool IsReady () => false;
		public static void Show () => Console.WriteLine ("Unity Ads: show");
	}
}

public class GoogleMobileAdsDemoScript : MonoBehaviour {
	public void ShowInterstitial () => Console.WriteLine ("AdMob: ShowInterstitial, no interstitial loaded");
}
