/*
 * States of a timed treasure box, saved by integer value, so their order matters.
 */
using UnityEngine;

public class TimeTreasureState
{
    public enum Type
    {
        NoTreasure,
        Locked,
        Unlocked,
        Unlocking
    }
}
