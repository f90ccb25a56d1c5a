/*
 * Shows one block card for sale. SetType fills the block, the price label and the enabled state
 * from the current coin balance. A button click reports the card's index through
 * cardClickedCallback.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class ShopCard : MonoBehaviour {
	[SerializeField]
	private Text priceText = null;
	[SerializeField]
	private Block block = null;
	[SerializeField]
	private Button button = null;
	
	[SerializeField]
	private Image image = null;

	public Action<int> cardClickedCallback = null;

	public int index = 0;

	public BlockCardTypeInfo GetCardTypeInfo() {
		return new BlockCardTypeInfo(block.cardType, block.banType);
	}
	public void SetType(BlockCardTypeInfo blockType) {

		block.SetType(blockType.cardType, blockType.cardExp, true);
		// The button works only when the balance covers the price. For example, 90 coins against a
		// price of 100 disables it and greys the image.
		button.enabled = CoinManager.Instance().GetCoin() >= BlockShop.BlockPrice(blockType);
		image.color = !button.enabled ? Color.gray : Color.white;
		priceText.text = "" + BlockShop.BlockPrice(blockType);
		

		var dragAndDropItem = block.GetComponentInChildren<DragAndDropItem>();
		if(dragAndDropItem != null) {
			Destroy(dragAndDropItem);
		}
	}
	public void ButtonClicked() {
		cardClickedCallback(this.index);
	}

}
