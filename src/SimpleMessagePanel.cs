/*
 * Shows a short message in a popup that grows out of one point and travels to another. Show sets
 * the text, places the main panel at origin with a small scale, then tweens scale and alpha to 1
 * over 0.4 s. SetAlpha runs on each frame of the alpha tween and also derives the position from
 * the current scale, so the movement follows the scale curve. OK plays a click and runs the 0.2 s
 * shrink and fade, after which the object is deactivated.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// ちょっとしたメッセージパネル
// 特定の状況で戦力外通知がでたり、ランクがあがったり
public class SimpleMessagePanel : MonoBehaviour
{
    [SerializeField] private GameObject mainPanel;
    [SerializeField] private GameObject origin;
    [SerializeField] private GameObject target;
    [SerializeField] private Image bg;
    [SerializeField] private Text messageText;

    [SerializeField] private List<Text> allTexts;
    [SerializeField] private List<Image> allImages;
    private float showTime = 0.4f;

    /// <summary>
    /// Only x is read when computing the position ratio; this two-argument constructor leaves z at
    /// 0.
    /// </summary>
    private Vector3 initialScale = new Vector3(0.1f, 0.05f);
    private float finalScale = 1f;

    // 表示
    // あまり考えずにiTweenを組み込んだ
    public void Show(string text)
    {
        messageText.text = text;
        this.SetAlpha(0);
        this.gameObject.SetActive(true);

        mainPanel.transform.position = origin.transform.position;
        mainPanel.transform.localScale = initialScale;
        iTween.ScaleTo(mainPanel, iTween.Hash("x", finalScale, "y", finalScale, "time", showTime, "easeType", "easeOutExpo"));
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0f, "to", 1f, "time", showTime, "onupdate", "SetAlpha"));
    }

    public void Hide()
    {
        float hideTime = 0.2f;
        iTween.ScaleTo(mainPanel, iTween.Hash("x", 0f, "y", 0f, "time", hideTime, "oncomplete", "OnCompleteHide", "oncompletetarget", this.gameObject));
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 1f, "to", 0f, "time", hideTime, "onupdate", "SetAlpha"));
    }

    // Hideしたあとに、非表示にする
    private void OnCompleteHide()
    {
        this.gameObject.SetActive(false);
    }

    // 位置と透明度をセットする
    // 位置もセットしている
    // 逆にしてもよかったけど、まあ大差ないかなと
    private void SetAlpha(float alpha)
    {
        float scale = mainPanel.transform.localScale.x;
        // Maps scale from 0.1..1 onto 0..1, so at scale 0.55 the ratio is 0.5, halfway from origin
        // to target. While hiding, scale falls below 0.1 and the ratio goes negative; Vector3.Lerp
        // clamps it, so the panel ends at origin.
        float ratio = (scale - this.initialScale.x)/ (this.finalScale - this.initialScale.x);
        mainPanel.transform.position = Vector3.Lerp(origin.transform.position, target.transform.position, ratio);

        // 背景は灰色なので、ちょい薄い感じにしたい
        Color bgColor = bg.color;
        bgColor.a = alpha * 100f/255f;
        bg.color = bgColor;

        foreach (Text text in allTexts) {
            Color color = text.color;
            color.a = alpha;
            text.color = color;
        }
        foreach (Image image in allImages) {
            Color color = image.color;
            color.a = alpha;
            image.color = color;
        }
    }

    // OKボタンを押した時の挙動
    public void OKButtonClicked()
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();
        Hide();
    }
}
