/*
 * Keeps one daily mission at a time in ObscuredPrefs: its type, target, reward, index within the
 * day, deadline, and the counter value at the moment it was set. Progress is the matching
 * RecordManager total minus that start value. Load restores the mission or starts a new day once
 * the deadline has passed. Complete moves to the next index, and past MaxDailyMissionIndex to a
 * DailyComplete entry with the same deadline. Awake and every Update call ShowInMissionList, which
 * places the mission in the list that MissionManager's GetCurrentMission returns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The day's missions: up to three in a row, each counting wins, flags or cells from the moment it
/// was set, and then a "completed" entry until the day ends. The current one is shown as the fifth
/// row of MissionManager's list, after the four regular slots.
/// </summary>
public class DailyMissionManager : MonoBehaviour
{
    private static DailyMissionManager manager;

    /// <summary>
    /// The number of regular slots that come before the daily row.
    /// </summary>
    private const int RegularMissionNumber = 4;

    private const string typeKey = "DailyMissionTypeKey";
    private const string targetKey = "DailyMissionTargetKey";
    private const string coinKey = "DailyMissionCoinKey";
    private const string indexKey = "DailyMissionIndexKey";
    private const string timeLimitKey = "DailyMissionTimeLimitKey";
    private const string startValueKey = "DailyMissionStartValueKey";

    /// <summary>
    /// New missions draw their type at random from these three.
    /// </summary>
    private static readonly MissionType.Type[] dailyTypes =
    {
        MissionType.Type.TotalVictory,
        MissionType.Type.TotalFlag,
        MissionType.Type.TotalCell,
    };

    private Mission currentMission;
    /// <summary>
    /// The counter total at the moment the current mission was set; it is saved under
    /// startValueKey.
    /// </summary>
    private int startValue;

    public static DailyMissionManager Instance()
    {
        if (manager == null)
        {
            manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<DailyMissionManager>();
        }
        return manager;
    }

    /// <summary>
    /// Reads the saved mission; a missing or expired one is replaced by the first of today.
    /// </summary>
    public void Load()
    {
        if (!ObscuredPrefs.HasKey(timeLimitKey))
        {
            NewDay();
            return;
        }

        // The deadline is stored as DateTime.ToBinary text and read back with FromBinary. A
        // deadline that has been reached starts a new day at index 0.
        DateTime timeLimit = DateTime.FromBinary(Convert.ToInt64(ObscuredPrefs.GetString(timeLimitKey)));
        if (timeLimit <= DateTime.Now)
        {
            NewDay();
            return;
        }

        // The restored mission keeps its saved deadline, so reloading never extends it.
        currentMission = CreateMission((MissionType.Type)ObscuredPrefs.GetInt(typeKey), ObscuredPrefs.GetInt(targetKey),
            ObscuredPrefs.GetInt(coinKey), ObscuredPrefs.GetInt(indexKey), timeLimit);
        startValue = ObscuredPrefs.GetInt(startValueKey);
    }

    public int GetCurrentValue()
    {
        if (currentMission == null)
        {
            Load();
        }
        // For example, a flag counter of 42 with a start of 30 gives 12. The value is clamped at
        // zero if the counter is below the start. A DailyComplete entry counts 0.
        return Mathf.Max(0, CounterValue(currentMission.missionType) - startValue);
    }

    /// <summary>
    /// The next mission of the day, or the "completed" entry after the last one.
    /// </summary>
    public Mission Complete(Mission mission)
    {
        // Only the current mission advances. A stale or repeated completion gets the current
        // mission back, so one mission cannot move the day forward twice.
        if (mission != currentMission)
        {
            return currentMission;
        }

        // The mission at index MaxDailyMissionIndex completes into DailyComplete with a target of
        // 1 and no coins.
        int nextIndex = mission.dailyMisionInfo.dailyMissionIndex + 1;
        Mission nextMission;
        if (nextIndex > Mission.DailyMissionInfo.MaxDailyMissionIndex)
        {
            nextMission = CreateMission(MissionType.Type.DailyComplete, 1, 0, nextIndex, mission.dailyMisionInfo.timeLimit);
        }
        else
        {
            nextMission = NewMission(nextIndex, mission.dailyMisionInfo.timeLimit);
        }

        SetCurrentMission(nextMission);
        ShowInMissionList();
        return nextMission;
    }

    private void Awake()
    {
        if (currentMission == null)
        {
            Load();
        }
        ShowInMissionList();
    }

    private void Update()
    {
        // Once the deadline passes, Load sees it as expired and starts the new day.
        if (currentMission == null || currentMission.dailyMisionInfo.timeLimit <= DateTime.Now)
        {
            Load();
        }
        ShowInMissionList();
    }

    /// <summary>
    /// Keeps the current mission after the four regular ones, and never inside their saved slots.
    /// </summary>
    private void ShowInMissionList()
    {
        List<Mission> missions = MissionManager.Instance().GetCurrentMission();
        int index = missions.FindIndex(w => w.isDailyMission);
        // A daily entry is removed when it is not the current mission or when it sits in one of
        // the first four slots; such a slot is also cleared through MissionIOManager. The current
        // mission is appended only when exactly four entries remain. For example, in [A, B, D, C]
        // with daily D at index 2, D is removed and slot 2 is cleared; only three entries remain,
        // so nothing is added this frame.
        if (index >= 0 && (missions[index] != currentMission || index < RegularMissionNumber))
        {
            missions.RemoveAt(index);
            if (index < RegularMissionNumber)
            {
                MissionIOManager.Instance().Clear(index);
            }
            index = -1;
        }

        if (index < 0 && missions.Count == RegularMissionNumber)
        {
            missions.Add(currentMission);
        }
    }

    private void NewDay()
    {
        // The first mission of a day runs until midnight tonight, local time.
        SetCurrentMission(NewMission(0, DateTime.Today.AddDays(1)));
    }

    private Mission NewMission(int index, DateTime timeLimit)
    {
        // The integer Random.Range excludes its maximum, so this picks index 0, 1 or 2.
        MissionType.Type type = dailyTypes[UnityEngine.Random.Range(0, dailyTypes.Length)];
        // Target and reward grow with the index. With step = index + 1, victories need step, flags
        // need 5 × step and cells need 100 × step, and the reward is 10 × step coins. For example,
        // index 1 with TotalCell needs 200 cells for 20 coins.
        int step = index + 1;
        int target = step;
        if (type == MissionType.Type.TotalFlag)
        {
            target = 5 * step;
        }
        else if (type == MissionType.Type.TotalCell)
        {
            target = 100 * step;
        }
        return CreateMission(type, target, 10 * step, index, timeLimit);
    }

    private Mission CreateMission(MissionType.Type type, int target, int coin, int index, DateTime timeLimit)
    {
        Mission mission = new Mission(type, target, coin);
        mission.isDailyMission = true;
        mission.dailyMisionInfo = new Mission.DailyMissionInfo();
        mission.dailyMisionInfo.dailyMissionIndex = index;
        mission.dailyMisionInfo.timeLimit = timeLimit;
        return mission;
    }

    /// <summary>
    /// A new mission counts from now on.
    /// </summary>
    private void SetCurrentMission(Mission mission)
    {
        currentMission = mission;
        // The start value is taken now, so earlier progress does not count. Every field is saved
        // so that Load can rebuild the same mission.
        startValue = CounterValue(mission.missionType);

        ObscuredPrefs.SetInt(typeKey, (int)mission.missionType);
        ObscuredPrefs.SetInt(targetKey, mission.missionTarget);
        ObscuredPrefs.SetInt(coinKey, mission.missionReward.rewardGold);
        ObscuredPrefs.SetInt(indexKey, mission.dailyMisionInfo.dailyMissionIndex);
        ObscuredPrefs.SetString(timeLimitKey, mission.dailyMisionInfo.timeLimit.ToBinary().ToString());
        ObscuredPrefs.SetInt(startValueKey, startValue);
    }

    private int CounterValue(MissionType.Type type)
    {
        if (type == MissionType.Type.TotalVictory)
        {
            return RecordManager.Instance().TotalVictoryNumber();
        }
        if (type == MissionType.Type.TotalFlag)
        {
            return RecordManager.Instance().GetTotalFlag();
        }
        if (type == MissionType.Type.TotalCell)
        {
            // The cell total is cast to int before the subtraction in GetCurrentValue.
            return (int)RecordManager.Instance().GetTotalCell();
        }
        return 0;
    }
}
