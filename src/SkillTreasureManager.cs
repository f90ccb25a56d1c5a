/*
 * Grants skill cards from the treasure and reports what changed. Each Get overload copies the
 * skill as it was before, adds copies through SkillCollectionManager, then reads it again
 * afterward. The before and after pair lets callers tell a new skill from a level-up. Skills drawn
 * by rarity come from SelectSkill, with a fixed choice during one tutorial step, and
 * CoinForTreasure sets the price.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELibrary;

public class SkillTreasureManager : MonoBehaviour
{
    #region static
    private static SkillTreasureManager manager;
    #endregion

    #region class
    public class SkillLevelupSet
    {
        public Skill before;
        public Skill after;

        public bool IsNew()
        {
            // An unowned type comes back from GetSkill at exp 0, so exp 0 before a grant marks the
            // first copy.
            return before.exp == 0;
        }
        public bool IsLevelUp()
        {
            // A skill at level 0 beforehand never counts as a level-up, so a first copy reports
            // IsNew only.
            if (before.Level() == 0)
            {
                return false;
            }
            return before.Level() != after.Level();
        }
    }
    #endregion

    #region method
    public static SkillTreasureManager Instance()
    {
        if (manager == null)
        {
            manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<SkillTreasureManager>();
        }
        return manager;
    }

		public int CoinForTreasure()
		{
			// The treasure is free during the two skill treasure tutorial steps and costs 1000
			// otherwise.
			if(!TutorialManager.Instance().IsTutorialFinish() && (TutorialManager.Instance().tutorialState == TutorialManager.TutorialState.SkillTreasureState1
				|| TutorialManager.Instance().tutorialState == TutorialManager.TutorialState.SkillTreasureState2))
			{
				return 0;
			}
			else
			{
				return 1000;
			}
		}

    public bool CanGet()
    {
        // Only checks the balance; no coins are taken here.
        return CoinManager.Instance().GetCoin() >= CoinForTreasure();
    }

    /// <summary>
    /// 1개만 얻을시
    /// </summary>
    public SkillLevelupSet Get(SkillType.Type type)
    {
        // The clone keeps the before state apart from the stored entry, which AddCollection
        // changes in place.
        Skill beforeSkill = SkillCollectionManager.Instance().GetSkill(type).Clone();

        SkillCollectionManager.Instance().AddCollection(type);
        // This is the stored entry itself, not a copy, so later collection changes also show up in
        // it.
        Skill afterSkill = SkillCollectionManager.Instance().GetSkill(type);

        SkillLevelupSet levelupSet = new SkillLevelupSet();
        levelupSet.before = beforeSkill;
        levelupSet.after = afterSkill;

        return levelupSet;
    }

    /// <summary>
    /// 숫자만큼 얻을시
    /// </summary>
    public SkillLevelupSet Get(SkillType.Type cardType, int cardNumber)
    {
        Skill beforeSkill = SkillCollectionManager.Instance().GetSkill(cardType).Clone();

        // Each copy is added and saved one at a time. With cardNumber 0 or less, before and after
        // are equal.
        for (int i = 0; i < cardNumber; i++)
        {
            SkillCollectionManager.Instance().AddCollection(cardType);
        }
        Skill afterSkill = SkillCollectionManager.Instance().GetSkill(cardType).Clone();

        SkillLevelupSet levelupSet = new SkillLevelupSet();
        levelupSet.before = beforeSkill;
        levelupSet.after = afterSkill;

        return levelupSet;
    }

    /// <summary>
    /// 레어도 기반
    /// </summary>
    public SkillLevelupSet Get(SkillType.RarityType rarityType)
    {
        int length = Enum.GetValues(typeof(SkillType.Type)).Length;

        SkillType.Type selectedSkill = SelectSkill(rarityType);

					// In this tutorial step the rolled skill is replaced by Flag1 or Clean1, each
					// with a probability of one half.
					if(TutorialManager.Instance().tutorialState == TutorialManager.TutorialState.SkillTreasureState2)
					{
						if(UnityEngine.Random.value < 0.5f)
						{
							selectedSkill = SkillType.Type.Flag1;
						}
						else
						{
							selectedSkill = SkillType.Type.Clean1;
						}
					}
					
        Skill beforeSkill = SkillCollectionManager.Instance().GetSkill(selectedSkill).Clone();

        SkillCollectionManager.Instance().AddCollection(selectedSkill);
        Skill afterSkill = SkillCollectionManager.Instance().GetSkill(selectedSkill);

        SkillLevelupSet levelupSet = new SkillLevelupSet();
        levelupSet.before = beforeSkill;
        levelupSet.after = afterSkill;

        return levelupSet;
    }

    public SkillType.Type SelectSkill(SkillType.RarityType rarityType)
    {
        List<SkillType.Type> rarityCards = new List<SkillType.Type>();

        int length = Enum.GetValues(typeof(SkillType.Type)).Length;

        // Starting at 1 skips the enum value 0. Casting each index assumes the enum values run
        // contiguously from 0.
        for (int i = 1; i < length; i++)
        {
            SkillType.Type cardType = (SkillType.Type)i;

            SkillType.RarityType cardRarity = SkillType.SkillRarity(cardType);
            if (cardRarity == rarityType)
            {
                rarityCards.Add(cardType);
            }
        }

        // At least one skill must match the rarity; with none, Random.Range(0, 0) returns 0 and
        // indexing the empty list throws.
        return rarityCards[UnityEngine.Random.Range(0, rarityCards.Count)];
    }
    #endregion
}
