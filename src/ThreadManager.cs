using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Runs a CPU's thinking (CPULogicJob) on a worker thread so frames go on, and hands the finished
/// job back in Update.
/// </summary>
public class ThreadManager : MonoBehaviour
{
    private readonly ConcurrentQueue<CPULogicJob> finishedJobs = new ConcurrentQueue<CPULogicJob>();

    public void RequestWork(bool isBlack, List<BlockSet> sets, List<BlockSet> enemySets, SkillBattleInfo skill, SkillBattleInfo enemySkill,
        List<CellInfo> cellInfoes, CPULevel.Type level, int leftBlockNumber, CPULogic.TutorialState tutorialState,
        DateTime initThinkTime, float limitThinkTime, Action<CPULogicJob> callback)
    {
        CPULogicJob job = new CPULogicJob(isBlack, sets, enemySets, skill, enemySkill, cellInfoes, level, leftBlockNumber,
            tutorialState, initThinkTime, limitThinkTime, callback);

        // The job logs through ClipboardManager; its lookup must be made on the frame loop.
        ClipboardManager.Instance();

        Task.Run(() =>
        {
            job.LoopCount();
            job.IsEnd = true;
            finishedJobs.Enqueue(job);
        });
    }

    private void Update()
    {
        while (finishedJobs.TryDequeue(out CPULogicJob job))
        {
            job.CallBack(job);
        }
    }
}
