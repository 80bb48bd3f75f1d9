// Stand-in for the ad service on the AdPfb prefab. It takes the game's messages, keeps whether a
// banner is requested and shown and whether an interstitial is loaded, and prints each change.
// It shows no ad.
using UnityEngine;

public class AdScript : MonoBehaviour
{
    public bool BannerRequested, BannerShown, InterstitialLoaded;

    void Say(string what) => StandIn.Engine.Log("[ad] " + what);

    public void RequestSmartBanner()
    {
        if (BannerRequested) return;
        BannerRequested = BannerShown = true;
        Say("banner requested and shown");
    }

    public void HideBanner()
    {
        if (!BannerShown) return;
        BannerShown = false;
        Say("banner hidden");
    }

    public void UnHideBanner()
    {
        if (!BannerRequested || BannerShown) return;
        BannerShown = true;
        Say("banner shown");
    }

    public void DestroySmartBanner()
    {
        if (!BannerRequested) return;
        BannerRequested = BannerShown = false;
        Say("banner destroyed");
    }

    public void RequestInterstitialLoad()
    {
        if (InterstitialLoaded) return;
        InterstitialLoaded = true;
        Say("interstitial loaded");
    }

    public void RequestInterstitialShow()
    {
        Say(InterstitialLoaded ? "interstitial shown" : "interstitial not loaded");
        InterstitialLoaded = false;
    }
}
