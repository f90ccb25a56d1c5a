/*
 * Gives lazy, cached access to the ShopCardManager component under the object tagged "Manager".
 * The class holds no other state.
 */
using UnityEngine;
using SELibrary;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;
using DG.DeExtensions;

public class ShopCardManager : MonoBehaviour {

	#region static
	private static ShopCardManager manager;
	#endregion

	#region method
	public static ShopCardManager Instance()
	{
		if (manager == null) {
			manager = GameObject.FindGameObjectWithTag ("Manager").GetComponentInChildren<ShopCardManager> ();
		}
		return manager;
	}
	#endregion
}
