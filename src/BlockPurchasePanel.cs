/*
 * Shows a shop panel for buying one skill block with coins, then plays the reward animation for
 * what was bought. SetOrigin and SetIndex must come before Show, which reads the shop item at the
 * stored index, fills the display and grows the panel out of the origin object with iTween.
 * PurchaseButtonClicked spends the coins and passes the resulting level-up set to Get, which picks
 * one of three layouts and starts NormalAnimation. A touchable flag gates both buttons, and
 * currentCoroutine tracks the running animation so that a later purchase can stop it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BlockPurchasePanel : MonoBehaviour
{
	/// <summary>
	/// Selects the NormalAnimation sequence. Normal is used when the level did not change, New when
	/// the block reached level 1, and Levelup for any other level change.
	/// </summary>
	enum TreasureType
	{
		Normal,
		New,
		Levelup
	}
	
	[SerializeField] private Text levelText;
	[SerializeField] private Text nameText;
	[SerializeField] private Block mainBlock;
	[SerializeField] private Block preBlock;
	[SerializeField] private Block nextBlock;
	[SerializeField] private GameObject arrow;
	[SerializeField] private BlockProgressPanel blockProgress;
	[SerializeField] private GameObject levelUpIcon;
	[SerializeField] private GameObject newIcon;
	[SerializeField] private StarPanel starPanel;
	[SerializeField] private Image bg;
	[SerializeField] private GameObject mainPanel;
	[SerializeField] private BlockTreasureHeaderPanel blockTreasureHeaderPanel;
	[SerializeField] private Image coinImage;
	[SerializeField] private Text coinText;
	[SerializeField] private Text purchaseText;
	[SerializeField] private GameObject mainOrigin;
	[SerializeField] private GameObject mainTarget;
	[SerializeField] private List<Text> allTexts;
	[SerializeField] private List<RawImage> allRawImages;
	[SerializeField] private List<Image> allImages;
	[SerializeField] private CoinPurchasePopup coinPurchasePopup;
	
	/// <summary>
	/// Gates the purchase and cancel buttons and Hide. It is false while the show or hide tween
	/// runs.
	/// </summary>
	private bool touchable = true;
	/// <summary>
	/// Shop item index read by UpdatePanel and PurchaseButtonClicked. It stays -1 until SetIndex is
	/// called, so SetIndex must come before Show.
	/// </summary>
	private int treasureIndex = -1;
	private float showTime = 0.6f;
	/// <summary>
	/// Start and end scale of mainPanel. SetAlpha maps the current scale between these two onto the
	/// origin-to-target path, so the two values must differ.
	/// </summary>
	private float initialScale = 0.2f;
	private float finalScale = 1.0f;
	private bool isBgNoAlpha = false;
	/// <summary>
	/// Animation started by Get, or null when none is tracked. PurchaseButtonClicked stops it
	/// before starting another.
	/// </summary>
	private Coroutine currentCoroutine;

	public void SetOrigin(GameObject origin)
	{
		mainOrigin = origin;
	}

	public void SetIndex(int index)
	{
		treasureIndex = index;
	}

	/// <summary>
	/// Sets the backdrop straight to its full dim level, 100/255 or about 0.39 alpha, and keeps the
	/// next fade from changing it.
	/// </summary>
	public void OnBgNoAlpha()
	{
		isBgNoAlpha = true;
		var color = bg.color;
		color.a = 100.0f / 255.0f;
		bg.color = color;
	}

	void ShowStar(BlockType.CardType cardType)
	{
		starPanel.gameObject.SetActive(true);
		var rarity = BlockType.BlockRarity(cardType);
		if(rarity == BlockType.RarityType.Normal)
		{
			starPanel.ShowStar(1);
		}
		else if(rarity == BlockType.RarityType.Rare)
		{
			starPanel.ShowStar(2);
		}
		else
		{
			starPanel.ShowStar(3);
		}
	}

	/// <summary>
	/// Refreshes the price label. N0 groups digits and drops decimals, so 12500 shows as 12,500 in
	/// an English culture.
	/// </summary>
	void UpdatePanel()
	{
		var shopItem = ShopSkillBlockManager.Instance().GetItem(treasureIndex);
		coinText.text = shopItem.Coin().ToString("N0");
	}
	
	/// <summary>
	/// Previews the block at its current collection level without awarding anything, showing
	/// mainBlock only. touchable stays false until OnCompleteScale, so neither button responds
	/// during the 0.6 s grow.
	/// </summary>
	public void Show(BlockType.CardType cardType)
	{
		BlockCardTypeInfo info = BlockCollectionManager.Instance().GetBlock(cardType);
		blockTreasureHeaderPanel.SetHeaderInfo(info.Level(), cardType);
		newIcon.SetActive(false);
		levelUpIcon.SetActive(false);
		blockProgress.SetLevelUpInfo(info.GetLevelUpInfo());
		UpdatePanel();
		mainBlock.gameObject.SetActive(true);
		mainBlock.SetType(info, true);
		mainBlock.NoDragType();
		mainBlock.SetNoColor();
		preBlock.gameObject.SetActive(false);
		nextBlock.gameObject.SetActive(false);
		arrow.gameObject.SetActive(false);
		ShowStar(cardType);
		touchable = false;
		mainPanel.transform.position = mainOrigin.transform.position;
		mainPanel.transform.localScale = initialScale * Vector3.one;
		// iTween calls OnCompleteScale and SetAlpha on this object by method name, so renaming
		// either method breaks the show sequence.
		iTween.ScaleTo(mainPanel, iTween.Hash("x", finalScale, "y", finalScale, "time", showTime, "easeType", "easeOutExpo", "oncomplete", "OnCompleteScale", "oncompletetarget", gameObject));
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", showTime, "onupdate", "SetAlpha"));
	}

	/// <summary>
	/// Charges only when the real coin balance covers the price. Otherwise it plays a click and
	/// opens the coin purchase popup.
	/// </summary>
	public void PurchaseButtonClicked()
	{
		if (!touchable)
		{
			return;
		}
		var shopItem = ShopSkillBlockManager.Instance().GetItem(treasureIndex);
		if (CoinManager.Instance().GetRealCoin() >= shopItem.Coin())
		{
			if (currentCoroutine != null)
			{
				StopCoroutine(currentCoroutine);
			}
			FirebaseAnalyticsLogger.PurchaseBlock(shopItem.blockType);
			var levelupSet = BlockTreasureManager.Instance().Get(shopItem.blockType);
			Get(levelupSet);
			// The price is read before Purchased records the buy, so the coins spent match the
			// price shown at click time.
			int coin = shopItem.Coin();
			ShopSkillBlockManager.Instance().Purchased(treasureIndex);
			CoinManager.Instance().UseCoin(coin);
		}
		else
		{
			ZenneNixSoundManager.Instance().PlaySoundClick();
			coinPurchasePopup.Show(true);
		}
	}

	/// <summary>
	/// Shows a purchase result. When the level changes to anything other than 1, the old and new
	/// blocks appear side by side with an arrow in place of mainBlock. A block that was at level 0
	/// shows as LV 1 in the header.
	/// </summary>
	public void Get(BlockTreasureManager.BlockLevelupSet set)
	{
		currentCoroutine = null;
		touchable = false;
		StartCoroutine(PlayTreasureMusic(set.after.cardType));
		BlockCardTypeInfo info = set.after;
		blockTreasureHeaderPanel.SetHeaderInfo(set.before.Level() != 0 ? set.before.Level() : 1, info.cardType);
		blockTreasureHeaderPanel.Show(true);
		if (set.after.Level() == set.before.Level())
		{
			blockProgress.SetLevelUpInfo(set.before.GetLevelUpInfo());
			levelUpIcon.SetActive(false);
			newIcon.SetActive(false);
			mainBlock.gameObject.SetActive(true);
			mainBlock.SetType(info, true);
			mainBlock.NoDragType();
			mainBlock.SetNoColor();
			preBlock.gameObject.SetActive(false);
			nextBlock.gameObject.SetActive(false);
			arrow.SetActive(false);
			currentCoroutine = StartCoroutine(NormalAnimation(set, TreasureType.Normal));
		}
		else if (set.after.Level() == 1)
		{
			blockProgress.SetLevelUpInfo(0, BlockCardTypeInfo.LevelUpExp(1));
			levelUpIcon.SetActive(false);
			newIcon.SetActive(true);
			mainBlock.gameObject.SetActive(true);
			mainBlock.SetType(info, true);
			mainBlock.NoDragType();
			mainBlock.SetNoColor();
			preBlock.gameObject.SetActive(false);
			nextBlock.gameObject.SetActive(false);
			arrow.SetActive(false);
			currentCoroutine = StartCoroutine(NormalAnimation(set, TreasureType.New));
		}
		else
		{
			blockProgress.SetLevelUpInfo(set.before.GetLevelUpInfo());
			levelUpIcon.SetActive(true);
			newIcon.SetActive(false);
			mainBlock.gameObject.SetActive(false);
			preBlock.gameObject.SetActive(true);
			preBlock.SetType(set.before, true);
			preBlock.NoDragType();
			preBlock.SetNoColor();
			nextBlock.gameObject.SetActive(true);
			nextBlock.SetType(set.after, true);
			nextBlock.NoDragType();
			nextBlock.SetNoColor();
			float beforeScalingSize = BlockSizeUtility.ScalingSize(set.before);
			float afterScalingSize = BlockSizeUtility.ScalingSize(set.after);
			// Enlarges the new shape when it would draw smaller than the old one. For example, a
			// before size of 1.2 and an after size of 0.6 scale nextBlock by 2.0.
			if (afterScalingSize < beforeScalingSize)
			{
				nextBlock.ShapeScaling(beforeScalingSize / afterScalingSize);
			}
			arrow.SetActive(true);
			currentCoroutine = StartCoroutine(NormalAnimation(set, TreasureType.Levelup));
		}
		touchable = true;
	}

	IEnumerator PlayTreasureMusic(BlockType.CardType cardType)
	{
		yield return new WaitForSeconds(0.0f);
		var rarity = BlockType.BlockRarity(cardType);
		if (rarity == BlockType.RarityType.Normal)
		{
			ZenneNixSoundManager.Instance().PlayID22_TreasureLv1();
		}
		else if (rarity == BlockType.RarityType.Rare)
		{
			ZenneNixSoundManager.Instance().PlayID24_TreasureLv2();
		}
		else
		{
			ZenneNixSoundManager.Instance().PlayID23_TreasureLv3();
		}
	}
	
	/// <summary>
	/// Waits one frame first. For Normal and Levelup, the progress bar animates before the header
	/// icon; for New, the icon pops in first. Levelup updates the header level only after its
	/// icon's 0.33 s pop. At the end the buttons are re-enabled, the price is refreshed and the
	/// coroutine handle is cleared.
	/// </summary>
	IEnumerator NormalAnimation(BlockTreasureManager.BlockLevelupSet levelupSet, TreasureType type)
	{
		levelUpIcon.gameObject.SetActive(false);
		newIcon.gameObject.SetActive(false);
		yield return new WaitForSeconds(0.0f);
		if (type != TreasureType.New)
		{
			blockProgress.ShowLevelUpAnimation(levelupSet);
			yield return new WaitForSeconds(0.33f);
		}
		if (type == TreasureType.New)
		{
			blockTreasureHeaderPanel.ShowNewIcon();
			yield return new WaitForSeconds(0.33f);
		}
		else if (type == TreasureType.Levelup)
		{
			blockTreasureHeaderPanel.ShowLevelUpIcon();
			yield return new WaitForSeconds(0.33f);
			blockTreasureHeaderPanel.SetHeaderInfo(levelupSet.after.Level(), levelupSet.after.cardType);
		}
		if (type == TreasureType.New)
		{
			blockProgress.ShowLevelUpAnimation(levelupSet);
			yield return new WaitForSeconds(0.33f);
		}
		touchable = true;
		UpdatePanel();
		currentCoroutine = null;
	}

	void OnCompleteScale()
	{
		touchable = true;
		isBgNoAlpha = false;
	}

	/// <summary>
	/// Driven by the alpha tweens in Show and Hide, but position follows scale rather than alpha.
	/// At scale 0.6 the blend is (0.6 - 0.2) / (1.0 - 0.2) = 0.5, which places the panel halfway
	/// from origin to target. The backdrop peaks at 100/255 alpha, while the listed texts, the
	/// listed images and all three blocks take the full value.
	/// </summary>
	void SetAlpha(float alpha)
	{
		float scale = mainPanel.transform.localScale.x;
		float blend = (scale - initialScale) / (finalScale - initialScale);
		mainPanel.transform.position = Vector3.Lerp(mainOrigin.transform.position, mainTarget.transform.position, blend);
		if (!isBgNoAlpha)
		{
			var color = bg.color;
			color.a = alpha * 100.0f / 255.0f;
			bg.color = color;
		}
		foreach (var text in allTexts)
		{
			var color = text.color;
			color.a = alpha;
			text.color = color;
		}

		foreach (var rawImage in allRawImages)
		{
			var color = rawImage.color;
			color.a = alpha;
			rawImage.color = color;
		}

		foreach (var image in allImages)
		{
			var color = image.color;
			color.a = alpha;
			image.color = color;
		}
		mainBlock.SetAlpha(alpha);
		preBlock.SetAlpha(alpha);
		nextBlock.SetAlpha(alpha);
	}

	IEnumerator SetTouchable()
	{
		yield return new WaitForSeconds(1.0f);
		touchable = true;
	}

	public void CancelButtonClicked()
	{
		if (!touchable)
		{
			return;
		}
		ZenneNixSoundManager.Instance().PlaySoundClick();
		Hide();
	}

	/// <summary>
	/// Shrinks the panel toward the origin and fades it out over 0.2 s. touchable stays false, so
	/// repeat calls are ignored until OnCompleteHide deactivates the object.
	/// </summary>
	public void Hide()
	{
		if (!touchable)
		{
			return;
		}
		touchable = false;
		float time = 0.2f;
		iTween.ScaleTo(mainPanel, iTween.Hash("x", initialScale, "y", initialScale, "time", time, "oncomplete", "OnCompleteHide", "oncompletetarget", gameObject));
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", time, "onupdate", "SetAlpha"));
	}

	void OnCompleteHide()
	{
		gameObject.SetActive(false);
	}
}
