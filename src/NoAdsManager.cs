/*
 * One flag, loaded in Awake and saved whenever NoShowAds sets it; nothing here sets it back to
 * false. Without a saved key it stays false and ads are shown. IsShouldShowAds returns the
 * opposite of the flag.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Any purchase turns interstitial ads off for good.
/// </summary>
public class NoAdsManager : MonoBehaviour
{
    private static NoAdsManager manager;

    private const string noAdsKey = "NoAdsKey";

    private bool noAds = false;

    public static NoAdsManager Instance()
    {
        if (manager == null)
        {
            manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<NoAdsManager>();
        }
        return manager;
    }

    void Awake()
    {
        Load();
    }

    public bool IsShouldShowAds()
    {
        return !noAds;
    }

    public void NoShowAds()
    {
        noAds = true;
        Save();
    }

    private void Save()
    {
        ObscuredPrefs.SetBool(noAdsKey, noAds);
    }

    private void Load()
    {
        if (ObscuredPrefs.HasKey(noAdsKey))
        {
            noAds = ObscuredPrefs.GetBool(noAdsKey);
        }
    }
}
