/*
 * Buys a shop card. The callback set in Awake takes a card index and looks up that card's type. It
 * then charges the price in coins, adds the type to the block collection and calls Refresh.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ShopCardPanel : MonoBehaviour {

	[SerializeField]
	private ShopCard shopCardTemplate = null;	
	
	public Action<int> cardClickedCallback = null;

	List<ShopCard> cardList = new List<ShopCard>();

	void Awake() {
		this.cardClickedCallback = (index) => {
			CardButtonClicked(index);
		};
	}

	private void CardButtonClicked(int index) {
		
		var card = cardList[index];
		var type = card.GetCardTypeInfo();
		
		CoinManager.Instance().UseCoin(BlockShop.BlockPrice(type));
		
		BlockCollectionManager.Instance().AddCollection(type);
		
		this.Refresh();
		
	}
	 
	public void Refresh() {
	}
}
