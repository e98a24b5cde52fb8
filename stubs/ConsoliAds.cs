// Stand-in for the ConsoliAds ad plug-in: prints what would show. A rewarded video is zero-length
// and reports its completion on the next frame, as the plug-in calls back on Unity's loop.
using System;
using UnityEngine;

public class ConsoliAds : MonoBehaviour
{
    static ConsoliAds instance;
    public static event Action onRewardedVideoAdCompletedEvent;
    public string rateUsURL = "market://details?id=game";
    public string moreFunURL = "market://search?q=pub:developer";
    bool video_played;

    public static ConsoliAds Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject ads = new GameObject("ConsoliAds");
                DontDestroyOnLoad(ads);
                instance = ads.AddComponent<ConsoliAds>();
            }
            return instance;
        }
    }

    public void LoadRewarded(int scene) => Debug.Log("ConsoliAds: rewarded video loaded for scene " + scene);
    public void ShowInterstitial(int scene) => Debug.Log("ConsoliAds: interstitial " + scene);
    public void ShowBanner(int scene) => Debug.Log("ConsoliAds: banner " + scene);
    public void HideBanner() => Debug.Log("ConsoliAds: banner hidden");
    public string RateUsURL() => rateUsURL;
    public string MoreFunURL() => moreFunURL;

    public void ShowRewardedVideo(int scene)
    {
        Debug.Log("ConsoliAds: rewarded video " + scene);
        video_played = true;
    }

    void Update()
    {
        if (video_played)
        {
            video_played = false;
            onRewardedVideoAdCompletedEvent?.Invoke();
        }
    }
}
