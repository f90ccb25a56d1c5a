/*
 * Static helpers that send Firebase Analytics events. Most of them fold their argument into the
 * event name, such as an enum value, a counter or a string, rather than sending it as a parameter,
 * so each distinct value shows up as a separate event. Callers invoke them directly and need no
 * instance. The purchase helpers look up the current level through the block and skill collection
 * singletons. The battle helpers use their flags to pick the event suffix and decide which extra
 * events to send.
 */
using Firebase.Analytics;
using UnityEngine;

public class FirebaseAnalyticsLogger : MonoBehaviour
{
    /// <summary>
    /// Its member names are appended to the result events, for example Win_Black_TimeUp.
    /// </summary>
    public enum ResultType
    {
        Finish,
        TimeUp,
        ConnectLoss,
        GiveUp,
    }


    public static void Login(bool isFacebook, string firebaseId)
    {
        // The flag only selects the event-name suffix.
        if (isFacebook)
        {
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLogin + "_Facebook");
        }
        else
        {
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLogin + "_AnonymouslyLogin");
        }
    }

    public static void AddFriend()
    {
        FirebaseAnalytics.LogEvent("AddFriend");
    }

    public static void StartApp()
    {
        FirebaseAnalytics.LogEvent("StartApp");
    }

    public static void OnTutorial(int stateIndex)
    {
        // The index becomes part of the name, so state 3 logs OnTutorial3.
        FirebaseAnalytics.LogEvent("OnTutorial" + stateIndex);
    }

    public static void OnBattleTutorial(int stateIndex)
    {
        FirebaseAnalytics.LogEvent("OnTutorialBattle" + stateIndex);
    }

    public static void BattleStart(int totalWinNumber)
    {
        // Logs only for counts from 0 to 199, each count being a separate event name such as
        // BattleStart12.
        if (totalWinNumber >= 200)
        {
            return;
        }

        FirebaseAnalytics.LogEvent("BattleStart" + totalWinNumber);
    }

    public static void BattleEnd(int totalWinNumber)
    {
        // The cutoff here is lower: only BattleEnd0 through BattleEnd9 are ever logged.
        if (totalWinNumber >= 10)
        {
            return;
        }

        FirebaseAnalytics.LogEvent("BattleEnd" + totalWinNumber);
    }

    public static void TutorialEnd()
    {
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventTutorialComplete);
    }

    public static void FacebookInvite(string name)
    {
        FirebaseAnalytics.LogEvent("Invite_Facebook_" + name);
    }

    public static void LineShare(string name)
    {
        FirebaseAnalytics.LogEvent("Share_Line_" + name);
    }

    public static void FacebookShare(string name)
    {
        FirebaseAnalytics.LogEvent("Share_Facebook_" + name);
    }

    public static void TwitterShare(string name)
    {
        FirebaseAnalytics.LogEvent("Share_Twitter_" + name);
    }

    public static void Movie(string name)
    {
        FirebaseAnalytics.LogEvent("Movie_" + name);
    }

    public static void Review(string name)
    {
        FirebaseAnalytics.LogEvent("Review_" + name);
    }

    public static void SalesPack(string name)
    {
        FirebaseAnalytics.LogEvent("SalesPack_" + name);
    }


    public static void GetFlagTreasure()
    {
        FirebaseAnalytics.LogEvent("GetFlagTreasure");
    }

    public static void GetScoreTreasure()
    {
        FirebaseAnalytics.LogEvent("GetScoreTreasure");
    }



    public static void PurchaseBlock(BlockType.CardType cardType)
    {
        // The level is read when this is called, so calling it before or after the purchase is
        // applied changes the logged number.
        var blockInfo = BlockCollectionManager.Instance().GetBlock(cardType);
        FirebaseAnalytics.LogEvent("PurchaseBlock_" + cardType + "_" + blockInfo.Level());
    }

    public static void PurchaseSkill(SkillType.Type skillType)
    {
        var skill = SkillCollectionManager.Instance().GetSkill(skillType);
        FirebaseAnalytics.LogEvent("PurchaseSkill_" + skillType + "_" + skill.Level());
    }

    public static void PurchaseTreasure(TreasureType.Type treasureType)
    {
        FirebaseAnalytics.LogEvent("PurchaseTreasure_" + treasureType);
    }

    public static void GetTreasure(TreasureType.Type treasureType)
    {
        FirebaseAnalytics.LogEvent("GetNormalTreasure_" + treasureType);
    }

    public static void TimeShortening(TreasureType.Type treasureType, int coin)
    {
        // The coin amount goes in the value parameter, while the treasure type goes into the name.
        FirebaseAnalytics.LogEvent("TimeShortening_" + treasureType, new Parameter(FirebaseAnalytics.ParameterValue, coin));
    }

    public static void GetMission(Mission mission)
    {
        FirebaseAnalytics.LogEvent("GetMission_" + mission.missionType + "_" + mission.missionTarget);
    }



    public static void StartBattle(bool isCPU, bool isFriendBattle, bool item1IsActive, bool item2IsActive, bool item3IsActive)
    {
        // The checks run in order and the later one wins, so cpu takes precedence over friend, and
        // friend over online. If both isCPU and isFriendBattle are true, the suffix is cpu.
        var type = "online";

        if (isFriendBattle)
            type = "friend";

        if (isCPU)
            type = "cpu";

        FirebaseAnalytics.LogEvent("StartBattle_" + type);


        // Each active item sends its own event, with the battle type as the item-name parameter.
        if (item1IsActive)
        {
            FirebaseAnalytics.LogEvent("BattleItem1Use", new Parameter(FirebaseAnalytics.ParameterItemName, type));
        }

        if (item2IsActive)
        {
            FirebaseAnalytics.LogEvent("BattleItem2Use", new Parameter(FirebaseAnalytics.ParameterItemName, type));
        }

        if (item3IsActive)
        {
            FirebaseAnalytics.LogEvent("BattleItem3Use", new Parameter(FirebaseAnalytics.ParameterItemName, type));
        }
    }

    public static void Result(bool isWin, ResultType resultType, float black, float white, bool isCPU, bool isFriend)
    {

        if (isWin)
        {
            // The colour comes from comparing the scores, not from the player's side. Winning with
            // black > white logs Win_Black, and losing with black > white logs Lose_White. A tie
            // goes to the else branches, Win_White or Lose_Black.
            if (black > white)
            {
                FirebaseAnalytics.LogEvent("Win_Black_" + resultType);
            }
            else
            {
                FirebaseAnalytics.LogEvent("Win_White_" + resultType);
            }
        }
        else
        {
            if (black > white)
            {
                FirebaseAnalytics.LogEvent("Lose_White_" + resultType);
            }
            else
            {

                FirebaseAnalytics.LogEvent("Lose_Black_" + resultType);
            }
        }


        // The final scores are sent only for finished games that were won or played against the
        // CPU.
        if (resultType == ResultType.Finish)
        {
            if (isWin || isCPU)
            {
                FirebaseAnalytics.LogEvent("Black_Num", new Parameter(FirebaseAnalytics.ParameterValue, black));
                FirebaseAnalytics.LogEvent("White_Num", new Parameter(FirebaseAnalytics.ParameterValue, white));
            }
        }
    }
}
