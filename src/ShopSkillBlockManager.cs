/*
 * Runs a daily shop of three slots, indexed 0 to 2. Each slot holds a block or a skill of the
 * rarity equal to its index, and the slot's purchase count. Renewal rolls a fresh set with an
 * expiry at the next local midnight, saves it, marks it unopened and refreshes the panel. Load
 * restores the saved set from ObscuredPrefs, renewing instead when no expiry is stored, or when
 * Check asks for a time check and the expiry has passed without a time-cheat flag. Each slot is
 * stored under three keys, with the slot index appended to the key name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELibrary;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;
using DG.DeExtensions;
using System.Collections.Generic;
using I2.Loc;

public class ShopSkillBlockManager : MonoBehaviour {

	#region static
	private static ShopSkillBlockManager manager;
	#endregion

	[SerializeField]
	private ShopBlockSkillRootPanel shopBlockSkillRootPanel;

	private DateTime expiredDate;

	/// <summary>
	/// Normally holds exactly three entries. Each entry's position matches its index field.
	/// </summary>
	private List<ShopBlockSkill> shopBlockSkills = new List<ShopBlockSkill>();

	private string ExpiredDateKey = "ShopSkillBlockManager.ExpiredDateKey";
	private string RenewalOpenedKey = "ShopSkillBlockManager.RenewalOpenedKey";

	#region method
	public static ShopSkillBlockManager Instance()
	{
		if (manager == null) {
			manager = GameObject.FindGameObjectWithTag ("Manager").GetComponentInChildren<ShopSkillBlockManager> ();
		}
		return manager;
	}

	/// <summary>
	/// Despite the parameter name, callers pass the slot index 0 to 2.
	/// </summary>
	private string IsBlockKey(int starLevel)
	{
		return "ShopSkillBlockManager.CardIsBlockKey" + starLevel;
	}

	private string CardTypeKey(int starLevel)
	{
		return "ShopSkillBlockManager.CardTypeKey" + starLevel;
	}

	private string CurrentPurchaseNumberKey(int starLevel)
	{
		return "ShopSkillBlockManager.CurrentPurchaseNumberKey" + starLevel;
	}

	/// <summary>
	/// Returns null for an index at or beyond the current count, for example before a load has
	/// filled the list.
	/// </summary>
	public ShopBlockSkill GetItem(int index)
	{
		if(shopBlockSkills.Count > index)
		{
			return shopBlockSkills [index];
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// Changes the stored entry in place and saves all slots. The returned object is the same list
	/// entry, so callers see the updated count.
	/// </summary>
	public ShopBlockSkill Purchased(int index)
	{
		if(shopBlockSkills.Count > index)
		{
			ShopBlockSkill shopBlockSkill = shopBlockSkills [index];
			shopBlockSkill.purchasedNumber = shopBlockSkill.purchasedNumber + 1;
			Save();
			return shopBlockSkills [index];
		}
		else
		{
			return null;
		}
	}

	// Awake
	void Awake()
	{
		// Passing false skips the expiry check, so an expired set is still shown until Check is
		// called. If no expiry key exists yet, this still triggers a Renewal.
		Load (false);
	}

	void Save()
	{
		// The expiry is stored as the decimal string of DateTime.ToBinary, which Load reverses
		// with Convert.ToInt64 and FromBinary.
		ObscuredPrefs.SetString (ExpiredDateKey, expiredDate.ToBinary().ToString());

		// Only the expiry is written unless all three slots are present.
		if(shopBlockSkills.Count != 3)
		{
			return;
		}

		for (int i = 0; i < 3; i++) {
			ShopBlockSkill shopBlockSkill = shopBlockSkills [i];
			ObscuredPrefs.SetBool (IsBlockKey (i), shopBlockSkill.isBlock);
			if(shopBlockSkill.isBlock)
			{
				// The same key holds either a block type or a skill type. The separate isBlock key
				// tells Load which enum to cast it back to.
				ObscuredPrefs.SetInt (CardTypeKey (i), (int)shopBlockSkill.blockType);
			}
			else
			{
				ObscuredPrefs.SetInt (CardTypeKey (i), (int)shopBlockSkill.skillType);
			}
			ObscuredPrefs.SetInt (CurrentPurchaseNumberKey (i), shopBlockSkill.purchasedNumber);
		}
	}

	public TimeSpan GetLeftTime()
	{
		// The result turns negative once the expiry has passed.
		return expiredDate - DateTime.Now;
	}

	void Renewal()
	{
		shopBlockSkills = new List<ShopBlockSkill> ();
		// DateTime.Today is local midnight, so a set rolled at any hour expires at the start of
		// the next local day.
		expiredDate = DateTime.Today.AddDays(1);

		// The integer overload of Random.Range excludes its maximum, so exactly one of the slots
		// 0, 1 or 2 gets a skill and the other two get blocks.
		int skillStarLevel = UnityEngine.Random.Range (0, 3);
		for (int i = 0; i < 3; i++) {
			ShopBlockSkill shopBlockSkill = new ShopBlockSkill ();
			if(i == skillStarLevel)
			{
				// The slot index is cast to the rarity enum, so slot i draws from rarity i. The
				// allowed list must be non-empty for the random index to be valid.
				List<SkillType.Type> allowedSkills = SkillType.GetSkills((SkillType.RarityType)i);
				SkillType.Type skillType = allowedSkills[UnityEngine.Random.Range(0, allowedSkills.Count)];

				shopBlockSkill.isBlock = false;
				shopBlockSkill.skillType = skillType;
			}
			else
			{
				List<BlockType.CardType> allowedBlocks = BlockType.GetBlocks((BlockType.RarityType)i);
				BlockType.CardType blockType = allowedBlocks[UnityEngine.Random.Range(0, allowedBlocks.Count)];

				shopBlockSkill.isBlock = true;
				shopBlockSkill.blockType = blockType;
			}
			shopBlockSkill.purchasedNumber = 0;
			shopBlockSkill.index = i;
			shopBlockSkills.Add (shopBlockSkill);
		}

		Save ();
		// A fresh set counts as not yet opened until OpenShop is called.
		ObscuredPrefs.SetBool (RenewalOpenedKey, false);

		shopBlockSkillRootPanel.UpdatePanel ();
	}

	public void Check()
	{
		Load (true);
	}

	public void OpenShop()
	{
		ObscuredPrefs.SetBool (RenewalOpenedKey, true);
	}

	public bool IsOpenedShop()
	{
		if(ObscuredPrefs.HasKey(RenewalOpenedKey))
		{
			return ObscuredPrefs.GetBool (RenewalOpenedKey);
		}
		else
		{
			return false;
		}
	}

	public void Load(bool timeCheck)
	{
		if(ObscuredPrefs.HasKey(ExpiredDateKey))
		{
			DateTime loadDateTime = DateTime.FromBinary(Convert.ToInt64(ObscuredPrefs.GetString (ExpiredDateKey)));
			expiredDate = loadDateTime;

			if(timeCheck)
			{
				// Renewal on a passed expiry is held back while the cheating manager reports time
				// cheating, or while that check is still running. In that case the old set is
				// loaded.
				if(DateTime.Now > loadDateTime && !CheatingManager.Instance().IsTimeCheating() && !CheatingManager.Instance().IsCheckingTimeCheating())
				{
					Renewal ();
					return;
				}
			}
		}
		else
		{
			Debug.Log ("Not have Key");
			Renewal ();
			return;
		}

		// Clearing first means repeated loads replace the slots rather than add to them.
		shopBlockSkills.Clear ();

		for (int i = 0; i < 3; i++) {
			ShopBlockSkill shopBlockSkill = new ShopBlockSkill ();
			if(ObscuredPrefs.GetBool (IsBlockKey (i)))
			{
				shopBlockSkill.isBlock = true;
				shopBlockSkill.blockType = (BlockType.CardType)ObscuredPrefs.GetInt (CardTypeKey (i));
			}
			else
			{
				shopBlockSkill.isBlock = false;
				shopBlockSkill.skillType = (SkillType.Type)ObscuredPrefs.GetInt (CardTypeKey (i));
			}
			shopBlockSkill.purchasedNumber = ObscuredPrefs.GetInt (CurrentPurchaseNumberKey (i));
			shopBlockSkill.index = i;
			shopBlockSkills.Add (shopBlockSkill);
		}
	}
	#endregion
}
