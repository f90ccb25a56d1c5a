using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Shows the current battle deck. Card i shows deck block i, so cardList needs at least as many
/// entries as the deck has blocks.
/// </summary>
public class BattleDeckPanel : MonoBehaviour
{
	[SerializeField]
	private List<Card> cardList;
	[SerializeField]
	private CardExchange cardExchange;
	[SerializeField]
	private SkillCard skillCard;
	[SerializeField]
	private DeckPanel deckPanel;

	public void RefreshBlockCard()
	{
		DeckManager.Instance().Refresh();
		var deck = DeckManager.Instance().GetCurrentDeck();
		for (var i = 0; i < deck.blocks.Count; ++i)
		{
			var card = cardList[i];
			if (deckPanel != null)
			{
				card.infoButtonClickedCallBack = deckPanel.blockInfoButtonClickedCallback;
			}
			if (cardExchange != null)
			{
				card.cardClickedCallback = cardExchange.deckCardClickedCallback;
			}
			card.index = i;
			card.SetType(deck.blocks[i]);
			card.NoSelect();
		}
	}

	public void RefreshSkillCard()
	{
		DeckManager.Instance().Refresh();

		if (deckPanel != null)
		{
			skillCard.cardClickedCallback = (int index) => { deckPanel.BattleDeckSkillSelected(); };
			skillCard.useButtonClickedCallBack = deckPanel.skillUseButtonClickedCallback;
			skillCard.infoButtonClickedCallBack = deckPanel.skillInfoButtonClickedCallback;
		}
		var skillType = DeckManager.Instance().GetCurrentDeck().skill.type;
		skillCard.skillType = skillType;
		skillCard.Refresh();
	}

	public void Refresh()
	{
		RefreshBlockCard();
		RefreshSkillCard();
	}

	public void SelectCard(int index)
	{
		cardList[index].Select();
	}

	public Card GetCard(int index)
	{
		return cardList[index];
	}
}

/// <summary>
/// Pager for the block collection. maxIndex holds the page count, and currentIndex is zero-based.
/// </summary>
public class BlockCollectionFooterPanel : MonoBehaviour
{
	[SerializeField]
	private List<DeckFotterButton> buttons;
	[SerializeField]
	private BlockCollectionPanel blockCollectionPanel;
	[SerializeField]
	private Button nextButton;
	[SerializeField]
	private Button prevButton;
	[SerializeField]
	private Text currentText;

	private int currentIndex;
	private int maxIndex;

	public void NextButtonClicked()
	{
		ZenneNixSoundManager.Instance().PlaySoundClick();

		currentIndex++;
		// Clamped so the last page is maxIndex - 1. With maxIndex 0, this sends -1.
		if (currentIndex >= maxIndex)
		{
			currentIndex = maxIndex - 1;
		}

		blockCollectionPanel.SetIndex(currentIndex);
	}

	public void PrevButtonClicked()
	{
		ZenneNixSoundManager.Instance().PlaySoundClick();

		currentIndex--;

		if (currentIndex < 0)
		{
			currentIndex = 0;
		}

		blockCollectionPanel.SetIndex(currentIndex);
	}

	public void UpdatePanel(int index)
	{
		// With fewer than two pages the buttons are hidden by Show(), so nothing is updated.
		if (maxIndex < 2)
		{
			return;
		}

		currentText.text = (index + 1).ToString();
		currentIndex = index;
		if (currentIndex >= maxIndex - 1)
		{
			prevButton.gameObject.SetActive(true);
			nextButton.gameObject.SetActive(false);
		}
		else if (currentIndex <= 0)
		{
			prevButton.gameObject.SetActive(false);
			nextButton.gameObject.SetActive(true);
		}
		else
		{
			prevButton.gameObject.SetActive(true);
			nextButton.gameObject.SetActive(true);
		}
	}

	public void ButtonClicked(int index)
	{
		ZenneNixSoundManager.Instance().PlaySoundClick();
		blockCollectionPanel.SetIndex(index);
	}

	public void Show(int count)
	{
		this.maxIndex = count;
		if (count >= 2)
		{
			nextButton.gameObject.SetActive(true);
			prevButton.gameObject.SetActive(true);
			currentText.gameObject.SetActive(true);
		}
		else
		{
			nextButton.gameObject.SetActive(false);
			prevButton.gameObject.SetActive(false);
			currentText.gameObject.SetActive(false);
		}
	}

	public void SetEnable(int index)
	{
		currentText.text = (index + 1).ToString();
		currentIndex = index;
	}
}

/// <summary>
/// Paged view of the collection, excluding deck cards, showing 6 cards per page. Card index is the
/// absolute collection index.
/// </summary>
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
	
	private List<Card> cardList = new List<Card>();
	private const int showNumber = 6;
	private int currentIndex;

	public void SetIndex(int index)
	{
		currentIndex = index;
		FastRefresh();
	}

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

	/// <summary>
	/// Reuses the six card objects when a full set exists and only retypes those whose type
	/// changed. Otherwise, or if the collection changed, it rebuilds everything.
	/// </summary>
	public void FastRefresh()
	{
		var blockCardList = BlockCollectionManager.Instance().GetCollectionWithoutDeck();

		if (BlockCollectionManager.Instance().IsChanged)
		{
			Refresh();
			BlockCollectionManager.Instance().IsChanged = false;
			return;
		}

		FotterProccess();

		if (cardList.Count == showNumber)
		{
			foreach (var card in cardList)
			{
				card.gameObject.SetActive(false);
			}

			// Page 2 covers indices 12 to 17, trimmed to the list length.
			int start = currentIndex * showNumber;
			int count = blockCardList.Count;
			if (count > start + showNumber)
			{
				count = start + showNumber;
			}
			
			for (int i = start; i < count; ++i)
			{
				var type = blockCardList[i];

				// On a full page, i % 6 maps the absolute index back to a slot.
				var card = cardList[i % showNumber];
				if (card.GetType().cardType != type.cardType)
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
			// Ceiling division: 13 cards gives (12 / 6) + 1 = 3 pages.
			blockCollectionFotterPanel.Show((blockCardList.Count - 1) / showNumber + 1);
		}

		blockCollectionFotterPanel.UpdatePanel(currentIndex);
	}

	public void Refresh()
	{
		foreach (var card in cardList)
		{
			// Destroyed immediately so the old cards are gone before new ones are cloned beside
			// the template.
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

		// Drag state is reapplied because the cards are new objects.
		TutorialNextState();
	}

	public void SelectCard(int index)
	{
		// Expects the index to be on the current page.
		cardList[index % showNumber].Select();
	}

	public Card GetCard(int index)
	{
		return cardList[index % showNumber];
	}
}
