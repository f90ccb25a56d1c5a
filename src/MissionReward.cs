/*
 * Describes a mission reward: its kind, plus a block card or a gold amount.
 */
using UnityEngine;

public class MissionReward
{
    public enum RewardType
    {
        Gold = 0,
        Block,
        Skin,

    }

    public RewardType rewardType;
    public BlockCardTypeInfo blockType;
    public int rewardGold;
}
