/*
 * Wraps the coin purchase panel in a popup. Show chooses between the normal title and a "need
 * coins" message, refreshes the rows, activates itself, and grows the panel from mainOrigin toward
 * mainTarget while fading in. Hide reverses this in 0.2 s and deactivates the object when the
 * shrink completes. SetAlpha, called by the fade tween, also places the panel according to its
 * current scale, so the movement tracks the scale tween.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CoinPurchasePopup : MonoBehaviour 
{
    [SerializeField]
    private CoinPurchasePanel coinPurchasePanel;

    [SerializeField]
    private Image bg;

    [SerializeField]
    private Text titleText;

    [SerializeField]
    private Text coinPleaseText;

    [SerializeField]
    private GameObject mainPanel;

    [SerializeField]
    private GameObject mainOrigin;

    [SerializeField]
    private GameObject mainTarget;

    [SerializeField]
    private List<Text> allTexts;

    [SerializeField]
    private List<RawImage> allRawImages;

    [SerializeField]
    private List<Image> allImages;

    private float showTime         = 0.4f;
    private float initialScale     = 0.05f;
    private float finalScale       = 1f;

    /// <summary>
    /// Set by the first cancel tap and cleared by Show, so repeated taps start only one hide.
    /// </summary>
    private bool isOnClose = false;

    public void CancelButtonClicked()
    {
        if (isOnClose)
        {
            return;
        }

        isOnClose = true;

        ZenneNixSoundManager.Instance().PlaySoundClick();
        Hide();
    }

    /// <summary>
    /// When isCoinPlease is true, coinPleaseText is shown instead of titleText; exactly one of the
    /// two is active.
    /// </summary>
    public void Show(bool isCoinPlease = false)
    {
        isOnClose = false;

        SetAlpha(0f);


        titleText.gameObject.SetActive(!isCoinPlease);
        coinPleaseText.gameObject.SetActive(isCoinPlease);

        // The rows are refreshed before the popup becomes visible, so prices and the video row's
        // state are current when it appears.
        coinPurchasePanel.UpdatePanel();

        this.gameObject.SetActive(true);

        mainPanel.transform.position = mainOrigin.transform.position;
        mainPanel.transform.localScale = initialScale * Vector3.one;
        iTween.ScaleTo(mainPanel, iTween.Hash(
            "x", finalScale,
            "y", finalScale,
            "time", showTime,
            "easeType", "easeOutExpo",
            "oncomplete", "OnCompleteScale",
            "oncompletetarget", this.gameObject));

        iTween.ValueTo(this.gameObject, iTween.Hash(
            "from", 0f,
            "to", 1f,
            "time", showTime,
            "onupdate", "SetAlpha"));
    }

    private void SetAlpha(float alpha)
    {
        float currentScale = mainPanel.transform.localScale.x;
        // With scale running 0.05→1, a scale of 0.05 gives rate 0 (origin), 1 gives rate 1
        // (target), and 0.525 gives 0.5 (halfway).
        float devideRate = (currentScale - initialScale) / (finalScale - initialScale);

        mainPanel.transform.position = Vector3.Lerp(mainOrigin.transform.position,mainTarget.transform.position,devideRate);

        {
            Color bgColor = bg.color;
            // The backdrop tops out at 100/255 opacity; the listed texts and images go to full
            // alpha.
            bgColor.a = alpha * 100f / 255f;
            bg.color = bgColor;
            foreach (Text text in allTexts)
            {
                Color textColor = text.color;
                textColor.a = alpha;
                text.color = textColor;
            }

            foreach (RawImage rawImage in allRawImages)
            {
                Color rawImageColor = rawImage.color;
                rawImageColor.a = alpha;
                rawImage.color = rawImageColor;
            }

            foreach (Image image in allImages)
            {
                Color imageColor = image.color;
                imageColor.a = alpha;
                image.color = imageColor;
            }
        }
    }

    public void Hide()
    {
        float time = 0.2f;

        iTween.ScaleTo(mainPanel, iTween.Hash(
            "x", initialScale,
            "y", initialScale,
            "time", time,
            "oncomplete", "OnCompleteHide",
            "oncompletetarget", this.gameObject));

        iTween.ValueTo(this.gameObject, iTween.Hash(
            "from", 1f,
            "to", 0f,
            "time", time,
            "onupdate", "SetAlpha"));
    }

    /// <summary>
    /// Runs as the shrink tween's oncomplete, so the popup stays active until the shrink ends.
    /// </summary>
    private void OnCompleteHide()
    {
        this.gameObject.SetActive(false);
    }
}
