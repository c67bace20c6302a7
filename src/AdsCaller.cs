using UnityEngine;
using System;

public class AdsCaller : MonoBehaviour
{
    public static AdsCaller instance;

    // Ocasionalmente mostramos la interstitial, luego de tantas veces se muestra
    public int collectsNeededToShowInterstitial;

    /// <summary>
    /// Stored in PlayerPrefs so the count survives between sessions.
    /// </summary>
    private int collectsSinceLastInterstitial {
        get { return PlayerPrefs.GetInt ("COLLECTS_SINCE_LAST_INTERSTITIAL", 0); }
        set { PlayerPrefs.SetInt ("COLLECTS_SINCE_LAST_INTERSTITIAL", value); }
    }

    void Awake ()
    {
        instance = this;
    }

    // Use this for initialization
    void Start ()
    {
    }

    // Update is called once per frame
    void Update ()
    {
        
    }

    // Se muestra la imagen con cierta frecuencia. 
    public void ShowInterstitial(Action onAdClosed)
    {
        collectsSinceLastInterstitial++;
        // The count keeps rising while no ad is loaded, so one shows as soon as it loads. A
        // threshold of zero or less passes every call.
        if (collectsSinceLastInterstitial >= collectsNeededToShowInterstitial && AdNetworksManager.instance.InterstitialLoaded()) {
            AdNetworksManager.instance.ShowInterstitial(onAdClosed);
            collectsSinceLastInterstitial = 0;
        } else {
            // Without an ad, the game continues at once.
            onAdClosed();
        }
    }

    public void ShowRewardedVideo(Action<bool> onRewardVideoWatched)
    {
        AdNetworksManager.instance.ShowRewardedVideo(onRewardVideoWatched);
    }
}
