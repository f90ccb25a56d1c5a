/*
 * Builds the computer opponent's deck of eight block cards plus one skill. The deck is either a
 * fixed tutorial deck or one scaled to the player's rating. Start builds a rating-based deck once,
 * Initialize can be called again (with isTutorial for the tutorial), and GetCPUDeck returns
 * whatever was built last. The rating sets a total level that is spread over eight slots, each
 * slot's level gates which rarities SelectCard may pick, and LevelExp turns the slot level into
 * card experience. Debug battles override the per-slot level and the skill rank with one fixed
 * value.
 */
using System.Collections.Generic;
using UnityEngine;

public class CPUDeckManager : MonoBehaviour {
    private static CPUDeckManager manager;
    public static CPUDeckManager Instance()
    {
        if (manager == null)
        {
            manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<CPUDeckManager>();
        }
        return manager;
    }

    /// <summary>
    /// Holds the deck that GetCPUDeck returns; each Initialize call replaces it.
    /// </summary>
    private Deck currentDeck;

    private void Start()
    {
        Initialize();
    }
    
    /// <summary>
    /// A fixed deck of eight distinct block types, each at experience 1, with a Fire1 skill at
    /// experience 1.
    /// </summary>
    private Deck TutorialDeck()
    {
        Deck deck = new Deck();
        deck.blocks.Add(new BlockCardTypeInfo(BlockType.CardType.ReverseL,1));
        deck.blocks.Add(new BlockCardTypeInfo(BlockType.CardType.Rect, 1));
        deck.blocks.Add(new BlockCardTypeInfo(BlockType.CardType.L, 1));
        deck.blocks.Add(new BlockCardTypeInfo(BlockType.CardType.Akisankaku, 1));
        deck.blocks.Add(new BlockCardTypeInfo(BlockType.CardType.Z, 1));
        deck.blocks.Add(new BlockCardTypeInfo(BlockType.CardType.ReverseZ, 1));
        deck.blocks.Add(new BlockCardTypeInfo(BlockType.CardType.T, 1));
        deck.blocks.Add(new BlockCardTypeInfo(BlockType.CardType.W, 1));
        deck.skill = new Skill(SkillType.Type.Fire1, 1);
        return deck;
    }

    private bool isDebugBattle = false;
    private int debugLevel = 1;

    /// <summary>
    /// Only sets flags read by later CPUDeck builds; the current deck is not rebuilt until
    /// Initialize runs again.
    /// </summary>
    public void SetCPUDeckLevelOnDebugBattle(int level)
    {
        isDebugBattle = true;
        debugLevel = level;
    }
    public void DebugModeOff()
    {
        isDebugBattle = false;
    }

