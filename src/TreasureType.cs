/*
 * Lists the treasure box kinds, maps each onto a block or skill rarity, and flags Big and Crystal
 * as multi-card boxes.
 */
using UnityEngine;

public class TreasureType
{
    /// <summary>
    /// TimeTreasureBox saves these values as integers, so reordering or inserting entries changes
    /// what saved boxes load as.
    /// </summary>
    public enum Type
    {
        None,
        Blonze,
        Silver,
        Gold,
        Tutorial1,
        Tutorial2,
        ShortTime,
        Big,
        Crystal
    }

    public static bool IsMultiCardType(Type type)
    {
        if (type == Type.Big)
        {
            return true;
        }
        if (type == Type.Crystal)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Tutorial1 gives Rare blocks, while Tutorial2, ShortTime, Big, Crystal and None fall back to
    /// Normal.
    /// </summary>
    public static BlockType.RarityType GetBlockRarity(Type type)
    {
        if (type == Type.Blonze)
        {
            return BlockType.RarityType.Normal;
        }
        if (type == Type.Silver)
        {
            return BlockType.RarityType.Rare;
        }
        if (type == Type.Gold)
        {
            return BlockType.RarityType.SuperRare;
        }
        if (type == Type.Tutorial1)
        {
            return BlockType.RarityType.Rare;
        }

        return BlockType.RarityType.Normal;
    }

    /// <summary>
    /// Unlike the block mapping, Tutorial1 gets Normal here, as every unlisted type does.
    /// </summary>
    public static SkillType.RarityType GetSkillRarity(Type type)
    {
        if (type == Type.Blonze)
        {
            return SkillType.RarityType.Normal;
        }
        if (type == Type.Silver)
        {
            return SkillType.RarityType.Rare;
        }
        if (type == Type.Gold)
        {
            return SkillType.RarityType.SuperRare;
        }

        return SkillType.RarityType.Normal;
    }
}
