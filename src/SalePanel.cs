/*
 * Offers a sale pack in a popup that scales and fades in and out. ShouldShowPanel decides whether
 * to offer one, and Show fills the texts for the given sale type and starts the entry animation.
 * PurchaseButtonClicked runs the store purchase. On success it removes ads, grants coins and
 * records the sale, then closes the panel. The isOnClose flag is cleared by Show and set by the
 * close button, so both buttons ignore taps while the panel closes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SalePanel : MonoBehaviour
{
	[SerializeField]
	private Text titleText;
	[SerializeField]
	private Text subTitleText;
	[SerializeField]
	private Text conditionText;
	[SerializeField]
	private Text condition2Text;
	[SerializeField]
	private Text coinText;
	[SerializeField]
	private Text priceText;
	[SerializeField]
	private PurhcaseAlertPanel purchaseAlertPanel;
	[SerializeField]
	private Image bg;
	[SerializeField]
	private GameObject mainPanel;
	[SerializeField]
	private List<Text> allTexts;
	[SerializeField]
	private List<RawImage> allRawImages;
	[SerializeField]
	private List<Image> allImages;

	private float showTime = 0.4f;
	private SaleManager.SaleType currentSaleType;
	private bool isOnClose;

	/// <summary>
	/// Returns true only when the store is initialized, a sale is available, it isn't a friend
	/// battle, the tutorial is done, the win streak is 0, and a 20% random roll succeeds.
	/// </summary>
	public bool ShouldShowPanel()
	{
		if (PurchaseManager.Instance() == null || !PurchaseManager.Instance().IsInitialized())
		{
			return false;
		}
		if (SaleManager.Instance().ShouldBuyType() == SaleManager.SaleType.None)
		{
			return false;
		}

		if (GameManager.Instance().isFriendBattle)
		{
			return false;
		}

		if (!TutorialManager.Instance().IsTutorialFinish())
		{
			return false;
		}

		if (RecordManager.Instance().StraightVictory == 0 && UnityEngine.Random.value < 0.2f)
		{
			return true;
		}

		return false;
	}

	public void Show(SaleManager.SaleType saleType)
	{
		FirebaseAnalyticsLogger.SalesPack("Show_" + saleType);

		currentSaleType = saleType;
		titleText.text = SaleManager.Instance().Title(saleType);
		subTitleText.text = SaleManager.Instance().SubTitle(saleType);
		conditionText.text = SaleManager.Instance().Condition(saleType);
		condition2Text.text = SaleManager.Instance().Condition2(saleType);
		priceText.text = SaleManager.Instance().Price(saleType);
		coinText.text = SaleManager.Instance().Coin(saleType).ToString("N0");
		isOnClose = false;

		FirebaseAnalyticsLogger.SalesPack("Show");
		
		// The panel starts transparent at zero scale, then grows with easeOutExpo and fades in
		// over 0.4 seconds. iTween calls SetAlpha by name.
		SetAlpha(0);
		gameObject.SetActive(true);
		mainPanel.transform.localScale = Vector3.zero;

		iTween.ScaleTo(mainPanel, iTween.Hash("x", 1, "y", 1, "time", showTime, "easeType", "easeOutExpo"));
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", showTime, "onupdate", "SetAlpha"));
	}

	private void SetAlpha(float alpha)
	{
		var color = bg.color;
		// The backdrop peaks at 100/255 opacity: alpha 1 gives about 0.39, and alpha 0.5 gives
		// about 0.2. Every listed text and image uses the alpha unchanged.
		color.a = alpha * 100 / 255;
		bg.color = color;

		foreach (var text in allTexts)
		{
			var c = text.color;
			c.a = alpha;
			text.color = c;
		}

		foreach (var rawImage in allRawImages)
		{
			var c = rawImage.color;
			c.a = alpha;
			rawImage.color = c;
		}

		foreach (var image in allImages)
		{
			var c = image.color;
			c.a = alpha;
			image.color = c;
		}
	}

	public void Hide()
	{
		float time = 0.2f;

		// The scale tween runs on mainPanel, so oncompletetarget sends OnCompleteHide to this
		// object, which deactivates it after 0.2 seconds.
		iTween.ScaleTo(mainPanel, iTween.Hash("x", 0f, "y", 0f, "time", time, "oncomplete", "OnCompleteHide", "oncompletetarget",gameObject));
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", time, "onupdate", "SetAlpha"));
	}

	private void OnCompleteHide()
	{
		gameObject.SetActive(false);
	}

	public void PurchaseButtonClicked()
	{
		if (isOnClose)
		{
			return;
		}
		ZenneNixSoundManager.Instance().PlaySoundClick();

		purchaseAlertPanel.Show();
		// On success, the coins for the sale type are added and the sale is recorded, and closing
		// the alert hides the panel. Failure and cancel only update the alert.
		PurchaseManager.Instance().PurchaseSale(currentSaleType,
			completePurchaseCallback: () =>
			{
				//おこづかい、シーズンパス、たくさんおこづかいチャージを購入 : 広告非表示になる
				NoAdsManager.Instance().NoShowAds();

				CoinManager.Instance().AddChargeCoin(SaleManager.Instance().Coin(currentSaleType));
				SaleManager.Instance().Buy(currentSaleType);
				ZenneNixSoundManager.Instance().PlayID4Gold();
				purchaseAlertPanel.CompletePurchase(
					() =>
					{
						ZenneNixSoundManager.Instance().PlaySoundClick();
						Hide();
					});

			},
			failedPurchaseCallback: () =>
			{
				purchaseAlertPanel.FailedPurchase();
			},
			canceledPurchaseCallback: () =>
			{
				purchaseAlertPanel.CanceledPurchase();
			}
			);
	}

	public void CloseButtonClicked()
	{
		if (isOnClose)
		{
			return;
		}

		// Set before Hide so repeat taps on either button do nothing while the panel closes.
		isOnClose = true;
		ZenneNixSoundManager.Instance().PlaySoundClick();
		Hide();
	}
}
