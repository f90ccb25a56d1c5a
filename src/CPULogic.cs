/*
 * Runs a CPU turn as a coroutine: it hands the board plus both sides' blocks and skills to a
 * ThreadManager worker and polls every frame until the worker's callback fires. It then holds the
 * answer back until a hold time, counted from the request, has passed. Outside tutorials the hold
 * time is random between two static bounds, inside tutorials it is a fixed value, and for
 * Player1Delegate there is no wait.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class CPULogic : MonoBehaviour
{
    [SerializeField]
    private ThreadManager threadManager;

    public enum TutorialState
    {
        NoTutorial,
        Enemy1st,
        Enemy2nd,
        Enemy3rd,
        Enemy4th,
    }

    public static float TutorialCPULimitThinkingTime = 6f;
    public static float CPULimitThinkingMinTime = 10f;
    public static float CPULimitThinkingMaxTime = 10f;

    /// <summary>
    /// Floor on how long a non-delegate answer is withheld, counted from initTime.
    /// </summary>
    public static float CPUMinimumLimitThinkingTime = 2f;//最低2秒は演出のためにかかる

    public IEnumerator ThinkNextPlace2(
        bool isBlack, // 陣営
        List<BlockSet> sets, // 残りブロック(このターンも考慮して減っている)
        List<BlockSet> enemySets, // 相手の残りブロック

        SkillBattleInfo skill,
        SkillBattleInfo enemySkill,
        List<CellInfo> cellInfoes, // ボードの状態
        CPULevel.Type level, // CPUのレベル
        int leftBlockNumber,
        TutorialState tutorialState,
        Action<CPUAnswer> result)
    {
        var initTime = DateTime.Now;

        //すぐ答えが返ってきても、何かしているように見せるためのズルをしている。
        // 判定速すぎたら変なので。答えは最低でも決定から2秒以降に帰ってくるようにする。
        var limitThinkTime = CPUMinimumLimitThinkingTime;
        if (level != CPULevel.Type.Player1Delegate)
        {
            if (tutorialState == TutorialState.NoTutorial)
            {
                // With both bounds at 10 the random term is zero and the limit is exactly 10
                // seconds. Widening the bounds spreads the limit uniformly between them.
                limitThinkTime = CPULimitThinkingMinTime + ((CPULimitThinkingMaxTime - CPULimitThinkingMinTime) * Random.value);
            }
            else
            {
                limitThinkTime = TutorialCPULimitThinkingTime;
            }
        }

        CPUAnswer answer = null;
        var finish = false;

        // The start time and limit also go to the worker. The callback sets answer and then
        // finish, which the loop below reads on later frames.
        threadManager.RequestWork(isBlack, sets, enemySets, skill, enemySkill, cellInfoes, level, leftBlockNumber, tutorialState, initTime, limitThinkTime, job =>
        {
            answer = job.Result;
            finish = true;
        });

        // Yields once per frame instead of blocking, so the game keeps updating while the worker
        // runs.
        while (!finish)
        {
            yield return null;
        }

        // Delegate answers are passed on as soon as the worker finishes.
        if (level != CPULevel.Type.Player1Delegate)
        {
            // 最低審議時間を過ぎるまで待つ
            while ((DateTime.Now - initTime).TotalSeconds < CPUMinimumLimitThinkingTime)
            {
                yield return null;
            }

            // 思考時間を過ぎるまで待つ
            while ((DateTime.Now - initTime).TotalSeconds < limitThinkTime)
            {
                yield return null;
            }
        }

        result(answer); // 結果チェック
    }
}
