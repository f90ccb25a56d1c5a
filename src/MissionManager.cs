/*
 * Manages up to four mission slots, and for each mission type a completion counter that picks the
 * tier of the next mission of that type. Awake loads daily missions and then this manager's state.
 * Load reads the counters, fills each slot from MissionIOManager or generates a new mission, and
 * saves. SetResult adds game results to the missions that count them, and Complete bumps a counter
 * and replaces or removes a slot. Save writes every counter and all four slots.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;

public class MissionManager : MonoBehaviour {

    static MissionManager manager;

    const string completeRatingMissionKey = "CompleteRatingMissionKey";
    const string completeStraightVictoryMissionKey   = "CompleteStraightVictoryMissionKey";
    const string completeTotalVictoryMissionKey = "CompleteTotalVictoryMissionKey";
    const string completeTotalFlagMissionKey = "CompleteTotalFlagMissionKey";
    const string completeTotalCellMissionKey = "CompleteTotalCellMissionKey";
	const string completeFriendNumberMissionKey = "completeFriendNumberMissionKey";



    /// <summary>
    /// -1 means none completed; GetNewMission adds 1, so the first mission of a type asks
    /// Mission.GetMission for tier 0.
    /// </summary>
    int completeRatingMissionIndex = -1;
    int completeStraightVictoryMissionIndex = -1;
    int completeTotalVictoryMissionIndex = -1;
    int completeTotalFlagMissionIndex = -1;
    int completeTotalCellMissionIndex = -1;
	int completeFriendNumberMisionIndex = -1;
    List<Mission>currentMissions = new List<Mission>();

    public static MissionManager Instance(){
        if (manager == null){
            manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<MissionManager>();
        }
        return manager;
    }

    void Awake ()
    {
        DailyMissionManager.Instance().Load();
        Load();
    }
    
    public List<Mission> GetCurrentMission(){
        return currentMissions;
    }

	/// <summary>
	/// Only TotalVictory, TotalCell and TotalFlag missions advance here; Rating, StraightVictory
	/// and FriendNumber progress is not changed by this method.
	/// </summary>
	public void SetResult(bool isBlack,RecordManager.ResultType resultType,int flagNum,float cellNum){
		for (int i =0;i<currentMissions.Count ;i++ ){
			Mission mission = currentMissions[i];
			if (mission.missionType == MissionType.Type.TotalVictory){
				if (resultType == RecordManager.ResultType.Victory){
					mission.missionCurrent += 1;
				}
			}else if (mission.missionType == MissionType.Type.TotalCell){
				// The cast truncates, so 12.7 cells adds 12.
				mission.missionCurrent += (int)cellNum;
			}else if (mission.missionType == MissionType.Type.TotalFlag){
				mission.missionCurrent += flagNum;
			}
		}
		Save ();
	}
	
    public void SetDailyMission(Mission dailyMission){
        
    }
	
    /// <summary>
    /// The counter of the finished mission's type is raised before GetNewMission runs. The
    /// replacement therefore draws the next tier: a TotalCell counter of 2 becomes 3, and a new
    /// TotalCell mission asks for tier 4.
    /// </summary>
    public Mission Complete(Mission mission,int index){
        
		if (mission.missionType == MissionType.Type.Rating){
            completeRatingMissionIndex ++;
        }else if (mission.missionType == MissionType.Type.StraightVictory){
            completeStraightVictoryMissionIndex ++;
        }else if (mission.missionType == MissionType.Type.TotalVictory){
            completeTotalVictoryMissionIndex ++;
        }else if (mission.missionType == MissionType.Type.TotalCell){
            completeTotalCellMissionIndex ++;
        }else if (mission.missionType == MissionType.Type.TotalFlag){
            completeTotalFlagMissionIndex ++;
        }else if (mission.missionType == MissionType.Type.FriendNumber){
			completeFriendNumberMisionIndex ++;
		}


        Mission newMission = GetNewMission(index);
        // When no new mission is produced, the slot is removed from the list, so later missions
        // move down one position and are saved under the lower slot index.
        if (newMission != null){
            currentMissions[index] = newMission;
        }else{
            currentMissions.RemoveAt(index);
        }
        Save();
        return newMission;
    }

    /// <summary>
    /// TotalFlag and any type not listed here share the flag counter.
    /// </summary>
    int CompleteIndex(MissionType.Type type){
        if (type == MissionType.Type.Rating){
            return completeRatingMissionIndex;
        }else if (type == MissionType.Type.StraightVictory){
            return completeStraightVictoryMissionIndex;
        }else if (type == MissionType.Type.TotalVictory){
            return completeTotalVictoryMissionIndex;
        }else if (type == MissionType.Type.TotalCell){
            return completeTotalCellMissionIndex;
		}else if (type == MissionType.Type.FriendNumber){
			return completeFriendNumberMisionIndex;
		}else{
            return completeTotalFlagMissionIndex;
        }

    }
    

    private void Save(){
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(completeRatingMissionKey, completeRatingMissionIndex);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(completeStraightVictoryMissionKey, completeStraightVictoryMissionIndex);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(completeTotalVictoryMissionKey  , completeTotalVictoryMissionIndex);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(completeTotalFlagMissionKey, completeTotalFlagMissionIndex);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(completeTotalCellMissionKey   , completeTotalCellMissionIndex);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt (completeFriendNumberMissionKey,completeFriendNumberMisionIndex);

        // Always writes four slots: list positions at or past Count have their keys deleted, so a
        // removed mission does not come back on the next Load.
        for (int i=0;i<4;i++){
            if (currentMissions.Count <= i){
                MissionIOManager.Instance().Clear(i);
                continue;
            }
            MissionIOManager.Instance().Save (currentMissions[i],i);
        }
    }

    private void Load(){
        if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey(completeRatingMissionKey))
        {
            completeRatingMissionIndex = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt(completeRatingMissionKey);
        }
        else
        {
            completeRatingMissionIndex = -1;
        }


        if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey(completeStraightVictoryMissionKey))
        {
            completeStraightVictoryMissionIndex = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt(completeStraightVictoryMissionKey);
        }
        else
        {
            completeStraightVictoryMissionIndex = -1;
        }
        

        if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey(completeTotalVictoryMissionKey))
        {
            completeTotalVictoryMissionIndex = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt(completeTotalVictoryMissionKey);
        }
        else
        {
            completeTotalVictoryMissionIndex = -1;
        }
        

        if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey(completeTotalCellMissionKey))
        {
            completeTotalCellMissionIndex = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt(completeTotalCellMissionKey);
        }
        else
        {
            completeTotalCellMissionIndex = -1;
        }
        



        if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey(completeTotalFlagMissionKey))
        {
            completeTotalFlagMissionIndex = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt(completeTotalFlagMissionKey);
        }
        else
        {
            completeTotalFlagMissionIndex = -1;
        }
        
		//------フレンド
		if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey(completeFriendNumberMissionKey))
		{
			completeFriendNumberMisionIndex =  CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt(completeFriendNumberMissionKey);
		}
		else
		{
			completeFriendNumberMisionIndex = -1;
		}







        // The list is cleared first so the slots are not added twice.
        currentMissions.Clear();
        for (int i =0;i<4;i++){
            if (MissionIOManager.Instance().HasMission(i)){
                currentMissions.Add(MissionIOManager.Instance().Load(i));
            }else{
                // An empty slot gets a generated mission; if none is produced, nothing is added
                // and the list ends up shorter than four.
                Mission mission = GetNewMission(i);
                if (mission != null){
                    currentMissions.Add(mission);
                }
            }
        }
        // Saving here stores any newly generated missions and the loaded counters, so the same
        // missions come back on the next launch.
        Save();
    }

    /// <summary>
    /// The slot index decides the type: 0 is Rating, 1 is TotalCell or TotalFlag on a coin flip, 2
    /// is TotalVictory or StraightVictory, and 3 is FriendNumber. Any other index is cast straight
    /// to the enum.
    /// </summary>
    Mission GetNewMission(int index){
		MissionType.Type newType = (MissionType.Type)index;
		if (index == 0){
			newType = MissionType.Type.Rating;
		}

		if (index == 3){
			newType = MissionType.Type.FriendNumber;
		}


		if (index == 1){
			float randomValue = UnityEngine.Random.value;
			if (randomValue < 0.5f){
				newType = MissionType.Type.TotalCell;
			}else{
				newType = MissionType.Type.TotalFlag;
			}
		}	
		if (index == 2){
			// While the wait flag is set, slot 2 always gets TotalVictory. Choosing
			// StraightVictory calls CashClear, which sets that flag and resets the stored best
			// streak.
			if (MissionStraightVictoryManager.Instance().IsWaitToDefeat){
				newType = MissionType.Type.TotalVictory;
			}else if (UnityEngine.Random.value < 0.5f){
				newType = MissionType.Type.StraightVictory;
				MissionStraightVictoryManager.Instance().CashClear();
			}else{
				newType = MissionType.Type.TotalVictory;
			}
		}

        int newCompleteIndex = CompleteIndex(newType);
        newCompleteIndex ++;
		return Mission.GetMission (newType,newCompleteIndex);
    }
}