    /// <summary>
    /// Picks a random card type not already in selectedCard, skipping Rare types below slot level 2
    /// and SuperRare types below level 3. The candidate list must not end up empty, because the
    /// index is drawn from its count.
    /// </summary>
    private BlockType.CardType SelectCard(int normalLevel,List<BlockType.CardType> selectedCard)
    {
        List<BlockType.CardType> tempCardList = new List<BlockType.CardType>();
        int count = BlockType.CardTypeNumber();
        // Card types are enumerated by casting 0 to CardTypeNumber()-1 to the enum, so the enum
        // values are taken as contiguous from zero.
        for(int i = 0;i < count; i++)
        {
            BlockType.CardType tempCard = (BlockType.CardType)i;
            if (selectedCard.Contains(tempCard)){
                continue;
            }
            BlockType.RarityType rarity = BlockType.BlockRarity(tempCard);
            if(rarity == BlockType.RarityType.SuperRare)
            {
                if((normalLevel < 3))
                {
                    continue;
                }
            }else if(rarity == BlockType.RarityType.Rare)
            {
                if((normalLevel < 2))
                {
                    continue;
                }
            }
            tempCardList.Add(tempCard);
        }
        int idx = Random.Range(0, tempCardList.Count);
        return tempCardList[idx];
    }
    private Deck CPUDeck()
    {
        Deck playerDeck = DeckManager.Instance().GetDeck(0);
        int totalLevel = 0;
        foreach (BlockCardTypeInfo blockInfo in playerDeck.blocks)
        {
            int cardLevel = blockInfo.cardExp;
            BlockType.RarityType rarity = BlockType.BlockRarity(blockInfo.cardType);
            if (rarity == BlockType.RarityType.Normal)
            {
                totalLevel += blockInfo.Level();
            }
            else if (rarity == BlockType.RarityType.Rare)
            {
                totalLevel += blockInfo.Level() + 1;
            }
            else
            {
                totalLevel += blockInfo.Level() + 2;
            }
        }
        {
            // The deck always has eight slots, and the rating adds one total level per full 100
            // points above 1000. Example: a rating of 1550 gives 5 + 8 = 13.
            int minTotalLevel = 8;
            totalLevel = minTotalLevel;
            int rating = RatingManager.Instance().GetRating();
            if(rating >= 1000)
            {
                totalLevel = ((rating - 1000) / 100) + minTotalLevel;
            }
            // The total is capped at 56, which is level 7 in every slot and is reached from rating
            // 5800 up; ratings under 1000 keep the minimum of 8.
            if(totalLevel > minTotalLevel*7)
            {
                totalLevel = minTotalLevel*7;
            }
            if(totalLevel < minTotalLevel)
            {
                totalLevel = minTotalLevel;
            }
            // The total is split evenly, then the remainder goes to random slots. A total of 13
            // gives level 1 everywhere plus five +1s, and the same slot can receive more than one.
            int level = totalLevel / minTotalLevel;
            int remain = totalLevel % minTotalLevel;
            List<int> normalLevels = new List<int>();
            for (int i = 0; i < minTotalLevel; i++)
            {
                normalLevels.Add(level);
            }
            for (int i = 0; i < remain; i++)
            {
                normalLevels[Random.Range(0, minTotalLevel)]++;
            }

            // In debug battles every slot is forced to debugLevel.
            if (isDebugBattle)
            {
                for(int i = 0; i < minTotalLevel; i++)
                {
                    normalLevels[i] = debugLevel;
                }
            }
            List<BlockType.CardType> cards = new List<BlockType.CardType>();
            for(int i = 0; i < minTotalLevel; i++)
            {
                // Passing the growing list back in keeps all eight card types distinct.
                cards.Add(SelectCard(normalLevels[i], cards));
            }
            Deck deck = new Deck();
            for(int i = 0; i < minTotalLevel; i++)
            {
                // Each slot's level is converted to experience through LevelExp, which lowers the
                // level used for rarer cards.
                deck.blocks.Add(new BlockCardTypeInfo(cards[i], LevelExp(cards[i], normalLevels[i])));
            }
            // Integer division truncates toward zero, so ratings from -999 up to 2999 give rank 1,
            // 3000 gives rank 2 and 7000 gives rank 4. The rank is then clamped to the range 1 to
            // 4.
            int skillRank = ((rating - 1000) / 2000) + 1;
            if (isDebugBattle)
            {
                skillRank = debugLevel;
            }
            if (skillRank <= 0)
            {
                skillRank = 1;
            }
            if (skillRank > 4)
            {
                skillRank = 4;
            }
            int skillExp = Skill.LevelExp(skillRank);
            deck.skill = new Skill(SkillType.GetRandomCPUSkillType(), skillExp);
            // For ratings 1500 to 1999 there is a 5% chance each of swapping the random skill for
            // Fire1, Clean1 or Paint1 at level 2; in the other 85% of cases the random skill
            // stays.
            if(1500 <= rating && rating < 2000)
            {
                float rand = Random.value;
                float p = 0.05f;
                if (rand < p)
                {
                    deck.skill = new Skill(SkillType.Type.Fire1, Skill.LevelExp(2));
                }
                else if (rand < p * 2f)
                {
                    deck.skill = new Skill(SkillType.Type.Clean1, Skill.LevelExp(2));
                }
                else if (rand < p * 3f)
                {
                    deck.skill = new Skill(SkillType.Type.Paint1, Skill.LevelExp(2));
                }
            }

            // Logs the rating, the total level, each card with its level, and the skill with its
            // level.
            string message = "rating : " + rating + "\ntotalLevel : " + totalLevel;
            foreach (BlockCardTypeInfo block in deck.blocks)
            {
                message += "\n" + block.cardType.ToString();
                message += "," + block.Level();
            }
            message += "\n" + deck.skill.type;
            message += "," + deck.skill.Level();
            Debug.Log(message);
            return deck;
        }
    }
    /// <summary>
    /// Normal cards use the slot level directly, Rare cards one level lower and SuperRare cards two
    /// lower, with raw experience 1 when that would fall below level 1. Example: a SuperRare in a
    /// level-4 slot gets the experience for level 2.
    /// </summary>
    private int LevelExp(BlockType.CardType cardType,int normalLevel)
    {
        BlockType.RarityType rarity = BlockType.BlockRarity(cardType);
        if(rarity == BlockType.RarityType.Normal)
        {
            return BlockCardTypeInfo.LevelExp(normalLevel);
        }else if(rarity == BlockType.RarityType.Rare)
        {
            if (normalLevel <= 1) {
                return 1;
            }
            return BlockCardTypeInfo.LevelExp(normalLevel - 1);
        }
        else
        {
            if (normalLevel <= 2)
            {
                return 1;
            }
            return BlockCardTypeInfo.LevelExp(normalLevel - 2);
        }
    }

    /// <summary>
    /// A non-tutorial build reads the current rating and the player's first deck at call time.
    /// </summary>
    public void Initialize(bool isTutorial = false)
    {
        Deck deck = new Deck();
        if (isTutorial)
        {
            deck = TutorialDeck();
        }
        else
        {
            deck = CPUDeck();
        }

        currentDeck = deck;
    }
    public Deck GetCPUDeck()
    {
        return currentDeck;
    }
}
