/*
 * Starts a match against the computer in one of three flavours: tutorial, untimed, or a normal
 * retry. Each flavour first runs a coroutine that fetches a dummy opponent's name, rating and
 * texture. When that info arrives, the callback assigns profile images by colour, configures the
 * game setting for the chosen flavour and runs the mode manager's connect step as master. It then
 * starts CPUGameStart, which switches to game mode after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CPUBattleManager : MonoBehaviour
{
    private static CPUBattleManager manager;
    /// <summary>
    /// Finds the component under the object tagged "Manager" on first use and caches it for later
    /// calls.
    /// </summary>
    public static CPUBattleManager Instance()
    {
        if (manager == null)
        {
            manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<CPUBattleManager>();
        }
        return manager;
    }

    public void TutorialBattleStart()
    {
        // The tutorial always seats the player as black, and the opponent gets the other colour.
        bool isBlack = true;
        StartCoroutine(DymmyFriend.Instance().GetDummyFriendInfo((friendInfo) =>
        {
            // The player's own large profile image goes on the player's colour, and the dummy's
            // texture goes on the opposite one.
            BattleProfileManager.Instance().SetProfileImage(isBlack, UserInfoManager.Instance().profileBigImageTexture);
            BattleProfileManager.Instance().SetProfileImage(!isBlack, friendInfo.texture);
            GameManager.Instance().gameSetting.TutorialGameStart(friendInfo.name, friendInfo.rating);
            ModeManager.Instance().ConnectedMasterOnConnect(isBlack, true);
            // The delayed start runs only from inside the callback, so nothing past the profile
            // fetch happens until the opponent info arrives.
            StartCoroutine(CPUGameStart());
            return;
        }));
    }
    public void NoTimeBattleStart()
    {
        // Gives the player about a 50% chance of playing black.
        bool isBlack = Random.value < 0.5f;
        StartCoroutine(DymmyFriend.Instance().GetDummyFriendInfo((friendInfo) =>
        {
            BattleProfileManager.Instance().SetProfileImage(isBlack, UserInfoManager.Instance().profileBigImageTexture);
            BattleProfileManager.Instance().SetProfileImage(!isBlack, friendInfo.texture);
            GameManager.Instance().gameSetting.NoLimitTimeGameStart(CPULevel.Type.Random, isBlack, friendInfo.name, friendInfo.rating);
            ModeManager.Instance().ConnectedMasterOnConnect(isBlack, true);
            StartCoroutine(CPUGameStart());
            return;
        }));
    }
    public void CPUBattleStart()
    {
        bool isBlack = Random.value < 0.5f;

        StartCoroutine(DymmyFriend.Instance().GetDummyFriendInfo((friendInfo) =>
        {
            BattleProfileManager.Instance().SetProfileImage(isBlack, UserInfoManager.Instance().profileBigImageTexture);
            BattleProfileManager.Instance().SetProfileImage(!isBlack, friendInfo.texture);
            // This follows the same flow as NoTimeBattleStart, except the game setting is started
            // through Retry, which takes no CPU level argument.
            GameManager.Instance().gameSetting.Retry(isBlack, friendInfo.name, friendInfo.rating);
            ModeManager.Instance().ConnectedMasterOnConnect(isBlack, true);
            StartCoroutine(CPUGameStart());
            return;
        }));
    }

    /// <summary>
    /// Waits 2 seconds after the connect step before switching to game mode and showing the
    /// first-player bonus, unless a give-up has ended the match meanwhile.
    /// </summary>
    IEnumerator CPUGameStart()
    {
        yield return new WaitForSeconds(2f);
        if (GameManager.Instance().gameSetting.isFinished)
        {
            yield break;
        }
        ModeManager.Instance().SetMode(ModeManager.Mode.Game);
        GameManager.Instance().ShowFirstPlayerBonus();
    }
}
