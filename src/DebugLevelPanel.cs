/*
 * Debug buttons that override game state. They force the CPU deck level or turn that override off,
 * set the player's card and skill experience to the amount for a chosen level, add 1000 coins, or
 * set the rating to index × 1000.
 */
using UnityEngine;

public class DebugLevelPanel : MonoBehaviour
{
    public void EnemyLevelButtonClicked(int level)
    {
        CPUDeckManager.Instance().SetCPUDeckLevelOnDebugBattle(level);
    }

    public void EnemyLevelOffButtonClicked()
    {
        CPUDeckManager.Instance().DebugModeOff();
    }

    public void SelfLevelButtonClicked(int level)
    {
        int exp = BlockCardTypeInfo.LevelExp(level);
        for (int i = 0; i < BlockType.CardTypeNumber(); i++) {
            BlockType.CardType type = (BlockType.CardType)i;
            BlockCardTypeInfo block = BlockCollectionManager.Instance().GetBlock(type);
            block.cardExp = exp;
            BlockCollectionManager.Instance().SetCollection(block);
        }

        int skillExp = Skill.LevelExp(level);
        // Starts at 1, so skill type 0 keeps its experience while every other skill type gets the
        // same amount.
        for (int i = 1; i < SkillType.SkillTypeNumber(); i++) {
            SkillType.Type type = (SkillType.Type)i;
            Skill skill = SkillCollectionManager.Instance().GetSkill(type);
            skill.exp = skillExp;
            SkillCollectionManager.Instance().SetCollection(skill);
        }
    }

    public void AddCoinButtonClicked()
    {
        CoinManager.Instance().AddCoin(1000);
    }

    public void RatingButtonClicked(int index)
    {
        // For example, index 3 sets the rating to 3000.
        RatingManager.Instance().SetRating(index * 1000);
    }
}
