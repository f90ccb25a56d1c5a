/*
 * Tracks whether each of the three sale packs has been bought, and supplies the price, coin amount
 * and localized texts shown for each pack. Awake reads the purchase flags from ObscuredPrefs. Each
 * Buy sets one flag and rewrites all three keys, so the stored state matches the fields after a
 * purchase. ShouldBuyType combines the player's rating with these flags to pick the one pack to
 * offer, or None.
 */
using UnityEngine;
using SELibrary;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;
using DG.DeExtensions;
using I2.Loc;

public class SaleManager : MonoBehaviour {

	#region static
	private static SaleManager manager;
	#endregion

	public enum SaleType
	{
		Beginner,
		Intermediate,
		Expart,
		None
	}

	private const string boughtBeginnerSaleKey = "boughtBeginnerSaleKey";
	private const string boughtIntermediateSaleKey = "boughtIntermediateSaleKey";
	private const string boughtExpartSaleKey = "boughtExpartSaleKey";

	private ObscuredBool boughtBeginnerSale = false;
	private ObscuredBool boughtIntermediateSale = false;
	private ObscuredBool boughtExpartSale = false;

	#region method
	/// <summary>
	/// Finds the component under the object tagged "Manager" on first use and caches it in the
	/// static field. If the lookup finds nothing, the field stays null and the search runs again on
	/// the next call.
	/// </summary>
	public static SaleManager Instance()
	{
		if (manager == null) {
			manager = GameObject.FindGameObjectWithTag ("Manager").GetComponentInChildren<SaleManager> ();
		}
		return manager;
	}

	// Awake
	void Awake()
	{
		// Unity runs Awake before any Start, so the flags are loaded before other components'
		// Start methods can query IsBought.
		Load ();
	}

	public string Price(SaleType saleType)
	{
		// The price text comes from the store metadata, keyed by this pack's product id. Until the
		// purchase manager exists and reports that it is initialized, a fixed string is returned
		// instead.
		if(PurchaseManager.Instance() && PurchaseManager.Instance().IsInitialized())
		{
			PurchaseMeta purchaseMeta = PurchaseManager.Instance ().metaDic [PurchaseID.SaleId(saleType)];
			return purchaseMeta.localizePrice;
		}
		else
		{
			return "XXX";
		}
	}

	/// <summary>
	/// Any type other than Beginner or Intermediate, None included, falls into the last branch.
	/// Title, SubTitle and IsBought behave the same way.
	/// </summary>
	public int Coin(SaleType saleType)
	{
		if(saleType == SaleType.Beginner)
		{
			return 1000;
		}
		else if(saleType ==  SaleType.Intermediate)
		{
			return 6200;
		}
		else
		{
			return 16000;
		}
	}

	public string Title(SaleType saleType)
	{
		if(saleType == SaleType.Beginner)
		{
			return I2.Loc.ScriptLocalization.TRANS6_BEGINNER_SALE;
		}
		else if(saleType ==  SaleType.Intermediate)
		{
			return I2.Loc.ScriptLocalization.TRANS6_INTERMEDIATE_SALE;
		}
		else
		{
			return I2.Loc.ScriptLocalization.TRANS6_EXPERT_SALE;
		}
	}

	public string SubTitle(SaleType saleType)
	{
		if(saleType == SaleType.Beginner)
		{
			return I2.Loc.ScriptLocalization.TRANS6_BEGINNER_SALE_SUB;
		}
		else if(saleType ==  SaleType.Intermediate)
		{
			return I2.Loc.ScriptLocalization.TRANS6_INTERMEDIATE_SALE_SUB;
		}
		else
		{
			return I2.Loc.ScriptLocalization.TRANS6_EXPERT_SALE_SUB;
		}
	}

	public string Condition(SaleType saleType)
	{
		// Every branch returns the same text, so the result does not depend on saleType.
		if (saleType == SaleType.Beginner) {
			return I2.Loc.ScriptLocalization.TRANS6_SALE_CONDITION;
		} else if (saleType == SaleType.Intermediate) {
			return I2.Loc.ScriptLocalization.TRANS6_SALE_CONDITION;
		} else {
			return I2.Loc.ScriptLocalization.TRANS6_SALE_CONDITION;
		}
	}

	public string Condition2(SaleType saleType)
	{
		return I2.Loc.ScriptLocalization.TRANS6_SALE_CONDITION2;
	}

	/// <summary>
	/// The rating bands are strict. Above 4500 offers Expart, 3001 to 4500 offers Intermediate, and
	/// 3000 or below offers Beginner; for example, a rating of exactly 4500 lands in the
	/// Intermediate band. If the pack for the band is already bought, the result is None, even when
	/// a lower band's pack is still unbought.
	/// </summary>
	public SaleType ShouldBuyType()
	{
		int rating = RatingManager.Instance().GetRating ();

		if(rating > 4500)
		{
			if(IsBought(SaleType.Expart))
				return SaleType.None;
			else
				return SaleType.Expart;
		}
		else if(rating > 3000)
		{
			if(IsBought(SaleType.Intermediate))
				return SaleType.None;
			else
				return SaleType.Intermediate;
		}
		else
		{
			if(IsBought(SaleType.Beginner))
				return SaleType.None;
			else
				return SaleType.Beginner;
		}
	}

	public bool IsBought(SaleType saleType)
	{
		if(saleType == SaleType.Beginner)
		{
			return boughtBeginnerSale;
		}
		else if(saleType == SaleType.Intermediate)
		{
			return boughtIntermediateSale;
		}
		else
		{
			return boughtExpartSale;
		}
	}

	public void Buy(SaleType saleType)
	{
		// The event name is "Buy_" followed by the enum name, for example "Buy_Intermediate".
		FirebaseAnalyticsLogger.SalesPack ("Buy_" + saleType);
		if(saleType == SaleType.Beginner)
		{
			boughtBeginnerSale = true;
		}
		else if(saleType == SaleType.Intermediate)
		{
			boughtIntermediateSale = true;
		}
		else
		{
			boughtExpartSale = true;
		}

		// Saving straight away keeps the flag after a restart, so ShouldBuyType keeps returning
		// None for that band.
		Save ();
	}

	void Save()
	{
		ObscuredPrefs.SetBool(boughtBeginnerSaleKey, boughtBeginnerSale);
		ObscuredPrefs.SetBool(boughtIntermediateSaleKey, boughtIntermediateSale);
		ObscuredPrefs.SetBool(boughtExpartSaleKey, boughtExpartSale);
	}

	/// <summary>
	/// A missing key leaves the field at its false initializer, so a fresh install starts with
	/// nothing bought.
	/// </summary>
	private void Load()
	{
		if(ObscuredPrefs.HasKey(boughtBeginnerSaleKey))
		{
			boughtBeginnerSale = ObscuredPrefs.GetBool(boughtBeginnerSaleKey);
		}
		if(ObscuredPrefs.HasKey(boughtIntermediateSaleKey))
		{
			boughtIntermediateSale = ObscuredPrefs.GetBool(boughtIntermediateSaleKey);
		}
		if(ObscuredPrefs.HasKey(boughtExpartSaleKey))
		{
			boughtExpartSale = ObscuredPrefs.GetBool(boughtExpartSaleKey);
		}
	}
	#endregion
}
