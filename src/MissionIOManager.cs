/*
 * Persists missions by slot index in ObscuredPrefs. Each mission is stored as four int keys, made
 * from a fixed prefix plus the index. Save writes all four, Clear deletes all four, and HasMission
 * looks only at the type key. Load rebuilds a Mission and fills a default for any key that is
 * missing.
 */
using UnityEngine;
using System.Security.Cryptography;

public class MissionIOManager : MonoBehaviour {
	
	static MissionIOManager manager;
	
	public static MissionIOManager Instance(){
		if (manager == null){
			manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<MissionIOManager>();
		}
		return manager;
	}

	string MissionTypeKey(int index){return "EachMissionTypeKey" + index;}
	string MissionCurrentKey(int index){return "EachMissionCurrentKey" + index;}
	string MissionTargetKey(int index){return "EachMissionTargetKey"+ index;}
	string MissionCoinKey(int index){return "EachMissionCoinKey"+ index;}

	public void Save(Mission mission,int index){
		
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(MissionTypeKey(index), (int) mission.missionType);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(MissionCurrentKey(index), (int) mission.missionCurrent);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(MissionTargetKey(index) , (int) mission.missionTarget);
		// Only the gold amount of the reward is kept; Load passes it back as the coin argument of
		// the Mission constructor.
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(MissionCoinKey(index), mission.missionReward.rewardGold);
	}
	public void Clear(int index){
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.DeleteKey(MissionTypeKey(index));
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.DeleteKey(MissionCurrentKey(index));
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.DeleteKey(MissionTargetKey(index));
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.DeleteKey(MissionCoinKey(index));
	}

	public bool HasMission(int index){
		return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey(MissionTypeKey(index));
	}

	public Mission Load(int index){
		
		//type
		MissionType.Type type;
		if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey(MissionTypeKey(index))) {
			// The enum is stored as its int value, so reordering MissionType.Type would change the
			// meaning of saved slots.
			type = (MissionType.Type) CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt(MissionTypeKey(index));
		} else {
			// Missing keys fall back to TotalVictory, target 100, coin 10 and current 0.
			type = MissionType.Type.TotalVictory;
		}
		//Target
		int target = 0;
		if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey(MissionTargetKey(index))) {
			target = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt(MissionTargetKey(index));
		} else {
			target = 100;
		}

		//coin
		int coin = 0;
		if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey(MissionCoinKey (index))) {
			coin = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt(MissionCoinKey(index));
		} else {
			coin = 10;
		}

		int current = 0;
		if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey(MissionCurrentKey(index))) {
			current = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt(MissionCurrentKey(index));
		} else {
			current = 0;
		}


		// Progress is assigned after construction because the constructor takes only type, target
		// and coin.
		Mission mission = new Mission (type, target, coin);
		mission.missionCurrent = current;
		return mission;
	}
}
