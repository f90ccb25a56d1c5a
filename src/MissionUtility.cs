/*
 * Decides whether a mission's reward can be claimed by comparing a progress value against
 * mission.missionTarget. Where the progress comes from depends on the mission. Daily missions
 * share the daily manager's counter, rating and win-streak missions ask their managers, and
 * total-count missions use their own missionCurrent.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class MissionUtility : MonoBehaviour
{
    public static bool IsGettableReward(Mission mission)
    {
        // Checked before isDailyMission, so a DailyComplete mission never qualifies here, even if
        // it is flagged as daily.
        if (mission.missionType == MissionType.Type.DailyComplete)
        {
            return false;
        }
        else if (mission.isDailyMission)
        {
            // Every daily mission is measured against this one counter rather than a per-mission
            // value.
            int currentValue = DailyMissionManager.Instance().GetCurrentValue();
            return currentValue >= (int)mission.missionTarget;
        }
        else if (mission.missionType == MissionType.Type.Rating)
        {
            int rating = RatingManager.Instance().GetRating();
            return rating >= (int)mission.missionTarget;
        }
        else if (mission.missionType == MissionType.Type.StraightVictory)
        {
            // Uses the best streak ever reached, so a broken streak still counts.
            int straightVictory = MissionStraightVictoryManager.Instance().MaxStraightVictory;
            return straightVictory >= (int)mission.missionTarget;
        }
        else if (mission.missionType == MissionType.Type.TotalVictory)
        {
            // ObscuredInt is the anti-cheat protected int; casting to int reads its plain value
            // for the comparison.
            ObscuredInt totalVictory = mission.missionCurrent;
            return (int)totalVictory >= (int)mission.missionTarget;
        }
        else if (mission.missionType == MissionType.Type.TotalFlag)
        {
            ObscuredInt totalFlag = mission.missionCurrent;
            return (int)totalFlag >= (int)mission.missionTarget;
        }
        else if (mission.missionType == MissionType.Type.TotalCell)
        {
            ObscuredInt totalCell = mission.missionCurrent;
            return (int)totalCell >= (int)mission.missionTarget;
        }
        else
        {
            // Mission types not listed above are never claimable.
            return false;
        }
    }
}
