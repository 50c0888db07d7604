// Stand-in for the ConsoliAds ad service: it logs each ad it would show, and a rewarded video counts
// as watched at once. The addresses are placeholders.
using System;
using UnityEngine;

public class ConsoliAds
{
    static ConsoliAds instance;

    public static event Action onRewardedVideoAdShownEvent;

    public string supportEmail = "support@example.com";

    public static ConsoliAds Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ConsoliAds();
            }
            return instance;
        }
    }

    public string MoreFunURL() { return "https://example.com/more-games"; }
    public string RateUsURL() { return "https://example.com/rate"; }
    public void ShowBanner(int sceneIndex) { Debug.Log("Ad: banner (" + sceneIndex + ")"); }
    public void HideBanner() { Debug.Log("Ad: banner hidden"); }
    public void ShowInterstitial(int sceneIndex) { Debug.Log("Ad: interstitial (" + sceneIndex + ")"); }

    public void ShowRewardedVideo(int sceneIndex)
    {
        Debug.Log("Ad: rewarded video (" + sceneIndex + ")");
        if (onRewardedVideoAdShownEvent != null)
        {
            onRewardedVideoAdShownEvent();
        }
    }
}
