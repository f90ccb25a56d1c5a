/*
 * Prices a treasure draw, picks a card type and adds it to the player's collection through
 * BlockCollectionManager. Each Get overload clones the collection entry before and after
 * AddCollection and returns both in a BlockLevelupSet, which the caller reads to tell a new card
 * from a level-up. The rarity overload may replace its random pick with a tutorial card or with a
 * uniform pick from the normal collection.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class BlockTreasureManager : MonoBehaviour {
    private static BlockTreasureManager manager;

    /// <summary>
    /// Per-card weights read by the parameterless SelectBlock: each normal card counts 3, each rare
    /// 2, each super rare 1.
    /// </summary>
    private const int NormalRate = 3;
    private const int RareRate = 2;
    private const int SuperRare = 1;

    public static BlockTreasureManager Instance()
    {
        if (manager == null)
        {
            manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<BlockTreasureManager>();
        }
        return manager;
    }

    /// <summary>
    /// Costs 1000 coins, except during the tutorial's two treasure steps, where it is free.
    /// </summary>
    public int CoinForTreasure()
    {
        if (TutorialManager.Instance().IsTutorialFinish() == false)
        {
            if (TutorialManager.Instance().tutorialState == TutorialManager.TutorialState.BlockTreasureState1 ||
                TutorialManager.Instance().tutorialState == TutorialManager.TutorialState.BlockTreasureState2)
            {
                return 0;
            }
        }

        return 1000; 
    }

    public bool CanGet()
    {
        // In the free tutorial steps the cost is 0, so any non-negative coin total passes.
        return CoinManager.Instance().GetCoin() >= CoinForTreasure();
    }

    public class BlockLevelupSet
    {
        public BlockCardTypeInfo before;
        public BlockCardTypeInfo after;

        public bool IsNew()
        {
            // A card the player has never gained has cardExp 0 in the before snapshot.
            return before.cardExp == 0;
        }

        public bool IsLevelUp()
        {
            // A card at level 0 before the draw counts as new rather than levelled up; otherwise
            // any level change counts, for example level 2 before and 3 after returns true.
            if (before.Level() == 0)
            {
                return false;
            }
            return before.Level() != after.Level();
        }
    }

    public BlockLevelupSet Get(BlockType.CardType cardType)
    {
        // The snapshot is cloned before AddCollection so it keeps the pre-draw exp and level;
        // after is re-read and cloned for the updated state.
        BlockCardTypeInfo before = 
            BlockCollectionManager.Instance().GetBlock(cardType).Clone();
        BlockCollectionManager.Instance().AddCollection(before);
        BlockCardTypeInfo after  =
            BlockCollectionManager.Instance().GetBlock(cardType).Clone();

        BlockLevelupSet set = new BlockLevelupSet();
        set.before = before;
        set.after = after;

        return set;
    }

    public BlockLevelupSet Get(BlockType.CardType cardType, int cardNumber)
    {
        BlockCardTypeInfo before =
            BlockCollectionManager.Instance().GetBlock(cardType).Clone();

        // Adds the card cardNumber times; zero or a negative count adds nothing, leaving before
        // and after alike.
        for (int i = 0; i < cardNumber;i++)
        {
            BlockCollectionManager.Instance().AddCollection(before);
        }
        BlockCardTypeInfo after =
            BlockCollectionManager.Instance().GetBlock(cardType).Clone();

        BlockLevelupSet set = new BlockLevelupSet();
        set.before = before;
        set.after = after;

        return set;
    }

    public BlockLevelupSet Get(BlockType.RarityType rarityType)
    {
        // A random card is drawn first and may be overridden below.
        BlockType.CardType selectedCard = SelectBlock(rarityType);
        if (TutorialManager.Instance().tutorialState == TutorialManager.TutorialState.BlockTreasureState2)
        {
            Debug.Log("BlockTreasurePanel.Get : Tutorial");
            // Tutorial treasure step 2 forces a rare card whose cardExp is still 0.
            selectedCard = SelectBlock(BlockType.RarityType.Rare, true);
        }
        else if (rarityType == BlockType.RarityType.Normal)
        {
            Debug.Log("BlockTreasurePanel.Get : Normal");
            List<BlockCardTypeInfo> normalCards = 
                BlockCollectionManager.Instance().GetCollection(BlockType.RarityType.Normal);

            bool allLevel1OrLower = true;
            foreach (BlockCardTypeInfo info in normalCards)
            {
                if (info.Level() > 1)
                {
                    allLevel1OrLower = false;
                    break;
                }
            }

            // While no normal card in the collection is above level 1, the pick becomes uniform
            // over the normal collection; an empty collection makes Random.Range(0, 0) return 0
            // and the index throw.
            if (allLevel1OrLower)
            {
                selectedCard = normalCards[Random.Range(0, normalCards.Count)].cardType;
            }
        }
        BlockCardTypeInfo before = BlockCollectionManager.Instance().GetBlock(selectedCard).Clone();
        BlockCollectionManager.Instance().AddCollection(before);
        BlockCardTypeInfo after = BlockCollectionManager.Instance().GetBlock(selectedCard).Clone();
        BlockLevelupSet set = new BlockLevelupSet();
        set.before = before;
        set.after = after;

        return set;
    }

    private BlockType.CardType SelectBlock()
    {
        // Relies on CardType values running from 0 to Length - 1, since each loop index is cast
        // back to the enum.
        int blockLength = System.Enum.GetValues(typeof(BlockType.CardType)).Length;
        int normalWeight = 0;
        int rareWeight = 0;
        int superRareWeight = 0;

        // それぞれ何個レアリティがあるかを計算
        for (int i = 0; i < blockLength; i++)
        {
            BlockType.CardType cardType = (BlockType.CardType)i;
            BlockType.RarityType rarity = BlockType.BlockRarity(cardType);

            if (rarity == BlockType.RarityType.Normal)
            {
                normalWeight += NormalRate;
            }
            else if (rarity == BlockType.RarityType.Rare)
            {
                rareWeight += RareRate;
            }
            else if (rarity == BlockType.RarityType.SuperRare)
            {
                superRareWeight += SuperRare;
            }
        }

        // Rarity is chosen in proportion to card count times rate, then a card is picked uniformly
        // within it, so each card's chance is its rate over the total. Example: 6 normal, 3 rare
        // and 2 super rare cards give weights 18, 6 and 2 out of 26; a roll below 18/26 gives
        // normal, below 24/26 rare, otherwise super rare.
        int totalWeight = normalWeight + rareWeight + superRareWeight;

        // 選択
        float roll = Random.value;

        if (roll < (float)normalWeight / totalWeight)
        {
            return SelectBlock(BlockType.RarityType.Normal);
        }
        else if (roll < (float)(normalWeight + rareWeight) / totalWeight)
        {
            return SelectBlock(BlockType.RarityType.Rare);
        }
        else
        {
            return SelectBlock(BlockType.RarityType.SuperRare);
        }
    }

    public BlockType.CardType SelectBlock(BlockType.RarityType rarityType, bool isOnlyNewCard = false)
    {
        List<BlockType.CardType> candidates = new List<BlockType.CardType>();

        int blockLength = System.Enum.GetValues(typeof(BlockType.CardType)).Length;

        for (int i = 0; i < blockLength; i++)
        {
            BlockType.CardType cardType = (BlockType.CardType)i;
            BlockType.RarityType rarity = BlockType.BlockRarity(cardType);

            if (rarity == rarityType)
            {
                if (isOnlyNewCard)
                {
                    if (BlockCollectionManager.Instance().GetBlock(cardType).cardExp > 0)
                    {
                        continue;
                    }
                }

                candidates.Add(cardType);
            }
        }

        // An empty candidate list, such as when isOnlyNewCard is set and every card of the rarity
        // already has exp, makes this index throw.
        return candidates[Random.Range(0, candidates.Count)];
    }
}
