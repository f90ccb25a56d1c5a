using System;
using UnityEngine;

/// <summary>
/// Rewarded videos through the AppLovin plugin. Show calls back once, with true only when the video
/// was watched to the end.
/// </summary>
public class AppLovinManager : MonoBehaviour
{
    private static AppLovinManager manager;

    private Action<bool> showCallback;
    private bool rewarded;

    public static AppLovinManager Instance()
    {
        if (manager == null)
        {
            manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<AppLovinManager>();
        }
        return manager;
    }

    void Start()
    {
        AppLovin.InitializeSdk();
        AppLovin.SetUnityAdListener(gameObject.name);
        AppLovin.LoadRewardedInterstitial();
    }

    public bool IsReady()
    {
        return AppLovin.IsIncentInterstitialReady();
    }

    public void Show(Action<bool> callback)
    {
        if (!IsReady())
        {
            callback(false);
            return;
        }
        showCallback = callback;
        rewarded = false;
        AppLovin.ShowRewardedInterstitial();
    }

    /// <summary>
    /// Event names sent by the plugin to the listener object.
    /// </summary>
    void onAppLovinEventReceived(string adEvent)
    {
        if (adEvent.Contains("REWARDAPPROVEDINFO"))
        {
            rewarded = true;
        }
        else if (adEvent.Contains("HIDDENREWARDED"))
        {
            Action<bool> callback = showCallback;
            showCallback = null;
            // The next video is loaded as soon as this one is closed.
            AppLovin.LoadRewardedInterstitial();
            if (callback != null)
            {
                callback(rewarded);
            }
        }
    }
}
