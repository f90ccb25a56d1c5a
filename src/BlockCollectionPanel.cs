/*
 * Shows the collection's block cards that are not in the deck, six to a page, and keeps the
 * footer's page count and current page in step. SetIndex picks the page. FastRefresh reuses the
 * six existing card objects when a full page is already built and the collection has not changed.
 * Otherwise Refresh destroys the cards and clones the template anew, wiring each clone's click and
 * info callbacks. After such a rebuild, dragging on the cards follows the tutorial step.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlockCollectionPanel : MonoBehaviour
{
	[SerializeField]
	private Card cardTemplate;
	[SerializeField]
	private CardExchange cardExchange;
	[SerializeField]
	private DeckPanel deckPanel;
	[SerializeField]
	private BlockCollectionFooterPanel blockCollectionFotterPanel;
	
	/// <summary>
	/// Holds the cards of the shown page only. The card for collection item i sits at slot i %
	/// showNumber, which FastRefresh, SelectCard and GetCard all rely on.
	/// </summary>
	private List<Card> cardList = new List<Card>();
	private const int showNumber = 6;
	private int currentIndex;

	public void SetIndex(int index)
	{
		currentIndex = index;
		FastRefresh();
	}

	/// <summary>
	/// Turns dragging and dropping on or off for every built card; cards without these components
	/// are passed over.
	/// </summary>
	private void DragActive(bool active)
	{
		foreach (var card in cardList)
		{
			var dragAndDrop = card.GetComponent<DragAndDropItem>();
			if (dragAndDrop)
			{
				dragAndDrop.enabled = active;
			}

			var dropCell = card.GetComponent<DragAndDropCell>();
			if (dropCell)
			{
				dropCell.enabled = active;
			}
		}
	}

	public void TutorialNextState()
	{
		if (TutorialManager.Instance().IsTutorialFinish())
		{
			DragActive(true);
			return;
		}
		if (TutorialManager.Instance().tutorialState == TutorialManager.TutorialState.DeckSkillState)
		{
			DragActive(false);
		}
		else
		{
			DragActive(true);
		}
	}

	public void FastRefresh()
	{
		var blockCardList = BlockCollectionManager.Instance().GetCollectionWithoutDeck();

		// IsChanged forces a full rebuild and is cleared here, so the next call can reuse the
		// cards just built.
		if (BlockCollectionManager.Instance().IsChanged)
		{
			Refresh();
			BlockCollectionManager.Instance().IsChanged = false;
			return;
		}

		FotterProccess();

		// Reuse needs exactly six built cards, so after a short last page the next call rebuilds.
		// Callbacks and drag state stay as Refresh set them.
		if (cardList.Count == showNumber)
		{
			foreach (var card in cardList)
			{
				card.gameObject.SetActive(false);
			}

			// Example: with 13 cards, page 2 gives start 12 and count min(13, 18) = 13, so only
			// item 12 is shown.
			int start = currentIndex * showNumber;
			int count = blockCardList.Count;
			if (count > start + showNumber)
			{
				count = start + showNumber;
			}
			
			for (int i = start; i < count; ++i)
			{
				var type = blockCardList[i];

				var card = cardList[i % showNumber];
				if (card.GetCardTypeInfo().cardType != type.cardType)
				{
					card.SetType(type);
				}
				card.index = i;
				card.NoSelect();
				card.gameObject.SetActive(true);
			}
		}
		else
		{
			Refresh();
		}
	}

	private void FotterProccess()
	{
		var blockCardList = BlockCollectionManager.Instance().GetCollectionWithoutDeck();

		if (blockCardList.Count == 0)
		{
			blockCollectionFotterPanel.Show(0);
		}
		else
		{
			// Pages round up: 13 cards give 12 / 6 + 1 = 3 pages, while 12 cards give 11 / 6 + 1 =
			// 2.
			blockCollectionFotterPanel.Show((blockCardList.Count - 1) / showNumber + 1);
		}

		blockCollectionFotterPanel.UpdatePanel(currentIndex);
	}

	public void Refresh()
	{
		foreach (var card in cardList)
		{
			// Cards are destroyed at once rather than at frame end, so the new clones do not sit
			// beside the old ones.
			DestroyImmediate(card.gameObject);
		}
		cardList.Clear();

		FotterProccess();

		var blockCardList = BlockCollectionManager.Instance().GetCollectionWithoutDeck();

		int start = currentIndex * showNumber;
		int count = blockCardList.Count;
		if (count > start + showNumber)
		{
			count = start + showNumber;
		}

		for (int i = start; i < count; ++i)
		{
			var type = blockCardList[i];
			
			var card = Instantiate(cardTemplate, cardTemplate.transform.parent);
			card.SetType(type);
			card.NoSelect();
			card.cardClickedCallback = cardExchange.collectionCardClickedCallback;
			card.infoButtonClickedCallBack = deckPanel.blockInfoButtonClickedCallback;
			card.index = i;
			card.gameObject.SetActive(true);
			cardList.Add(card);
		}

		TutorialNextState();
	}

	public void SelectCard(int index)
	{
		// The index is a collection index and must lie on the shown page, or a card of another
		// item at the same slot is used.
		cardList[index % showNumber].Select();
	}

	public Card GetCard(int index)
	{
		return cardList[index % showNumber];
	}
}
