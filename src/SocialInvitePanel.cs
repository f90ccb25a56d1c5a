/*
 * End-of-game popup that invites friends through Facebook or LINE for a 5-coin reward. Show logs
 * analytics and fades and scales the panel in; Hide reverses that and deactivates the object when
 * the shrink ends. The Facebook path rewards and hides from the invite callback. The LINE path
 * only sets lineShared, and the reward is granted in OnApplicationPause when the app resumes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System;

// ゲーム終了時に呼ばれるパネル
public class SocialInvitePanel : MonoBehaviour
{
    [SerializeField] private Image bg;

    [SerializeField] private GameObject mainPanel;
    [SerializeField] private List<Text> allTexts;
    [SerializeField] private List<RawImage> allRawImages;
    [SerializeField] private List<Image> allImages;

    private float showTime = 0.4f;
    /// <summary>
    /// Set when a LINE invite starts and consumed on the next resume, so several presses before
    /// returning still pay only once.
    /// </summary>
    private bool lineShared;

    void OnApplicationPause(bool isPause) {
        if (isPause) {
        }
        else {
            // Only the resume case acts. The flag is cleared before the reward, so later resumes
            // pay nothing, and the panel is deactivated directly without the hide animation.
            if (lineShared) {
                lineShared = false;
                CoinManager.Instance().AddCoin(5);
                ZenneNixSoundManager.Instance().PlayID4Gold();
                this.gameObject.SetActive(false);
            }
        }
    }

    public void Show()
    {
        FirebaseAnalyticsLogger.FacebookInvite("ResultInvitePopup_Show");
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

        foreach (Text someText in allTexts) {
            Color someColor = someText.color;
            someColor.a = alpha;
            someText.color = someColor;
        }
        foreach (RawImage someRawImage in allRawImages) {
            Color someColor = someRawImage.color;
            someColor.a = alpha;
            someRawImage.color = someColor;
        }
        foreach (Image someImage in allImages) {
            Color someColor = someImage.color;
            someColor.a = alpha;
            someImage.color = someColor;
        }
    }

    public void Hide()
    {
        float hideTime = 0.2f;
        iTween.ScaleTo(mainPanel, iTween.Hash("x", 0f, "y", 0f, "time", hideTime, "oncomplete", "OnCompleteHide", "oncompletetarget", this.gameObject));
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 1f, "to", 0f, "time", hideTime, "onupdate", "SetAlpha"));
    }

    private void OnCompleteHide()
    {
        this.gameObject.SetActive(false);
    }

    public void FacebookButtonClicked()
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();
        FirebaseAnalyticsLogger.FacebookInvite("ResultInvitePopup_Click");
        // The reward and the hide happen only if SocialUtility invokes this callback.
        SocialUtility.FacebookInvite(() => {
            CoinManager.Instance().AddCoin(5);
            ZenneNixSoundManager.Instance().PlayID4Gold();
            this.Hide();
        });
    }

    public void LineButtonClicked()
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();
        FirebaseAnalyticsLogger.LineShare("ResultInvitePopup_Click");
        SocialUtility.LineInvite();
        lineShared = true;
    }

    public void CloseButtonClicked()
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();
        Hide();
    }

    public static bool ShouldShowPanel()
    {
        if (GameManager.Instance().isFriendBattle) {
            return false;
        }
        if (!TutorialManager.Instance().IsTutorialFinish()) {
            return false;
        }
        if (!SocialUtility.IsPossibleFacebookInvite()) {
            return false;
        }
        // Once the game-state and Facebook checks pass, Random.value < 0.03 shows the panel on
        // about 3 of every 100 calls.
        if (UnityEngine.Random.value < 0.03f) {
            return true;
        }
        return false;
    }
}
