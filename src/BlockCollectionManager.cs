/*
 * The collection is loaded lazily from two ObscuredPrefs strings and written back in full after
 * every change. Every public method calls LoadIfNeeded first, so it works even before Awake has
 * run. IsChanged is raised on load, add and set, but nothing here clears it, and ChangeType does
 * not raise it.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The block cards the player owns, in collection order, with their experience. A card with no
/// experience is not owned.
/// </summary>
public class BlockCollectionManager : MonoBehaviour
{
    private static BlockCollectionManager manager;

    /// <summary>
    /// The two keys hold parallel comma-separated lists: the i-th type number and the i-th
    /// experience describe the same card.
    /// </summary>
    private const string typeKey = "BlockCollectionTypeKey";
    private const string expKey = "BlockCollectionExpKey";

    public bool IsChanged { get; set; }

    private List<BlockCardTypeInfo> collection;

    public static BlockCollectionManager Instance()
    {
        if (manager == null)
        {
            manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<BlockCollectionManager>();
        }
        return manager;
    }

    private void Awake()
    {
        LoadIfNeeded();
    }

    /// <summary>
    /// The cards of a new player: the first deck, at one experience each.
    /// </summary>
    public static List<BlockCardTypeInfo> InitBlocks()
    {
        List<BlockCardTypeInfo> blocks = new List<BlockCardTypeInfo>();
        blocks.Add(new BlockCardTypeInfo(BlockType.CardType.ReverseL, 1));
        blocks.Add(new BlockCardTypeInfo(BlockType.CardType.Rect, 1));
        blocks.Add(new BlockCardTypeInfo(BlockType.CardType.L, 1));
        blocks.Add(new BlockCardTypeInfo(BlockType.CardType.Akisankaku, 1));
        blocks.Add(new BlockCardTypeInfo(BlockType.CardType.Z, 1));
        blocks.Add(new BlockCardTypeInfo(BlockType.CardType.ReverseZ, 1));
        blocks.Add(new BlockCardTypeInfo(BlockType.CardType.T, 1));
        blocks.Add(new BlockCardTypeInfo(BlockType.CardType.W, 1));
        return blocks;
    }

    /// <summary>
    /// The owned entry itself, or a new zero-experience card that is not added.
    /// </summary>
    public BlockCardTypeInfo GetBlock(BlockType.CardType cardType)
    {
        LoadIfNeeded();
        BlockCardTypeInfo block = collection.Find(w => w.cardType == cardType);
        if (block == null)
        {
            // The zero-experience card is not in the collection, so changing it is neither kept
            // nor saved.
            return new BlockCardTypeInfo(cardType, 0);
        }
        return block;
    }

    /// <summary>
    /// One more card of this type: a new card starts at one experience, a held one gains one.
    /// </summary>
    public void AddCollection(BlockCardTypeInfo info)
    {
        LoadIfNeeded();
        BlockCardTypeInfo block = collection.Find(w => w.cardType == info.cardType);
        if (block == null)
        {
            // A new card always starts at one experience, whatever experience info carries.
            collection.Add(new BlockCardTypeInfo(info.cardType, 1));
        }
        else
        {
            block.cardExp = block.cardExp + 1;
        }

        IsChanged = true;
        Save();
    }

    public void SetCollection(BlockCardTypeInfo info)
    {
        LoadIfNeeded();
        BlockCardTypeInfo block = collection.Find(w => w.cardType == info.cardType);
        if (block == null)
        {
            // The given experience is copied as is, so this can also add a card with zero
            // experience.
            collection.Add(new BlockCardTypeInfo(info.cardType, info.cardExp));
        }
        else
        {
            block.cardExp = info.cardExp;
        }

        IsChanged = true;
        Save();
    }

    public List<BlockCardTypeInfo> GetCollection(BlockType.RarityType rarityType)
    {
        LoadIfNeeded();
        // FindAll keeps the collection order.
        return collection.FindAll(w => BlockType.BlockRarity(w.cardType) == rarityType);
    }

    public List<BlockCardTypeInfo> GetCollectionWithoutDeck()
    {
        LoadIfNeeded();
        Deck deck = DeckManager.Instance().GetCurrentDeck();
        // Only cards whose type appears nowhere in the current deck's blocks are returned.
        return collection.FindAll(w => !deck.blocks.Exists(d => d.cardType == w.cardType));
    }

    /// <summary>
    /// Swaps the places of the two cards, so a card leaving the deck takes the place of the card
    /// that joined it.
    /// </summary>
    public void ChangeType(BlockCardTypeInfo firstType, BlockCardTypeInfo secondType)
    {
        LoadIfNeeded();
        int firstIndex = collection.FindIndex(w => w.cardType == firstType.cardType);
        int secondIndex = collection.FindIndex(w => w.cardType == secondType.cardType);
        // If either type is not owned, nothing is swapped or saved.
        if (firstIndex < 0 || secondIndex < 0)
        {
            return;
        }

        BlockCardTypeInfo first = collection[firstIndex];
        collection[firstIndex] = collection[secondIndex];
        collection[secondIndex] = first;
        // The swap is saved, but IsChanged is left as it is.
        Save();
    }

    private void Save()
    {
        List<string> types = new List<string>();
        List<string> exps = new List<string>();
        foreach (BlockCardTypeInfo block in collection)
        {
            // Each type is stored as its enum's integer value. Cards with experience 3 and 1 save
            // their experience as "3,1".
            types.Add(((int)block.cardType).ToString());
            exps.Add(block.cardExp.ToString());
        }

        ObscuredPrefs.SetString(typeKey, string.Join(",", types));
        ObscuredPrefs.SetString(expKey, string.Join(",", exps));
    }

    private void LoadIfNeeded()
    {
        if (collection != null)
        {
            return;
        }

        collection = new List<BlockCardTypeInfo>();
        // Both keys must exist. Otherwise a new player's starting deck is used, and it is first
        // saved only at the next change.
        if (ObscuredPrefs.HasKey(typeKey) && ObscuredPrefs.HasKey(expKey))
        {
            string types = ObscuredPrefs.GetString(typeKey);
            string[] exps = ObscuredPrefs.GetString(expKey).Split(',');
            // An empty type string gives an empty collection rather than the starting deck.
            if (types.Length > 0)
            {
                string[] typeArray = types.Split(',');
                for (int i = 0; i < typeArray.Length; i++)
                {
                    // The experience is read at the same index as the type, so both lists must
                    // have the same length.
                    collection.Add(new BlockCardTypeInfo((BlockType.CardType)int.Parse(typeArray[i]), int.Parse(exps[i])));
                }
            }
        }
        else
        {
            collection = InitBlocks();
        }

        // The flag is raised after every load, so the first reader treats the collection as
        // changed.
        IsChanged = true;
    }
}
