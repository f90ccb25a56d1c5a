/*
 * Coordinates the deck screen: the battle deck, the block and skill collections, the card exchange
 * and the description popups. Awake builds the callbacks that open block or skill descriptions and
 * that redraw everything after a skill is used. The selection handlers redraw the other side's
 * panels. Picking a block clears skill highlights, and picking a skill or the scroll view also
 * drops any pending block exchange.
 */
using UnityEngine;
using I2.Loc;
using System;

public class DeckPanel : MonoBehaviour {

	[SerializeField]
	private BattleDeckPanel battleDeckPanel;

	[SerializeField]
	private BlockCollectionPanel blockCollectionPanel;

	[SerializeField]
	private SkillCollectionPanel skillCollectionPanel;

	[SerializeField]
	private BlockDescriptionPanel blockDescriptionPanel;

	[SerializeField]
	private SkillDescriptionPanel skillDescriptionPanel;

	[SerializeField]
	private CardExchange cardExchange;

	[SerializeField]
	private UnityEngine.UI.Text collectionText;

	public Action<SkillType.Type> skillUseButtonClickedCallback;
	public Action<SkillType.Type, GameObject> skillInfoButtonClickedCallback;
	public Action<BlockType.CardType, GameObject> blockInfoButtonClickedCallback;

	private void Awake()
	{
		// Using a skill from its description panel triggers a full Refresh.
		skillUseButtonClickedCallback = (SkillType.Type type) => {
			Refresh();
		};
		skillInfoButtonClickedCallback = (SkillType.Type type, GameObject origin) => {
			ShowSkillDescriptionPanel(type, origin);
		};
		blockInfoButtonClickedCallback = (BlockType.CardType type, GameObject origin) => {
			ShowBlockDescriptionPanel(type, origin);
		};
	}

	public void Show()
	{
		Refresh();
	}
	/// <summary>
	/// Clears any pending card exchange before redrawing every panel.
	/// </summary>
	public void Refresh()
	{
		collectionText.text = ScriptLocalization.TRANS2_COLLECTION.ToUpper();
		cardExchange.Refresh();
		battleDeckPanel.Refresh();
		blockCollectionPanel.FastRefresh();
		skillCollectionPanel.FastRefresh();
	}

	/// <summary>
	/// Picking a block keeps the exchange selection and redraws only the skill cards.
	/// </summary>
	public void BlockCollectionSelected()
	{
		skillCollectionPanel.FastRefresh();
		battleDeckPanel.RefreshSkillCard();
	}

	public void SkillCollectionSelected()
	{
		cardExchange.Refresh();
		blockCollectionPanel.FastRefresh();
		battleDeckPanel.RefreshBlockCard();
		battleDeckPanel.RefreshSkillCard();
	}

	public void BattleDeckBlockSelected()
	{
		skillCollectionPanel.FastRefresh();
		battleDeckPanel.RefreshSkillCard();
	}

	public void BattleDeckSkillSelected()
	{
		cardExchange.Refresh();
		blockCollectionPanel.FastRefresh();
		skillCollectionPanel.FastRefresh();
		battleDeckPanel.RefreshBlockCard();
	}

	public void ScrollViewClicked()
	{
		cardExchange.Refresh();
		blockCollectionPanel.FastRefresh();
		skillCollectionPanel.FastRefresh();
		battleDeckPanel.RefreshBlockCard();
		battleDeckPanel.RefreshSkillCard();
	}

	public void ShowSkillDescriptionPanel(SkillType.Type skillType, GameObject origin)
	{
		skillDescriptionPanel.gameObject.SetActive(true);
		// The callback is assigned before Show so the panel's use button reaches this Refresh.
		skillDescriptionPanel.useButtonClickedCallback = skillUseButtonClickedCallback;
		skillDescriptionPanel.Show(skillType, origin);
	}

	public void ShowBlockDescriptionPanel(BlockType.CardType blockType, GameObject origin)
	{
		blockDescriptionPanel.gameObject.SetActive(true);
		blockDescriptionPanel.Show(blockType, origin);
	}
}
