using UnityEngine;

/// <summary>
/// What is known about the match being played: whether one is running, online or not, the
/// ratings of both sides, player 1's colour and whether it is a friend battle.
/// </summary>
public class BattleInfoManager : MonoBehaviour
{
    private static BattleInfoManager manager;

    public bool isOnBattle;
    public bool isOnline;
    public int player1Rating;
    public int player2Rating;
    public bool player1IsBlack;
    public bool isFriendBattle;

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
        isOnBattle = true;
        isOnline = online;
        player1Rating = rating1;
        player2Rating = rating2;
        player1IsBlack = isPlayer1Black;
        isFriendBattle = friendBattle;
    }

    public void EndBattle()
    {
        isOnBattle = false;
    }
}
