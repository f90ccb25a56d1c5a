/*
 * End-of-game popup for sharing a result on Twitter, Facebook or LINE for a 5-coin reward. Twitter
 * and Facebook shares report back through OnFinishedPost, which rewards only on an exact success
 * message and hides the panel either way. LINE sets lineShared and pays out when the app resumes.
 * ShouldShowPanel always returns false, so callers that consult it never show this panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

// ゲーム終了時に呼ばれるパネル
public class SocialSharePanel : MonoBehaviour
{
    [SerializeField] private Image bg;

    [SerializeField] private GameObject mainPanel;
    [SerializeField] private List<Text> allTexts;
    [SerializeField] private List<RawImage> allRawImages;
    [SerializeField] private List<Image> allImages;

    private bool lineShared;
    private bool isOnClose;

    private float showTime = 0.4f;

    void OnApplicationPause(bool isPause) {
        if (isPause) {
        }
        else {
            // The flag is cleared before paying, so a second resume gives nothing more; the panel
            // is deactivated directly rather than animated out.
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
        isOnClose = false;
        FirebaseAnalyticsLogger.LineShare("ResultSharePopup_Show");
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

    public void TwitterButtonClicked()
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();
        FirebaseAnalyticsLogger.TwitterShare("ResultSharePopup_Click");
        // The callback target is passed as the object's name and a method name string, so renaming
        // this GameObject or OnFinishedPost changes what SocialUtility is told to call.
        SocialUtility.TwitterShare(this.gameObject.name, "OnFinishedPost");
    }

    // SNSに投稿できたとき
    public void OnFinishedPost(string message)
    {
        Debug.Log("OnFinishedPost : "+message);
        // Exact match only: any other text skips the reward but still hides the panel.
        if (message == "Result: Succeed") {
            CoinManager.Instance().AddCoin(5);
            ZenneNixSoundManager.Instance().PlayID4Gold();
        }
        // Runs whatever the message was; isOnClose is not checked here.
        Hide();
    }

    public void FacebookButtonClicked()
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();
        FirebaseAnalyticsLogger.FacebookShare("ResultSharePopup_Click");
        SocialUtility.FacebookShare(this.gameObject.name, "OnFinishedPost");
    }

    public void LineButtonClicked()
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();
        FirebaseAnalyticsLogger.LineShare("ResultSharePopup_Click");
        SocialUtility.LineInvite();
        lineShared = true;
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
        return false;
    }
}
