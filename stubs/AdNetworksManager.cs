// Stand-in for the ad networks (banner, interstitials, rewarded videos), which can't be had here:
// every ad is loaded at once, each showing is logged, and it closes at once.
using System;
using UnityEngine;

public class AdNetworksManager : MonoBehaviour
{
    public static AdNetworksManager instance;

    /// <summary>Whether the player watches a rewarded video to its end.</summary>
    public bool watchesRewardedVideoToEnd = true;

    void Awake()
    {
        instance = this;
    }

    public bool InterstitialLoaded()
    {
        return true;
    }

    public bool RewardedVideoLoaded()
    {
        return true;
    }

    public void ShowBanner()
    {
        Debug.Log("Ad: banner shown");
    }

    public void ShowInterstitial(Action onClosed)
    {
        Debug.Log("Ad: interstitial shown");
        onClosed();
    }

    public void ShowRewardedVideo(Action<bool> onWatched)
    {
        Debug.Log("Ad: rewarded video shown" + (watchesRewardedVideoToEnd ? "" : ", skipped"));
        onWatched(watchesRewardedVideoToEnd);
    }

    /// <summary>Ads close at once, so none is showing by the time anything asks.</summary>
    public bool IsShowingInterstitial()
    {
        return false;
    }

    public bool IsShowingRewardedVideo()
    {
        return false;
    }
}
