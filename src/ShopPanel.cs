/*
 * Sets up the shop screen each time Show runs. It refreshes the coin purchase panel and sets the
 * upper-cased localized section titles. It then either plays the block/skill animation or just
 * updates that panel, depending on whether the shop was opened before.
 */
using UnityEngine;

public class ShopPanel : MonoBehaviour {
	[SerializeField]
	private CoinPurchasePanel coinPurchasePanel = null;
	[SerializeField]
	private UnityEngine.UI.Text treasureText = null;
	[SerializeField]
	private UnityEngine.UI.Text blockAndSkillText = null;
	[SerializeField]
	private ShopBlockSkillRootPanel shopBlockSkillRootPanel = null;

	public void Show() {


		coinPurchasePanel.UpdatePanel();
		treasureText.text = I2.Loc.ScriptLocalization.TRANS3_TREASURE_BOX.ToUpper();
		blockAndSkillText.text = I2.Loc.ScriptLocalization.TRANS3_BLOCK_SKILL.ToUpper();
		
		if(!ShopSkillBlockManager.Instance().IsOpenedShop()) {
			this.shopBlockSkillRootPanel.BlockSkillAnimation();
		}
		else {
			this.shopBlockSkillRootPanel.UpdatePanel();
		}
		// This runs after the check, so the check above still sees the state from before this
		// opening.
		ShopSkillBlockManager.Instance().OpenShop();
	}
}
