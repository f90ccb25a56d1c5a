/*
 * Stores the best win streak and a wait-to-defeat flag directly in ObscuredPrefs, reading or
 * writing the prefs on every property access. Victory raises the stored best to RecordManager's
 * current streak when the current streak is larger. Defeat clears the flag. CashClear, called when
 * MissionManager hands out a StraightVictory mission, sets the best to 0 and sets the flag.
 */
using UnityEngine;

public class MissionStraightVictoryManager : MonoBehaviour {

	static MissionStraightVictoryManager manager;

	string MaxVictoryKey = "MaxStraightVictoryKey";
	string WaitToDefeatKey = "WaitToDefeatKey";
	
	public static MissionStraightVictoryManager Instance(){
		if (manager == null){
			manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<MissionStraightVictoryManager>();
		}
		return manager;
	}
	
	public int MaxStraightVictory{
		get{
			if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey(MaxVictoryKey))
			{
				return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt(MaxVictoryKey);
			}
			else
			{
				return 0;
			}
		}
		set{
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(MaxVictoryKey,value);
		}
	}
	

	
	public bool IsWaitToDefeat{
		get{
			// A missing key reads as false, and so does a stored 0.
			return
				(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey(WaitToDefeatKey) 
				 && (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt(WaitToDefeatKey)!= 0));
		}
		set{
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(WaitToDefeatKey,value?1:0);
		}
	}

	public void Victory(){
		if (RecordManager.Instance().StraightVictory > MaxStraightVictory){
			MaxStraightVictory = RecordManager.Instance().StraightVictory;
		}
	}
	public void Defeat(){
		IsWaitToDefeat = false;
	}
	public void CashClear(){
		MaxStraightVictory = 0;
		IsWaitToDefeat = true;
	}
}
