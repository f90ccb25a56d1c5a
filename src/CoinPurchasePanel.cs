/*
 * Lists the coin packs and handles acquiring them: row 0 is a rewarded video and the other rows
 * are store purchases. A video pays out only when the ad timer allows it, the ad is ready and the
 * ad callback reports success. Music stops for the ad and resumes in its callback. A purchase
 * opens the alert panel in its waiting state, and the store callbacks then switch it to complete,
 * failed or canceled.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CoinPurchasePanel : MonoBehaviour 
{
    [SerializeField]
    private List<CoinRowPanel> coinRowPanels = new List<CoinRowPanel>();

    [SerializeField]
    private PurhcaseAlertPanel purchaseAlertPanel;

    [SerializeField]
    private Button tokuteisyoutorihikiButton;

    public void UpdatePanel()
    {
        foreach (CoinRowPanel panel in coinRowPanels)
        {
            panel.UpdatePanel();
        }

        // The extra legal-notice button is shown only when the device language is Japanese.
        this.tokuteisyoutorihikiButton.gameObject.SetActive(Application.systemLanguage == SystemLanguage.Japanese);
    }

    public void MovieButtonClicked()
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();

        // Both checks return quietly after the click sound, so a tap while no ad can play does
        // nothing else.
        if (!AdsTimeManager.Instance().IsAdsShownable())
        {
            return;
        }

        if (!AppLovinManager.Instance().IsReady())
        {
            return;
        }

        ZenneNixSoundManager.Instance().StopMusic();

        FirebaseAnalyticsLogger.Movie("CoinPurchasePanel_Click");

        AdsTimeManager.Instance().Show();

        AppLovinManager.Instance().Show(success => {
            ZenneNixSoundManager.Instance().PlayNormalMusic();

            if (success)
            {
                // The video reward is the coin amount of entry 0, the video row.
                CoinManager.Instance().AddCoin(PurchaseMeta.CoinNumber(0));
                ZenneNixSoundManager.Instance().PlayID4Gold();
            }
        });
    }

    public void PurchaseButtonClicked(int index)
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();

        purchaseAlertPanel.Show();

        PurchaseManager.Instance().PurchaseCoin(index, () => {

            // A successful purchase also turns ads off, before the coins are added.
            NoAdsManager.Instance().NoShowAds();

            // Purchase index i pays CoinNumber(i+1) because coin entry 0 belongs to the video row;
            // purchase index 0 is row 1.
            CoinManager.Instance().AddChargeCoin(PurchaseMeta.CoinNumber(index+1));
            ZenneNixSoundManager.Instance().PlayID4Gold();

            purchaseAlertPanel.CompletePurchase(() => {
                ZenneNixSoundManager.Instance().PlaySoundClick();
            });

        }, () => {

            purchaseAlertPanel.FailedPurchase();

        }, () => {
            
            purchaseAlertPanel.CanceledPurchase();

        });
    }

    /// <summary>
    /// This and the next handler open the same page in the external browser after the click sound.
    /// </summary>
    public void SkinKessaihouLawButtonClicked()
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();
        Application.OpenURL("http://www.company.example/product/law/");
    }

    public void TokuteiSyouTorihikiLawButtonClicked()
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();
        Application.OpenURL("http://www.company.example/product/law/");
    }

}
