/*
 * One row of the coin shop. Row 0 is the rewarded-video row and refreshes every frame from Update.
 * It turns green with a movie label when an ad can play, and gray with an mm:ss countdown while
 * the ad timer blocks it. Other rows show the pack's coin count and, once the purchase manager is
 * initialized, its localized price; until then their buy button is hidden.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class CoinRowPanel : MonoBehaviour 
{
    /// <summary>
    /// 0 marks the video row; a row n of 1 or more maps to PurchaseID.CoinId(n−1) and
    /// PurchaseMeta.CoinNumber(n).
    /// </summary>
    public int index;

    [SerializeField]
    private Text coinNumberText;

    [SerializeField]
    private Text priceText;

    [SerializeField]
    private Button purchaseButton;

    [SerializeField]
    private Image purchaseColorImage;

    [SerializeField]
    private Image movieCoverImage;

    [SerializeField]
    private Text noAdsText;


    void Update()
    {
        ShowMoviePanel();
    }

    private void ShowMoviePanel()
    {
        // Update calls this every frame on every row, but only row 0 goes past this check.
        if(index != 0) return;
        if (AdsTimeManager.Instance().IsAdsShownable() && AppLovinManager.Instance().IsReady())
        {
            purchaseColorImage.color = ColorUtility.GreenColor();
            priceText.text = I2.Loc.ScriptLocalization.MOVIE;
            this.movieCoverImage.gameObject.SetActive(true);
            this.priceText.gameObject.SetActive(false);
        }
        else
        {
            purchaseColorImage.color = ColorUtility.GrayColor4();

            if (!AdsTimeManager.Instance().IsAdsShownable())
            {
                // Only the minute and second parts are printed, so 7 min 5 s left shows as 07:05;
                // the hour part does not appear.
                TimeSpan restShownTime = AdsTimeManager.Instance().NextShownableTime();
                priceText.text = restShownTime.Minutes.ToString("00") + ":" + restShownTime.Seconds.ToString("00");
                this.movieCoverImage.gameObject.SetActive(false);
                this.priceText.gameObject.SetActive(true);
            }
            else
            {
                // The timer allows an ad but none is ready, so the row stays gray yet shows the
                // movie cover in place of a countdown.
                priceText.text = I2.Loc.ScriptLocalization.MOVIE;
                this.movieCoverImage.gameObject.SetActive(true);
                this.priceText.gameObject.SetActive(false);
            }
        }
    }

    public void UpdatePanel()
    {
        coinNumberText.text = PurchaseMeta.CoinNumber(index).ToString("N0");

        if (index == 0)
        {
            ShowMoviePanel();
        }
        else
        {
            // noAdsText is optional; when it is assigned, it shows while ads are still enabled.
            if (this.noAdsText != null)
            {
                noAdsText.gameObject.SetActive(NoAdsManager.Instance().IsShouldShowAds());
            }
            
            // The first check uses Unity's object-to-bool conversion, so a missing or destroyed
            // manager counts as false.
            if (PurchaseManager.Instance() && PurchaseManager.Instance().IsInitialized())
            {
                PurchaseMeta meta = PurchaseManager.Instance().metaDic[PurchaseID.CoinId(index - 1)];

                this.purchaseButton.gameObject.SetActive(true);
                priceText.text = meta.localizePrice;
            }
            else
            {
                this.purchaseButton.gameObject.SetActive(false);
            }
        }
    }
}
