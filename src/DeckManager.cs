using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The player's battle deck: eight block cards and one skill. The deck keeps card and skill types;
/// their experience always comes from the collections.
/// </summary>
public class DeckManager : MonoBehaviour
{
    private static DeckManager manager;

    private const string blockKey = "DeckBlockTypeKey";
    private const string skillKey = "DeckSkillTypeKey";

    private Deck currentDeck;

    public static DeckManager Instance()
    {
        if (manager == null)
        {
            manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<DeckManager>();
        }
        return manager;
    }

    private void Awake()
    {
        LoadIfNeeded();
    }

    public Deck GetCurrentDeck()
    {
        Refresh();
        return currentDeck;
    }

    /// <summary>
    /// The player has one deck, number 0.
    /// </summary>
    public Deck GetDeck(int index)
    {
        return GetCurrentDeck();
    }

    /// <summary>
    /// Brings the deck's cards and skill up to the experience held in the collections.
    /// </summary>
    public void Refresh()
    {
        LoadIfNeeded();
        for (int i = 0; i < currentDeck.blocks.Count; i++)
        {
            currentDeck.blocks[i] = BlockCollectionManager.Instance().GetBlock(currentDeck.blocks[i].cardType).Clone();
        }
        currentDeck.skill = SkillCollectionManager.Instance().GetSkill(currentDeck.skill.type).Clone();
    }

    public void ChangeBlock(BlockCardTypeInfo block, int index)
    {
        LoadIfNeeded();
        currentDeck.blocks[index] = block.Clone();
        Save();
    }

    public void ChangeSkill(Skill skill)
    {
        LoadIfNeeded();
        currentDeck.skill = skill.Clone();
        Save();
    }

    private void Save()
    {
        List<string> types = new List<string>();
        foreach (BlockCardTypeInfo block in currentDeck.blocks)
        {
            types.Add(((int)block.cardType).ToString());
        }

        ObscuredPrefs.SetString(blockKey, string.Join(",", types));
        ObscuredPrefs.SetInt(skillKey, (int)currentDeck.skill.type);
    }

    private void LoadIfNeeded()
    {
        if (currentDeck != null)
        {
            return;
        }

        // The skill collection has no loader of its own; the deck skill must be in it.
        SkillCollectionManager.Instance().Load();

        currentDeck = new Deck();
        if (ObscuredPrefs.HasKey(blockKey) && ObscuredPrefs.HasKey(skillKey))
        {
            foreach (string type in ObscuredPrefs.GetString(blockKey).Split(','))
            {
                currentDeck.blocks.Add(new BlockCardTypeInfo((BlockType.CardType)int.Parse(type), 0));
            }
            currentDeck.skill = new Skill((SkillType.Type)ObscuredPrefs.GetInt(skillKey), 0);
        }
        else
        {
            currentDeck.blocks = BlockCollectionManager.InitBlocks();
            currentDeck.skill = new Skill(SkillType.Type.Fire1, 1);
        }
    }
}
