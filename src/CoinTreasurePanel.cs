/*
 * Shows and pays a coin reward derived from the player's rating. Show writes the reward and its
 * min/max range, then grows the panel from the given origin toward mainTarget while fading in.
 * When the growth finishes, OnCompleteScale pays the coins and re-enables input. Hide is blocked
 * until then and while a hide is already running, and the object deactivates once the shrink ends.
 * GetCoin runs once for display and again for payment, so the two match as long as the rating does
 * not change before the growth ends.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class CoinTreasurePanel : MonoBehaviour 
{
    [SerializeField]
    private Image bg;

    [SerializeField]
    private GameObject mainPanel;

    [SerializeField]
    private GameObject mainOrigin;

    [SerializeField]
    private GameObject mainTarget;

    [SerializeField]
    private Text coinText;

    [SerializeField]
    private Text devideText;

    [SerializeField]
    private Text minMaxText;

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
    /// False from Show until the growth completes, and again from Hide onward; both the cancel
    /// handler and Hide check it.
    /// </summary>
    private bool touchable = true;

    public void Show(GameObject _origin)
    {
        touchable = false;

        mainOrigin = _origin;

        ObscuredInt coin = GetCoin();
        devideText.text = "/ " + CrownTreasureManager.DevideNum;
        coinText.text = coin.ToString();

        // These bounds only feed the label; GetCoin has its own 25 and 5 clamps, so both must
        // change together to keep the label correct.
        int maxCoin = 25;
        int minCoin = 5;
        minMaxText.text = "(" + I2.Loc.ScriptLocalization.TRANS4_MIN + " " + minCoin + I2.Loc.ScriptLocalization.COIN.ToLower() + ", " + I2.Loc.ScriptLocalization.TRANS4_MAX + " " + maxCoin + I2.Loc.ScriptLocalization.COIN.ToLower() + ")";
        SetAlpha(0f);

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

    private int GetCoin()
    {
        // Integer division truncates, so with a divisor of 10 a rating of 137 gives 13. Results
        // above 25 become 25 and results below 5 become 5, so a rating of 0 still pays 5.
        ObscuredInt coin = RatingManager.Instance().GetRating() / (int) CrownTreasureManager.DevideNum;
        if (coin > 25)
        {
            coin = 25;
        }

        if (coin < 5)
        {
            coin = 5;
        }

        return coin;
    }

    /// <summary>
    /// Coins are paid here, after the growth, not in Show; the amount is recomputed rather than
    /// carried over from Show.
    /// </summary>
    private void OnCompleteScale()
    {
        touchable = true;

        ObscuredInt coin = GetCoin();

        ZenneNixSoundManager.Instance().PlayID4Gold();
        CoinManager.Instance().AddCoin(coin);
    }

    private void SetAlpha(float alpha)
    {
        float currentScale = mainPanel.transform.localScale.x;
        float moveRate = (currentScale - initialScale) / (finalScale - initialScale);

        // Uses the same rate as the other panels: scale 0.05 puts the panel on the origin, 1 on
        // the target, and values in between are interpolated linearly.
        mainPanel.transform.position = Vector3.Lerp(mainOrigin.transform.position,mainTarget.transform.position,moveRate);

        {
            Color bgColor = bg.color;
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

    public void CancelButtonClicked()
    {
        // Taps before the growth finishes are ignored without playing the click sound.
        if (!touchable)
        {
            return;
        }

        ZenneNixSoundManager.Instance().PlaySoundClick();

        Hide();
    }

    public void Hide()
    {
        if (!touchable)
        {
            return;
        }

        // Cleared before the tweens start, so a second Hide during the shrink returns early; only
        // OnCompleteScale sets it back to true.
        touchable = false;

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
    /// Runs as the shrink tween's oncomplete.
    /// </summary>
    private void OnCompleteHide()
    {
        this.gameObject.SetActive(false);
    }
}
