/*
 * Offers a rewarded video ad in a popup. Show logs an analytics event, then scales the main panel
 * up from zero while SetAlpha fades every listed graphic in over 0.4 s. The movie button plays the
 * ad through AppLovinManager; on success it adds 5 coins and plays the gold sound. In either case
 * the panel is deactivated at once, without the hide animation. The close button runs the 0.2 s
 * hide animation, guarded by isOnClose.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MovieAdPanel : MonoBehaviour
{
    [SerializeField] private Image bg;

    [SerializeField] private GameObject mainPanel;
    [SerializeField] private List<Text> allTexts;
    [SerializeField] private List<RawImage> allRawImages;
    [SerializeField] private List<Image> allImages;

    private bool isOnClose;
    private float showTime = 0.4f;

    public void Show()
    {
        isOnClose = false;
        FirebaseAnalyticsLogger.Movie("MovieAdPanel_Show");
        this.SetAlpha(0);
        this.gameObject.SetActive(true);
        mainPanel.transform.localScale = Vector3.zero;
        iTween.ScaleTo(mainPanel, iTween.Hash("x", 1, "y", 1, "time", showTime, "easeType", "easeOutExpo"));
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0f, "to", 1f, "time", showTime, "onupdate", "SetAlpha"));
    }

    private void SetAlpha(float alpha)
    {
        // 背景は灰色なので、ちょい薄い感じにしたい

        Color bgColor = bg.color;
        bgColor.a = alpha * 100f / 255f;
        bg.color = bgColor;

        foreach (Text text in allTexts) {
            Color color = text.color;
            color.a = alpha;
            text.color = color;
        }
        foreach (RawImage rawImage in allRawImages) {
            Color color = rawImage.color;
            color.a = alpha;
            rawImage.color = color;
        }
        foreach (Image image in allImages) {
            Color color = image.color;
            color.a = alpha;
            image.color = color;
        }
    }

    public void Hide()
    {
        float hideTime = 0.2f;
        // The object is deactivated from OnCompleteHide only when this scale-down finishes; the
        // alpha tween runs alongside it for the same 0.2 s.
        iTween.ScaleTo(mainPanel, iTween.Hash("x", 0f, "y", 0f, "time", hideTime, "oncomplete", "OnCompleteHide", "oncompletetarget", this.gameObject));
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 1f, "to", 0f, "time", hideTime, "onupdate", "SetAlpha"));
    }

    private void OnCompleteHide()
    {
        this.gameObject.SetActive(false);
    }

    public void MovieButtonClicked()
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();
        FirebaseAnalyticsLogger.Movie("MovieAdPanel_Click");
        // Everything in this callback waits until the ad reports back; isOnClose is not set on
        // this path.
        AppLovinManager.Instance().Show(success => {
            if (success) {
                CoinManager.Instance().AddCoin(5);
                ZenneNixSoundManager.Instance().PlayID4Gold();
            }
            this.gameObject.SetActive(false);
        });
    }

    public void CloseButtonClicked()
    {
        if (isOnClose) {
            return;
        }
        isOnClose = true;

        ZenneNixSoundManager.Instance().PlaySoundClick();
        Hide();
    }

    public static bool ShouldShowPanel()
    {
        if (!AppLovinManager.Instance().IsReady()) {
            return false;
        }
        if (GameManager.Instance().isFriendBattle) {
            return false;
        }
        if (!TutorialManager.Instance().IsTutorialFinish()) {
            return false;
        }
        if (NoLimitTimeBattleManager.Instance().IsNoLimitTimeBattle(true)) {
            return false;
        }
        // Reached only when an ad is ready, the game is not a friend battle, the tutorial is
        // finished and this is not a no-limit-time battle. Random.value lies in [0, 1], so about
        // half of such calls return true.
        return UnityEngine.Random.value < 0.5f;
    }
}
