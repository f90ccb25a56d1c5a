/*
 * Prompts the player to review the app. Show logs an analytics event and fades and scales the
 * panel in over 0.4 s; Hide reverses that over 0.2 s and deactivates the object at the end. A
 * RatedKey entry in ObscuredPrefs marks the prompt as done and is written by both the review
 * button and the never-show button. Once it exists, ShouldShowReviewPanel returns false. The close
 * button only hides, so the prompt can return.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

// レビュー誘導パネル
public class ReviewPanel : MonoBehaviour
{
    public const string AppId = "com.zennenix.monotone";
    /// <summary>
    /// IsRated checks only whether this key is present, never its value.
    /// </summary>
    const string RatedKey = "RatedKey";

    private float showTime = 0.4f;

    // 表示関係
    [SerializeField] private Image bg;

    [SerializeField] private GameObject mainPanel;
    [SerializeField] private List<Text> allTexts;
    [SerializeField] private List<RawImage> allRawImages;
    [SerializeField] private List<Image> allImages;

    private bool isOnClose;

    public void Show()
    {
        isOnClose = false;
        FirebaseAnalyticsLogger.Review("ReviewPanel_Show");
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
        iTween.ScaleTo(mainPanel, iTween.Hash("x", 0f, "y", 0f, "time", hideTime, "oncomplete", "OnCompleteHide", "oncompletetarget", this.gameObject));
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 1f, "to", 0f, "time", hideTime, "onupdate", "SetAlpha"));
    }

    private void OnCompleteHide()
    {
        this.gameObject.SetActive(false);
    }

    public void ReviewButtonClicked()
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();
        FirebaseAnalyticsLogger.Review("ReviewPanel_Review");
        Rate();
        // Deactivates immediately, skipping the hide animation.
        this.gameObject.SetActive(false);
    }

    // もう見ないボタン
    public void NeverShowButtonClicked()
    {
        if (isOnClose) {
            return;
        }
        isOnClose = true;

        ZenneNixSoundManager.Instance().PlaySoundClick();
        FirebaseAnalyticsLogger.Review("ReviewPanel_NeverShow");
        ObscuredPrefs.SetInt(RatedKey, 1);
        Hide();
    }

    // バツボタン
    public void CloseButtonClicked()
    {
        if (isOnClose) {
            return;
        }
        isOnClose = true;

        ZenneNixSoundManager.Instance().PlaySoundClick();
        Hide();
    }

    // パネルを表示するかどうかの判定
    public static bool ShouldShowReviewPanel() {
        if (IsRated()) {
            return false;
        }
        if (GameManager.Instance().isFriendBattle) {
            return false;
        }
        // Needs a current win streak and a total win count that is a multiple of 10. For example,
        // 20 wins with a streak of 1 returns true, while 19 or 21 wins returns false.
        if (RecordManager.Instance().StraightVictory > 0 && RecordManager.Instance().TotalVictoryNumber() % 10 == 0) {
            return true;
        }
        return false;
    }

    // レート済みかどうか
    private static bool IsRated()
    {
        return ObscuredPrefs.HasKey(RatedKey);
    }

    public static void Rate()
    {
        ObscuredPrefs.SetInt(RatedKey, 1);
        // The key is written before the store page opens, so the prompt stays off even if the
        // player never leaves a review.
        Application.OpenURL("https://play.google.com/store/apps/details?id="+AppId);
    }
}
