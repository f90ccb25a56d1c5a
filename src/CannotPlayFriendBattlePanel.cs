/*
 * Pops up a modal panel. Show hides every listed graphic, activates the object and runs two 0.4 s
 * iTween animations together: one scales the main panel up from zero and one drives SetAlpha from
 * 0 to 1. The OK button plays a click and runs the reverse 0.2 s animations. The object is
 * deactivated only when the scale-down completes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class CannotPlayFriendBattlePanel : MonoBehaviour
{
    [SerializeField] private Image bg;

    [SerializeField] private GameObject mainPanel;
    [SerializeField] private List<Text> allTexts;
    [SerializeField] private List<RawImage> allRawImages;
    [SerializeField] private List<Image> allImages;

    /// <summary>
    /// Set on the first OK press and cleared only by Show, so further presses during the hide
    /// animation do nothing.
    /// </summary>
    private bool isOnClose;

    private float showTime = 0.4f;

    public void Show()
    {
        isOnClose = false;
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
        // The background reaches at most 100/255 ≈ 0.39 alpha: about 0.39 at alpha 1 and about 0.2
        // at alpha 0.5. Every other graphic takes alpha unchanged.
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

    private void Hide()
    {
        float hideTime = 0.2f;
        iTween.ScaleTo(mainPanel, iTween.Hash("x", 0f, "y", 0f, "time", hideTime, "oncomplete", "OnCompleteHide", "oncompletetarget", this.gameObject));
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 1f, "to", 0f, "time", hideTime, "onupdate", "SetAlpha"));
    }

    private void OnCompleteHide()
    {
        this.gameObject.SetActive(false);
    }

    public void OKButtonClicked()
    {
        if (isOnClose) {
            return;
        }
        isOnClose = true;

        ZenneNixSoundManager.Instance().PlaySoundClick();
        Hide();
    }
}
