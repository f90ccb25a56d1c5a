/*
 * Holds one ItemSet in memory for the scene's tagged Manager object and hands it out or replaces
 * it on request; nothing here persists it.
 */
using UnityEngine;
using System.Security.Cryptography;

public class ItemManager : MonoBehaviour {

	static ItemManager manager;

	ItemSet itemSet = new ItemSet();


	public static ItemManager Instance(){

		if (manager == null){
			manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<ItemManager>();
		}
		return manager;
	}

	public void SetItemSet(ItemSet _itemSet){
		itemSet = _itemSet;
	}

	public ItemSet GetItemSet(){
		return itemSet;
	}
}
