using UnityEngine;

/// <summary>
/// Reports each match's start and end to analytics with the player's total wins so far.
/// </summary>
public class BattleInfoManager : MonoBehaviour
{
    private static BattleInfoManager manager;

    public static BattleInfoManager Instance()
    {
        if (manager == null)
        {
            manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<BattleInfoManager>();
        }
        return manager;
    }

    public void StartBattle(bool online, int rating1, int rating2, bool isPlayer1Black, bool friendBattle)
    {
        FirebaseAnalyticsLogger.BattleStart(RecordManager.Instance().TotalVictoryNumber());
    }

    public void EndBattle()
    {
        FirebaseAnalyticsLogger.BattleEnd(RecordManager.Instance().TotalVictoryNumber());
    }
}
