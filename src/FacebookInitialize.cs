using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Starts the Facebook SDK once per launch and reports the app activation.
/// </summary>
public static class FacebookInitialize
{
    public static void Initialize()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            FB.Init(OnInitComplete, OnHideUnity);
        }
    }

    private static void OnInitComplete()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to initialize the Facebook SDK");
        }
    }

    private static void OnHideUnity(bool isGameShown)
    {
        Debug.Log("Facebook OnHideUnity : " + isGameShown);
    }
}
