// Stand-in for the ads SDK: no ad is shown. Each call prints one line saying what would be shown or
// logged; a rewarded video counts as watched to its end. Removing ads is saved as RemoveAds = 1.
using System;
using UnityEngine;

public class ConsoliAds : MonoBehaviour
{
    public static ConsoliAds Instance;
    public static event Action onRewardedVideoAdShownEvent;
    public string rateUsURL;
    public string moreFunURL;

    public bool hideAds { get { return ConsoliPELDERIXUtills.adsRemoved; } }

    void Awake()
    {
        Instance = this;
    }

    public void LogScreen(string screenName)
    {
        ConsoliPELDERIXUtills.logScreen(screenName);
    }

    public string RateUsURL()
    {
        return rateUsURL;
    }

    public string MoreFunURL()
    {
        return moreFunURL;
    }

    internal static void RewardedVideoShown()
    {
        onRewardedVideoAdShownEvent?.Invoke();
    }
}

public static class ConsoliPELDERIXUtills
{
    public enum ADTYPE { interstitial, staticInterstitial }

    internal static bool adsRemoved { get { return PlayerPrefs.GetInt("RemoveAds") == 1; } }

    public static void logScreen(string screenName)
    {
        Debug.Log("Ads log screen: " + screenName);
    }

    public static void showAd(int sceneIndex)
    {
        Show("interstitial of place " + sceneIndex);
    }

    public static void showAd(ADTYPE type)
    {
        Show(type.ToString());
    }

    public static void showBanner()
    {
        Show("banner");
    }

    public static void hideBanner()
    {
        Debug.Log("Ad hidden: banner");
    }

    public static void showRewardedVideo()
    {
        Debug.Log("Ad shown: rewarded video, watched to its end");
        ConsoliAds.RewardedVideoShown();
    }

    public static void showExitAd()
    {
        Debug.Log("Ad shown: exit ad");
    }

    public static void removeAds()
    {
        PlayerPrefs.SetInt("RemoveAds", 1);
        Debug.Log("Ads removed");
    }

    static void Show(string ad)
    {
        Debug.Log(adsRemoved ? "Ad not shown, ads removed: " + ad : "Ad shown: " + ad);
    }
}
