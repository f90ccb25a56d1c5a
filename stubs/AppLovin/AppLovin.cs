// Stands in for the legacy AppLovin Unity plugin (the static AppLovin class): an ad stand-in. An ad
// is always loaded; showing one "plays" at once and, for a rewarded video, reports it watched to the
// end through the listener object's onAppLovinEventReceived message, as the plugin does.
using System.Reflection;
using UnityEngine;

public static class AppLovin
{
    private static string listenerName;

    static AppLovin()
    {
        PlayerLoop.OnReset += () => listenerName = null;
    }

    public static void InitializeSdk()
    {
    }

    public static void SetUnityAdListener(string gameObjectName)
    {
        listenerName = gameObjectName;
    }

    public static bool HasPreloadedInterstitial()
    {
        return true;
    }

    public static void PreloadInterstitial()
    {
    }

    public static void ShowInterstitial()
    {
        Debug.HostLog("AppLovin: interstitial ad shown");
    }

    public static bool IsIncentInterstitialReady()
    {
        return true;
    }

    public static void LoadRewardedInterstitial()
    {
    }

    public static void ShowRewardedInterstitial()
    {
        Debug.HostLog("AppLovin: rewarded video shown and watched to the end");
        PlayerLoop.Post(() =>
        {
            SendEvent("REWARDAPPROVEDINFO");
            SendEvent("HIDDENREWARDED");
        });
    }

    private static void SendEvent(string adEvent)
    {
        if (string.IsNullOrEmpty(listenerName))
        {
            return;
        }
        GameObject listener = GameObject.Find(listenerName);
        if (listener == null)
        {
            return;
        }
        foreach (MonoBehaviour behaviour in listener.GetComponents<MonoBehaviour>())
        {
            MethodInfo method = behaviour.GetType().GetMethod("onAppLovinEventReceived", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                method.Invoke(behaviour, new object[] { adEvent });
            }
        }
    }
}
