/*
 * Collects a treasure reward as a list of card entries, each either a block or a skill with a card
 * count. AddTreasure(rarity, number) decides how to split the reward. Small amounts draw one card
 * at a time, while larger ones are cut into three piles by Devide, with each pile drawn once and
 * its whole size credited to that card. Every draw first asks TreasureUtility whether it yields a
 * skill or a block, maps the rarity onto the matching enum and asks the skill or block treasure
 * manager for a card. Drawing a card already in the list adds to its count instead of creating a
 * second entry.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class MultiTreasure
{
    /// <summary>
    /// Mapped one-to-one onto the skill and block rarity enums before a card is drawn.
    /// </summary>
    public enum RarityType
    {
        SuperRare,
        Rare,
        Normal
    }
    public class Treasure
    {
        /// <summary>
        /// Tells which of blockType or skillType is meaningful; the other keeps its default value.
        /// </summary>
        public bool isBlock;

        public BlockType.CardType blockType;
        public SkillType.Type skillType;
        public int cardNumber;

        public Treasure(BlockType.CardType type, int number)
        {
            isBlock = true;
            blockType = type;
            cardNumber = number;
        }

        public Treasure(SkillType.Type type, int number)
        {
            isBlock = false;
            skillType = type;
            cardNumber = number;
        }
    }
    public List<Treasure> treasures = new List<Treasure>();
    /// <summary>
    /// Returns the index of the first skill entry of that type, or -1. Block entries are skipped
    /// whatever their skillType holds.
    /// </summary>
    private int Find(SkillType.Type skillType)
    {
        for (int i = 0; i < treasures.Count; i++)
        {
            Treasure treasure = treasures[i];
            if (treasure.isBlock == false)
            {
                if(treasure.skillType == skillType)
                {
                    return i;
                }
            }
        }

        return -1;
    }
    /// <summary>
    /// Mirror of the skill search, matching only block entries.
    /// </summary>
    private int Find(BlockType.CardType blockType)
    {
        for (int i = 0; i < treasures.Count; i++)
        {
            Treasure treasure = treasures[i];
            if (treasure.isBlock == true)
            {
                if (treasure.blockType == blockType)
                {
                    return i;
                }
            }
        }

        return -1;
    }


	private void AddTreasureSkill(SkillType.Type type, int number)
	{
        int index = Find(type);
        if(index == -1)
        {
            treasures.Add(new Treasure(type, number));
        }
        else
        {
            // Merging keeps at most one entry per card, e.g. drawing the same skill with 2 and
            // then 3 leaves one entry of 5.
            treasures[index].cardNumber += number;
        }
	}

	private void AddTreasureBlock(BlockType.CardType type, int number)
	{
        int index = Find(type);
        if (index == -1)
        {
            treasures.Add(new Treasure(type, number));
        }
        else
        {
            treasures[index].cardNumber += number;
        }
	}

	private void AddTreasureImpl(RarityType rarity, int number)
	{
        if(TreasureUtility.IsSkillGet())
        {
            // Any rarity other than SuperRare or Rare stays Normal.
            SkillType.RarityType skillRarity = SkillType.RarityType.Normal;
            if(rarity == RarityType.SuperRare)
            {
                skillRarity = SkillType.RarityType.SuperRare;
            }
            if (rarity == RarityType.Rare)
            {
                skillRarity = SkillType.RarityType.Rare;
            }
            SkillType.Type selectSkill = SkillTreasureManager.Instance().SelectSkill(skillRarity);
            AddTreasureSkill(selectSkill, number);
        }
		else
		{
			BlockType.RarityType blockRarity = BlockType.RarityType.Normal;
            if (rarity == RarityType.SuperRare)
            {
                blockRarity = BlockType.RarityType.SuperRare;
            }
            if (rarity == RarityType.Rare)
            {
                blockRarity = BlockType.RarityType.Rare;
            }
			BlockType.CardType selectBlock = BlockTreasureManager.Instance().SelectBlock(blockRarity, false);
            AddTreasureBlock(selectBlock, number);
		}
	}
    /// <summary>
    /// Same rarity mapping and draw as AddTreasureImpl, with a fixed count of one.
    /// </summary>
    private void AddTreasure(RarityType rarity)
    {
        if(TreasureUtility.IsSkillGet())
        {
            SkillType.RarityType skillRarity = SkillType.RarityType.Normal;
            if(rarity == RarityType.SuperRare)
            {
                skillRarity = SkillType.RarityType.SuperRare;
            }
            if (rarity == RarityType.Rare)
            {
                skillRarity = SkillType.RarityType.Rare;
            }
            SkillType.Type selectSkill = SkillTreasureManager.Instance().SelectSkill(skillRarity);
            AddTreasureSkill(selectSkill, 1);
        }
        else
        {
			BlockType.RarityType blockRarity = BlockType.RarityType.Normal;
            if (rarity == RarityType.SuperRare)
            {
                blockRarity = BlockType.RarityType.SuperRare;
            }
            if (rarity == RarityType.Rare)
            {
                blockRarity = BlockType.RarityType.Rare;
            }

			BlockType.CardType selectBlock = BlockTreasureManager.Instance().SelectBlock(blockRarity, false);
            AddTreasureBlock(selectBlock, 1);
        }
    }

    /// <summary>
    /// Splits number into partCount positive parts summing to number, e.g. 7 into 3 gives three 1s
    /// plus four random increments, such as 3,2,2.
    /// </summary>
    private List<int> Devide(int number, int partCount)
    {
        List<int> result = new List<int>();
        {
            for(int i = 0; i < partCount; i++)
            {
                result.Add(1);
            }
        }


        // When number is below partCount this is negative, the loop does not run and the parts still
        // sum to partCount.
        int extraCount = number - partCount;
        for(int i = 0; i < extraCount; i++)
        {
            // Random.Range with int arguments excludes the upper bound, so the index is always 0
            // to partCount-1.
            result[Random.Range(0, partCount)]++;
        }
        return result;
    }

	public void AddTreasure(RarityType rarity, int number)
	{
		// Example: 3 draws three separate cards, and 7 is split into three piles such as 3,2,2,
		// each drawn as one card with that count. Amounts of 10 or more take the same three-pile
		// path. Zero or negative amounts add nothing.
		if(number < 4)
		{
			for(int i = 0; i < number; i++)
			{
		        AddTreasure(rarity);
			}
		}
		else if(number < 10)
		{
            List<int> pileSizes = Devide(number, 3);
            foreach(int pileSize in pileSizes)
            {
				AddTreasureImpl(rarity, pileSize);
            }
		}
		else
		{
            List<int> pileSizes = Devide(number, 3);
            foreach(int pileSize in pileSizes)
            {
				AddTreasureImpl(rarity, pileSize);
            }
		}
	}

}
