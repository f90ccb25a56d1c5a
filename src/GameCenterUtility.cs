/*
 * On Awake, authenticates the local user through Unity's Social API. On success it loads a
 * leaderboard's scores and logs each one; on failure it only logs. ProcessLoadedAchievements logs
 * how many achievements it received, then reports one achievement as fully complete.
 */
using UnityEngine;

public class GameCenterUtility : MonoBehaviour
{
    static System.Action<bool> authenticationCallback;

    void Awake()
    {
        UnityEngine.Social.localUser.Authenticate(ProcessAuthentication);
    }

    void ProcessAuthentication(bool success)
    {
        if (success)
        {
            Debug.Log("認証完了、Achievementsをチェックしています");

            UnityEngine.SocialPlatforms.ILeaderboard leaderboard = Social.CreateLeaderboard();
            leaderboard.id = "string leaderboardID";
            // LoadScores is asynchronous. The lambda ignores result and reads leaderboard.scores
            // directly once loading ends.
            leaderboard.LoadScores((bool result) =>
            {
                Debug.Log("スコアを " + leaderboard.scores.Length + " 受信しました。");

                foreach (UnityEngine.SocialPlatforms.IScore score in leaderboard.scores)
                {
                    Debug.Log(score);
                }

            });
        }
        else
        {
            Debug.Log("認証失敗");
        }
    }

    void ProcessLoadedAchievements(UnityEngine.SocialPlatforms.IAchievement[] achievements)
    {
        if (achievements.Length == 0)
        {
            Debug.Log("エラー：Achievementsは見つかりませんでした。");
        }
        else
        {
            Debug.Log("取得：" + achievements.Length + " achievements");
        }

        // In the Social API, a progress of 100 marks the achievement as completed.
        Social.ReportProgress("Achievement01", 100.0f, (bool result) =>
        {
            if (result)
            {
                Debug.Log("正常にをAchievementの進捗をレポート");
            }
            else
            {
                // This logs the same text as the authentication failure, although here it is the
                // report that failed.
                Debug.Log("認証失敗");
            }
        });
    }
}
