using UnityEngine;

/// <summary>
/// What a chest gives: a skill or a block card, and the cards of the chests that hold many.
/// </summary>
public static class TreasureUtility
{
    /// <summary>
    /// Share of draws that give a skill instead of a block card.
    /// </summary>
    private const float SkillRate = 0.3f;

    public static bool IsSkillGet()
    {
        return Random.value < SkillRate;
    }

    /// <summary>
    /// The card counts per rarity match the chest's star panel: Big 2 Rare and 6 Normal, Crystal
    /// 1 SuperRare, 12 Rare and 30 Normal. Other chests hold no multi draw.
    /// </summary>
    public static MultiTreasure GetMultiTreasure(TreasureType.Type treasureType)
    {
        MultiTreasure multi = new MultiTreasure();
        if (treasureType == TreasureType.Type.Big)
        {
            multi.AddTreasure(MultiTreasure.RarityType.Rare, 2);
            multi.AddTreasure(MultiTreasure.RarityType.Normal, 6);
        }
        else if (treasureType == TreasureType.Type.Crystal)
        {
            multi.AddTreasure(MultiTreasure.RarityType.SuperRare, 1);
            multi.AddTreasure(MultiTreasure.RarityType.Rare, 12);
            multi.AddTreasure(MultiTreasure.RarityType.Normal, 30);
        }
        return multi;
    }
}
