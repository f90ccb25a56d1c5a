/*
 * Holds each match's result in two saved counters, one for flags and one for score, until the
 * matching box is active in the hierarchy. Reserve only adds to the counters, so the results of
 * several matches sum up before delivery. Every frame, Update hands a nonzero count to its box and
 * zeroes that counter. Boxes are picked from the serialized list by their isFlagTreasure field.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The two crown boxes: one filled by flags, one by score. A match's result is reserved and goes
/// into the boxes the next time they are on screen.
/// </summary>
public class CrownTreasureManager : MonoBehaviour
{
    /// <summary>
    /// Cached on the first Instance call; it is looked up under the object tagged "Manager".
    /// </summary>
    private static CrownTreasureManager manager;

    /// <summary>
    /// A full box pays the rating divided by this, in coins.
    /// </summary>
    public const float DevideNum = 100f;

    /// <summary>
    /// The box sizes that GetTargetNumber returns: 10 flags or 300 score.
    /// </summary>
    private const int FlagTarget = 10;
    private const int ScoreTarget = 300;

    private const string reservedFlagKey = "CrownReservedFlagKey";
    private const string reservedScoreKey = "CrownReservedScoreKey";

    [SerializeField]
    private List<CrownTreasureBox> crownTreasureBoxes;

    public static CrownTreasureManager Instance()
    {
        if (manager == null)
        {
            manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<CrownTreasureManager>();
        }
        return manager;
    }

    private void Update()
    {
        AddReservation(true);
        AddReservation(false);
    }

    private void AddReservation(bool isFlagTreasure)
    {
        // A missing or inactive box returns early and leaves the count saved, so the count waits
        // for a later frame when the box is on screen.
        int number = Reserved(ReservationKey(isFlagTreasure));
        if (number <= 0)
        {
            return;
        }

        CrownTreasureBox box = GetTreasureBox(isFlagTreasure);
        if (box == null || !box.gameObject.activeInHierarchy)
        {
            return;
        }

        // The counter is zeroed in the same frame the count is handed over, so the next Update
        // does not add it to the box a second time.
        CleanReservation(isFlagTreasure);
        box.AddItem(number);
    }

    public void Reserve(int score, int flag)
    {
        // For example, with 120 score reserved, Reserve(50, 2) leaves 170 score and adds 2 to the
        // reserved flags.
        ObscuredPrefs.SetInt(reservedScoreKey, Reserved(reservedScoreKey) + score);
        ObscuredPrefs.SetInt(reservedFlagKey, Reserved(reservedFlagKey) + flag);
    }

    public void CleanReservation(bool isFlagTreasure)
    {
        ObscuredPrefs.SetInt(ReservationKey(isFlagTreasure), 0);
    }

    public ObscuredInt GetTargetNumber(bool isFlagTreasure)
    {
        return isFlagTreasure ? FlagTarget : ScoreTarget;
    }

    public CrownTreasureBox GetTreasureBox(bool isFlagTreasure)
    {
        // Find returns the first box with the wanted flag, or null if there is none;
        // AddReservation skips a null box.
        return crownTreasureBoxes.Find(w => w.isFlagTreasure == isFlagTreasure);
    }

    private int Reserved(string key)
    {
        return ObscuredPrefs.HasKey(key) ? ObscuredPrefs.GetInt(key) : 0;
    }

    private string ReservationKey(bool isFlagTreasure)
    {
        return isFlagTreasure ? reservedFlagKey : reservedScoreKey;
    }
}
