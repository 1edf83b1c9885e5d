// Stand-in for the game's calls into the AdMob and Leadbolt ad plug-ins: each only logs what it would show or hide.
using UnityEngine;

public static class AdsTest
{
	public static void InitializAds() => Debug.Log("ads initialized");
	public static void _HideAdMobBanner(bool hide) => Debug.Log(hide ? "AdMob banner hidden" : "AdMob banner shown");
	public static void _ShowAdmobIntertitial() => Debug.Log("AdMob interstitial shown");
	public static void _ShowLeadboltIntertestial() => Debug.Log("Leadbolt interstitial shown");
}
