/*
 * Lets the player swap blocks between the battle deck and the collection by clicking two cards in
 * turn. Card shows one block with its level, level-up progress and rarity stars, and it passes
 * info clicks on. CardExchange keeps one pending selection in a shared index space: deck slots sit
 * below 8 and collection cards sit at their index plus 8. The second click swaps the two cards'
 * type info on screen, in BlockCollectionManager and, for deck slots, in DeckManager. It then
 * redraws both panels.
 */
using System;
using UnityEngine;

public class Card : MonoBehaviour
{
	[SerializeField]
	private Block block;
	[SerializeField]
	private UnityEngine.UI.Text levelText;
	[SerializeField]
	private BlockProgressPanel blockProgressPanel;
	[SerializeField]
	private StarPanel starPanel;

	public System.Action<int> cardClickedCallback;
	public Action<BlockType.CardType, GameObject> infoButtonClickedCallBack;

	public int index;
	public bool isDeckCard;

	public Block GetBlock()
	{
		return block;
	}

	public void Select()
	{
		GetComponent<UnityEngine.UI.Image>().color = Color.red;
	}

	public void NoSelect()
	{
		GetComponent<UnityEngine.UI.Image>().color = Color.white;
	}

	/// <summary>
	/// Redraws the card from a type and experience pair, and deck cards are marked not draggable.
	/// Stars come from rarity: Normal gives 1, Rare gives 2, and any other rarity gives 3.
	/// </summary>
	public void SetType(BlockCardTypeInfo blockType)
	{
		block.SetType(blockType.cardType, blockType.cardExp, true);
		block.SetDeckBlock();
		if (isDeckCard)
		{
			block.NoDragType();
		}
		levelText.text = blockType.Level().ToString();

		blockProgressPanel.SetLevelUpInfo(blockType.GetLevelUpInfo());

		var rarityType = BlockType.BlockRarity(blockType.cardType);

		if (rarityType == BlockType.RarityType.Normal)
		{
			starPanel.ShowStar(1);
		}
		else if (rarityType == BlockType.RarityType.Rare)
		{
			starPanel.ShowStar(2);
		}
		else
		{
			starPanel.ShowStar(3);
		}
	}

	/// <summary>
	/// Builds a new info from the block's current type and experience, so the result reflects the
	/// last SetType.
	/// </summary>
	public BlockCardTypeInfo GetCardTypeInfo()
	{
		return new BlockCardTypeInfo(block.cardType, block.cardExp);
	}

	/// <summary>
	/// Info clicks are ignored until the tutorial is finished. Nothing is sent when no callback is
	/// assigned.
	/// </summary>
	public void ButtonClicked()
	{
		if(!TutorialManager.Instance().IsTutorialFinish())
		{
			return;
		}
		ZenneNixSoundManager.Instance().PlaySoundClick();

		if (infoButtonClickedCallBack != null)
		{
			infoButtonClickedCallBack(block.cardType, gameObject);
		}
	}
}

public class CardExchange : MonoBehaviour
{
	public Action<int> deckCardClickedCallback;
	public Action<int> collectionCardClickedCallback;

	[SerializeField]
	private BattleDeckPanel battleDeckPanel;
	[SerializeField]
	private BlockCollectionPanel blockCollectionPanel;
	[SerializeField]
	private DeckPanel deckPanel;

	/// <summary>
	/// Means no card is waiting for a partner. Real indexes are 0 or above.
	/// </summary>
	private const int NOSELECTED = -1;
	private int currentSelectedCardIndex = NOSELECTED;

	private void Awake()
	{
		// Each click handler also tells DeckPanel which side was picked, which refreshes the skill
		// collection and the deck's skill cards.
		deckCardClickedCallback = (index) => { DeckCardClicked(index); deckPanel.BattleDeckBlockSelected();};
		collectionCardClickedCallback = (index) => { CollectionCardClicked(index); deckPanel.BlockCollectionSelected(); };
	}

	/// <summary>
	/// Drops any pending selection without redrawing the cards.
	/// </summary>
	public void Refresh()
	{
		currentSelectedCardIndex = NOSELECTED;
	}

	//デッキ内のカードがクリックされた
	public void DeckCardClicked(int index)
	{
		Debug.Log("DeckCardClicked : " + index);

		// The first click stores the slot and highlights it. The second click swaps it with the
		// stored index, which may be a collection card, and then clears the selection.
		if (currentSelectedCardIndex == NOSELECTED)
		{
			currentSelectedCardIndex = index;
			battleDeckPanel.SelectCard(index);
		}
		else
		{
			Exchange(currentSelectedCardIndex, index);
			currentSelectedCardIndex = NOSELECTED;
		}
	}

	//デッキ外のカードがクリックされた
	public void CollectionCardClicked(int index)
	{
		Debug.Log("CollectionCardClicked : " + index);

		// Moves the index into the shared space: collection card 3 becomes 11, and GetCard maps 11
		// back to collection card 3.
		int indexForCollection = index + 8;

		if (currentSelectedCardIndex == NOSELECTED)
		{
			currentSelectedCardIndex = indexForCollection;
			blockCollectionPanel.SelectCard(index);
		}
		else
		{
			Exchange(currentSelectedCardIndex, indexForCollection);
			currentSelectedCardIndex = NOSELECTED;
		}
	}

	public void BattleCollectionAndDeckExchange(int deckIndex, int battleCollectionIndex)
	{
		// The caller passes a collection index without the offset, so the 8 is added here.
		Exchange(deckIndex, battleCollectionIndex + 8);
	}

	private void Exchange(int firstIndex, int secondIndex)
	{
		var firstCard = GetCard(firstIndex);
		var secondCard = GetCard(secondIndex);

		// Both infos are read before either card is rewritten. Reading after the first SetType
		// would hand the second card its own type back.
		var firstBlockType = firstCard.GetCardTypeInfo();
		var secondBlockType = secondCard.GetCardTypeInfo();

		//カード交換
		firstCard.SetType(secondBlockType);
		secondCard.SetType(firstBlockType);

		BlockCollectionManager.Instance().ChangeType(firstBlockType, secondBlockType);

		//テーブルデータ交換
		ChangeType(firstIndex, secondBlockType);
		ChangeType(secondIndex, firstBlockType);

		battleDeckPanel.Refresh();

		blockCollectionPanel.FastRefresh();
	}

	/// <summary>
	/// Only deck slots are written to DeckManager. A collection index (8 or more) returns early,
	/// because Exchange already updates the collection through BlockCollectionManager.ChangeType.
	/// </summary>
	private void ChangeType(int index, BlockCardTypeInfo blockType)
	{
		if (index >= 8)
		{
			return;
		}
		
		DeckManager.Instance().ChangeBlock(blockType, index);
	}

	private Card GetCard(int index)
	{
		if (index >= 8)
		{
			return blockCollectionPanel.GetCard(index - 8);
		}
		return battleDeckPanel.GetCard(index);
	}
}
