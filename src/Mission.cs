/*
 * Builds mission goals with gold rewards from a mission type and a tier index. GetMission routes
 * each type to a per-type factory: most factories give three fixed tiers, the rating one computes
 * its target and reward from the index, and the friend one returns null past its last tier. Each
 * Mission holds its target, a progress counter that starts at zero, and a reward that the
 * constructor always sets to gold.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Mission
{
    public class DailyMissionInfo
    {
        public int dailyMissionIndex;
        public DateTime timeLimit;

        public const int MaxDailyMissionIndex = 2;
    }

    public bool isDailyMission;
    public DailyMissionInfo dailyMisionInfo;

    public MissionType.Type missionType;
    public ObscuredInt missionTarget;
    /// <summary>
    /// Progress toward missionTarget; it starts at zero for every new mission.
    /// </summary>
    public ObscuredInt missionCurrent = 0;
    public MissionReward missionReward;

    /// <summary>
    /// Every mission built here gets a gold reward; this constructor never chooses the Block or
    /// Skin reward types.
    /// </summary>
    public Mission(MissionType.Type type, int target, int rewardGold)
    {
        missionType = type;
        missionTarget = target;
        missionReward = new MissionReward();
        missionReward.rewardType = MissionReward.RewardType.Gold;
        missionReward.rewardGold = rewardGold;
    }

    static public Mission GetMission(MissionType.Type type, int index)
    {
        if (type == MissionType.Type.Rating)
        {
            return RatingMissions(index);
        }
        else if (type == MissionType.Type.StraightVictory)
        {
            return StraightVictoryMissions(index);
        }
        else if (type == MissionType.Type.TotalVictory)
        {
            return TotalVictoryMissions(index);
        }
        else if (type == MissionType.Type.TotalFlag)
        {
            return TotalFlagNumberMissions(index);
        }
        else if (type == MissionType.Type.FriendNumber)
        {
            return FriendNumberMissions(index);
        }

        // Any type not matched above, including TotalCell, FriendVictory and DailyComplete, falls
        // through to the cell-count missions.
        return TotalCellNumberMissions(index);
    }

    static public Mission RatingMissions(int index)
    {
        // The target rises by 100 per index: index 0 needs 1100 and index 4 needs 1500.
        ObscuredInt rating = 1100 + index * 100;
        ObscuredInt gold = 10;
        // Only every fifth index (4, 9, 14, ...) pays more than 10 gold: index 4 gives 10 +
        // (5/5)*10 = 20, and index 9 gives 30.
        if ((index % 5) == 4)
        {
            gold = 10 + ((index + 1) / 5) * 10;
        }

        // Caps the reward at 100, first reached at index 44 where 10 + 9*10 = 100; index 49 would
        // give 110 and is clamped.
        if (gold >= 100)
        {
            gold = 100;
        }

        return new Mission(MissionType.Type.Rating, rating, gold);
    }

    static public Mission StraightVictoryMissions(int index)
    {
        // Index 0 or below gives the first tier and any index of 2 or more gives the last, so
        // out-of-range indices clamp rather than fail; the other fixed-tier factories below follow
        // the same pattern.
        if (index <= 0)
        {
            return new Mission(MissionType.Type.StraightVictory, 3, 10);
        }
        else if(index == 1)
        {
            return new Mission(MissionType.Type.StraightVictory, 5, 20);
        }
        else
        {
            return new Mission(MissionType.Type.StraightVictory, 7, 30);
        }
    }

    static public Mission TotalVictoryMissions(int index)
    {
        if (index <= 0)
        {
            return new Mission(MissionType.Type.TotalVictory, 20, 10);
        }
        else if (index == 1)
        {
            return new Mission(MissionType.Type.TotalVictory, 35, 15);
        }
        else
        {
            return new Mission(MissionType.Type.TotalVictory, 50, 20);
        }
    }

    static public Mission TotalFlagNumberMissions(int index)
    {
        if (index <= 0)
        {
            return new Mission(MissionType.Type.TotalFlag, 300, 10);
        }
        else if (index == 1)
        {
            return new Mission(MissionType.Type.TotalFlag, 1000, 20);
        }
        else
        {
            return new Mission(MissionType.Type.TotalFlag, 3000, 30);
        }
    }

    static public Mission TotalCellNumberMissions(int index)
    {
        if (index <= 0)
        {
            return new Mission(MissionType.Type.TotalCell, 1000, 10);
        }
        else if (index == 1)
        {
            return new Mission(MissionType.Type.TotalCell, 3000, 20);
        }
        else
        {
            return new Mission(MissionType.Type.TotalCell, 10000, 30);
        }
    }

    static public Mission FriendNumberMissions(int index)
    {
        Debug.Log("FriendNumberMision : " + index);
        // A fresh list of the three tiers is built on every call.
        List<Mission> missions = new List<Mission>();
        missions.Add(new Mission(MissionType.Type.FriendNumber, 3, 200));
        missions.Add(new Mission(MissionType.Type.FriendNumber, 10, 400));
        missions.Add(new Mission(MissionType.Type.FriendNumber, 30, 600));
        // An index of 3 or more returns null instead of clamping, unlike the other factories, so
        // callers must handle a missing mission.
        if (index < 3)
        {
            return missions[index];
        }
        return null;
    }
}

public class MissionType
{
     /// <summary>
     /// Values after Rating follow declaration order (StraightVictory is 1, DailyComplete is 7), so
     /// inserting or reordering members changes their numbers.
     /// </summary>
     public enum Type
    {
        Rating = 0,
        StraightVictory,
        TotalVictory,
        TotalFlag,
        TotalCell,
        FriendNumber,
        FriendVictory,
        DailyComplete,
    }
}
