/*
 * A popup that grants a fixed gift of 150 coins. Show writes the amount, activates the panel and
 * scales it up from zero while fading in. The get button adds the coins, plays a sound and calls
 * Hide, which shrinks and fades out before deactivating. isOnClose blocks a second grant from
 * repeated taps until Show runs again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoinPresentPanel : MonoBehaviour 
{
    private int presentCoin = 150;

    [SerializeField]
    private Text coinText;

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
    private bool isOnClose = false;

    public void Show()
    {
        isOnClose = false;

        // "N0" uses the culture's group separators and no decimals, so 150 prints as 150 and 1500
        // as 1,500 in English.
        coinText.text = presentCoin.ToString("N0");

        SetAlpha(0f);

        this.gameObject.SetActive(true);
        mainPanel.transform.localScale = Vector3.zero;
        iTween.ScaleTo(mainPanel, iTween.Hash(
            "x", 1,
            "y", 1,
            "time", showTime,
            "easeType", "easeOutExpo"));

        iTween.ValueTo(this.gameObject, iTween.Hash(
            "from", 0f,
            "to", 1f,
            "time", showTime,
            "onupdate", "SetAlpha"));
    }

    private void SetAlpha(float alpha)
    {
        Color bgColor = bg.color;
        // The backdrop reaches at most 100/255 opacity, while every listed text and image goes to
        // full alpha.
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

    private void Hide()
    {
        float time = 0.2f;

        iTween.ScaleTo(mainPanel, iTween.Hash(
            "x", 0f,
            "y", 0f,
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
    /// Runs as the shrink tween's oncomplete, after the panel has reached zero scale.
    /// </summary>
    private void OnCompleteHide()
    {
        this.gameObject.SetActive(false);
    }

    public void GetButtonClicked()
    {
        if (isOnClose)
        {
            return;
        }

        // Set before AddCoin, so the gift is paid once per Show.
        isOnClose = true;

        ZenneNixSoundManager.Instance().PlayID4Gold();
        CoinManager.Instance().AddCoin(presentCoin);
        Hide();
    }
}
