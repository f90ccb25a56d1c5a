/*
 * Holds one timed treasure box slot's type and lock state, persisted through ObscuredPrefs under
 * keys suffixed with boxIndex, and forwards each change to its panel. Awake reloads any saved
 * values, so boxIndex must already be set when Awake runs, or the box reads and writes the keys
 * ending in -1. AddTreasure sets the type and locks the box, UnlockStart and Unlock advance the
 * state, and Clean empties it. Each of these saves both values.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class TimeTreasureBox : MonoBehaviour
{
	[SerializeField] private TimeTreasureBoxPanel timeTreasureBoxPanel;
	public TimeTreasureState.Type currentState;
    public TreasureType.Type currentType;

    public int boxIndex = -1;

    string CurrentStateKey()
    {
        return "TimeTreasureBox.CurrentStateKey" + boxIndex;
    }
    string CurrentTypeKey()
    {
        return "TimeTreasureBox.CurrentTypeKey" + boxIndex;
    }

	void Awake () 
	{
        if(ObscuredPrefs.HasKey(CurrentStateKey()))
        {
		    // Missing keys leave the serialized field values unchanged.
		    currentState = (TimeTreasureState.Type)ObscuredPrefs.GetInt(CurrentStateKey());
        }
        if (ObscuredPrefs.HasKey(CurrentTypeKey()))
        {
		    currentType = (TreasureType.Type)ObscuredPrefs.GetInt(CurrentTypeKey());
        }
	}

    void Save()
    {

        ObscuredPrefs.SetInt(CurrentStateKey(), (int)currentState);
        ObscuredPrefs.SetInt(CurrentTypeKey(), (int)currentType);
    }

    /**
	 * タイプに応じて箱に必要な時間を取得。
     */
    public System.TimeSpan GetTotalTime()
    {
		// Big shares Gold's 12 hours and ShortTime lasts 10 seconds. None, Tutorial1 and Tutorial2
		// fall through to zero.
		if(currentType == TreasureType.Type.Blonze)
		{
			return new System.TimeSpan(3, 0, 0);
		}
        else if (currentType == TreasureType.Type.Silver)
		{
			return new System.TimeSpan(8, 0, 0);
		}
        else if (currentType == TreasureType.Type.Gold)
		{
			return new System.TimeSpan(12, 0, 0);
		}
        else if (currentType == TreasureType.Type.Big)
		{
			return new System.TimeSpan(12, 0, 0);
		}
        else if (currentType == TreasureType.Type.Crystal)
		{
			return new System.TimeSpan(16, 0, 0);
		}
        else if (currentType == TreasureType.Type.ShortTime)
		{
			return new System.TimeSpan(0, 0, 10);
		}

		return new System.TimeSpan(0, 0, 0);
    }

	public void AddTreasure(TreasureType.Type treasureType)
	{
        currentType = treasureType;

        // Tutorial boxes skip the locked state and open at once, without the panel's AddTreasure
        // call.
        if(currentType == TreasureType.Type.Tutorial1 || currentType == TreasureType.Type.Tutorial2)
        {
            Unlock();
        }
        else
        {
		    currentState = TimeTreasureState.Type.Locked;
		    timeTreasureBoxPanel.AddTreasure();

            Save();
        }
	}

	public void UnlockStart()
	{
        currentState = TimeTreasureState.Type.Unlocking;
		timeTreasureBoxPanel.StartUnlock();

        Save();
	}

	public void Unlock()
	{
        currentState = TimeTreasureState.Type.Unlocked;
		timeTreasureBoxPanel.Unlock();

        Save();
	}

	public void Clean(bool isPanelClean = true)
	{
		currentType = TreasureType.Type.None;
        currentState = TimeTreasureState.Type.NoTreasure;

		timeTreasureBoxPanel.Clean();

        Save();
	}

    public void UnlockingInfo(System.TimeSpan leftTime, int coin)
    {
        timeTreasureBoxPanel.UnlockingInfo(leftTime, coin);
    }
}
