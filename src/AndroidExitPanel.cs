/*
 * Runs a quit-confirmation dialog. Show pops the main panel in from zero scale and fades every
 * listed text and image in; OK plays a click and quits the application. Cancel plays a click and
 * runs Hide, which shrinks and fades the panel, then deactivates the GameObject. iTween calls
 * SetAlpha by name on every tween update, so it must keep that name and its single float
 * parameter.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AndroidExitPanel : MonoBehaviour
{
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

    /// <summary>
    /// Set by Cancel and cleared only by Show, so one Hide runs per Show; OK ignores it.
    /// </summary>
    private bool isOnClose = false;
    /// <summary>
    /// Seconds for both the scale-in and the fade-in in Show; Hide uses its own 0.2 s.
    /// </summary>
    private float showTime = 0.4f;

    public void OKButtonClicked()
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();
        Quit();
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void CancelButtonClicked()
    {
        // A second Cancel during the 0.2 s hide would start overlapping tweens and play another
        // click.
        if (isOnClose)
        {
            return;
        }

        isOnClose = true;

        ZenneNixSoundManager.Instance().PlaySoundClick();
        Hide();
    }

    public void Show()
    {
        isOnClose = false;
        // Alpha is zeroed before activation, so no frame shows the panel at full opacity.
        SetAlpha(0f);
        gameObject.SetActive(true);

        mainPanel.transform.localScale = Vector3.zero;
        iTween.ScaleTo(mainPanel, iTween.Hash("x", 1, "y", 1, "time", showTime, "easeType", "easeOutExpo"));
        iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", showTime,
           "onupdate", "SetAlpha"));
    }

    private void SetAlpha(float alpha)
    {
        var bgColor = bg.color;
        // The backdrop tops out at 100/255 opacity: alpha 1 gives about 0.39 and alpha 0.5 about
        // 0.2. This keeps it translucent while the texts and images reach full alpha.
        bgColor.a = (alpha*100)/255;
        bg.color = bgColor;

        foreach(var text in allTexts)
        {
            var textColor = text.color;
            textColor.a = alpha;
            text.color = textColor;
        }

        foreach (var image in allRawImages)
        {
            var imageColor = image.color;
            imageColor.a = alpha;
            image.color = imageColor;
        }

        foreach (var image in allImages)
        {
            var imageColor = image.color;
            imageColor.a = alpha;
            image.color = imageColor;
        }
    }

    public void Hide()
    {
        var time = 0.2f;
        // After the 0.2 s shrink, iTween calls OnCompleteHide on this GameObject, which
        // deactivates it.
        iTween.ScaleTo(mainPanel, iTween.Hash("x", 0f, "y", 0f, "time", time, "oncomplete", "OnCompleteHide",
            "oncompletetarget", gameObject));
        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", time,
           "onupdate", "SetAlpha"));
    }

    private void OnCompleteHide()
    {
        gameObject.SetActive(false);
    }
}
