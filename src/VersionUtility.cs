using System;
using UnityEngine;

/// <summary>
/// The newest app version published in the database, and the way to the store to get it.
/// </summary>
public static class VersionUtility
{
    private const string StoreUrl = "https://download.example/app";

    public static void GetLatestAppVersion(Action<Version> success, Action failed)
    {
        FirebasePath.GetVersionPath().GetValueAsync().ContinueWith(task =>
        {
            if (task.IsFaulted || task.IsCanceled)
            {
                Debug.Log("GetLatestAppVersion error : " + task.Exception);
                failed();
                return;
            }
            object value = task.Result.GetValue(true);
            Version latest;
            if (value != null && Version.TryParse(value.ToString(), out latest))
            {
                success(latest);
            }
            else
            {
                failed();
            }
        });
    }

    public static void OpenStore()
    {
        Application.OpenURL(StoreUrl);
    }
}
