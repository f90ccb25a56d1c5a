/*
 * Fills the deck screen's card slots from the current deck: each block slot gets its position and
 * block type, and the single skill card gets its skill type. Callbacks are wired only when the
 * deck panel or the card exchange reference is set, so the same panel serves screens that have
 * either one, both or neither. Both refresh methods re-read the deck first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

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
		// The loop runs over the deck's block count and indexes cardList with it. cardList must
		// hold at least that many cards, and any extra slots are left as they were.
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
			// SetType comes before NoSelect, so every slot ends the refresh unselected, whatever
			// it showed before.
			card.SetType(deck.blocks[i]);
			card.NoSelect();
		}
	}

	public void RefreshSkillCard()
	{
		DeckManager.Instance().Refresh();

		if (deckPanel != null)
		{
			// The lambda ignores the index the skill card passes; selecting it always means "the
			// battle deck's skill".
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
