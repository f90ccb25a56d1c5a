/*
 * Carries one CPU decision: answerType says whether a block placement, a skill or giving up was
 * chosen, and placeInfo or skillInfo holds the details.
 */
using UnityEngine;

/// <summary>
/// CPUの出した答えを納めるクラス
/// </summary>
public class CPUAnswer
{
    public enum AnswerType
    {
        BLOCK,
        SKILL,
        GIVEUP,
    }
    public AnswerType answerType;

    /// <summary>
    /// 次に設置するセル
    /// </summary>
    public PlaceInfo placeInfo;

    public SkillInfo skillInfo;
}
