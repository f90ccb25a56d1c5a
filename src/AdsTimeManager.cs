using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Cool-down of the coin shop's rewarded video: after one is shown the next may be shown only when
/// the cool-down has passed. The time of the last show is saved, so the wait survives a restart.
/// </summary>
public class AdsTimeManager : MonoBehaviour
{
    private static AdsTimeManager manager;

    private const string lastShownTimeKey = "AdsLastShownTimeKey";
    private static readonly TimeSpan coolDown = TimeSpan.FromMinutes(30);

    private DateTime lastShownTime = DateTime.MinValue;

    public static AdsTimeManager Instance()
    {
        if (manager == null)
        {
            manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<AdsTimeManager>();
        }
        return manager;
    }

    void Awake()
    {
        Load();
    }

    public bool IsAdsShownable()
    {
        return NextShownableTime() <= TimeSpan.Zero;
    }

    /// <summary>
    /// Time left until the next video may be shown; zero or less when it may be shown now.
    /// </summary>
    public TimeSpan NextShownableTime()
    {
        if (lastShownTime == DateTime.MinValue)
        {
            return TimeSpan.Zero;
        }
        return lastShownTime + coolDown - DateTime.Now;
    }

    public void Show()
    {
        lastShownTime = DateTime.Now;
        Save();
    }

    private void Save()
    {
        ObscuredPrefs.SetString(lastShownTimeKey, lastShownTime.ToBinary().ToString());
    }

    private void Load()
    {
        if (ObscuredPrefs.HasKey(lastShownTimeKey))
        {
            lastShownTime = DateTime.FromBinary(long.Parse(ObscuredPrefs.GetString(lastShownTimeKey)));
        }
    }
}
