/*
 * A popup that grows out of the clicked box and shows it in one of four modes. Each mode method
 * sets the origin to the box, passes the box to one content panel, activates only that panel and
 * fills the shared image, text and stars; callers then activate this object and call Show. Show
 * and Hide drive scale and alpha with iTween, and SetAlpha, run on each alpha update, also moves
 * the panel along the origin-to-target line according to its current scale.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TimeTreasurePopupPanel : MonoBehaviour
{
    /// <summary>
    /// Raised by CloseButtonClicked so that repeated close clicks during the hide tween are
    /// ignored; Show lowers it.
    /// </summary>
    bool isOnClosed = false;
    float showTime = 0.4f;
    float hideTime = 0.2f;
    /// <summary>
    /// Collapsed scale; its z stays 0 because only x and y are tweened.
    /// </summary>
    Vector3 initialScale = new Vector3(0.05f, 0.05f);
    float finalScale = 1.0f;
    [SerializeField]
    GameObject mainPanel;
    [SerializeField]
    GameObject origin;
    [SerializeField]
    GameObject target;
    [SerializeField]
    Image bg;
    [SerializeField]
    List<Text> allTexts;
    [SerializeField]
    List<Image> allImages;
    [SerializeField]
    List<RawImage> allRawImages;
    [SerializeField]
    TimeTreasureOtherUnlockingPanel timeTreasureOtherUnlockingPanel;
    [SerializeField]
    TimeTreasureSelfUnlockingPanel timeTreasureSelfUnlockingPanel;
    [SerializeField]
    TimeTreasureOpenPanel timeTreasureOpenPanel;
    [SerializeField]
    TimeTreasureLockedPanel timeTreasureLockedPanel;
    [SerializeField]
    RawImage treasureImage;
    [SerializeField]
    Text treasureText;
    [SerializeField]
    TreasureStarsPanel treasureStarsPanel;

    public void Show()
    {
        isOnClosed = false;
        SetAlpha(0f);
        // Position is set explicitly because the SetAlpha call above computed it from the scale
        // the panel had before this reset.
        mainPanel.transform.position = origin.transform.position;
        mainPanel.transform.localScale = initialScale;
        iTween.ScaleTo(mainPanel, iTween.Hash("x", finalScale, "y", finalScale, "time", showTime, "easeType", "easeOutExpo"));
        // The alpha tween calls SetAlpha on this object each update, and that is where the panel
        // moves toward the target as the scale tween grows it.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", showTime, "onupdate", "SetAlpha"));
    }

    public void Hide()
    {
        iTween.ScaleTo(mainPanel, iTween.Hash("x", initialScale.x, "y", initialScale.y, "time", hideTime));
        // Only the alpha tween has a completion callback, which deactivates this object; both
        // tweens use hideTime, so they end together.
        iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", hideTime, "onupdate", "SetAlpha", "oncomplete", "OnCompleteHide", "oncompletetarget", gameObject));
    }

    void SetAlpha(float alpha)
    {
        float xScale = mainPanel.transform.localScale.x;
        {
            // t maps the x scale from 0.05..1 onto 0..1. For example, x = 0.525 gives t = 0.5,
            // halfway between origin and target; Lerp clamps t to 0..1.
            float t = (xScale - initialScale.x) / (finalScale - initialScale.x);
            mainPanel.transform.position = Vector3.Lerp(origin.transform.position, target.transform.position, t);
            {
                Color bgColor = bg.color;
                // The background peaks at 100/255 alpha (about 0.39) when alpha is 1, so it stays
                // a dim overlay.
                bgColor.a = (alpha * 100.0f) / 255.0f;
                bg.color = bgColor;

                treasureStarsPanel.SetAlpha(alpha);

                foreach (Text text in allTexts)
                {
                    Color textColor = text.color;
                    textColor.a = alpha;
                    text.color = textColor;
                }

                foreach (Image image in allImages)
                {
                    Color imageColor = image.color;
                    imageColor.a = alpha;
                    image.color = imageColor;
                }

                foreach (RawImage rawImage in allRawImages)
                {
                    Color rawImageColor = rawImage.color;
                    rawImageColor.a = alpha;
                    rawImage.color = rawImageColor;
                }
            }
        }
    }

    void OnCompleteHide()
    {
        gameObject.SetActive(false);
    }

    public void CloseButtonClicked()
    {
        if(isOnClosed)
        {
            return;
        }
        isOnClosed = true;
        ZenneNixSoundManager.Instance().PlaySoundClick();
        Hide();
    }

    /// <summary>
    /// Shared header for every mode: the closed texture, the description text and the stars for the
    /// box type.
    /// </summary>
    void UpdatePanel(TimeTreasureBox timeTreasureBox)
    {
        treasureImage.texture = TreasureBoxManager.Instance().ClosedTreasureTexture(timeTreasureBox.currentType);
        treasureText.text = TreasureBoxManager.Instance().TreasureText(timeTreasureBox.currentType);
        treasureStarsPanel.SetTreasureType(timeTreasureBox.currentType);
    }

    public void OtherUnlocking(TimeTreasureBox timeTreasureBox)
    {
        // The origin is the box object itself, so Show and Hide tween from and back to the clicked
        // box.
        origin = timeTreasureBox.gameObject;
        timeTreasureOtherUnlockingPanel.OtherUnlocking(timeTreasureBox);
        timeTreasureOtherUnlockingPanel.gameObject.SetActive(true);
        timeTreasureSelfUnlockingPanel.gameObject.SetActive(false);
        timeTreasureLockedPanel.gameObject.SetActive(false);
        timeTreasureOpenPanel.gameObject.SetActive(false);

        UpdatePanel(timeTreasureBox);
    }

    public void SelfUnlocking(TimeTreasureBox timeTreasureBox)
    {
        origin = timeTreasureBox.gameObject;
        timeTreasureSelfUnlockingPanel.SelfUnlocking(timeTreasureBox);
        timeTreasureSelfUnlockingPanel.gameObject.SetActive(true);
        timeTreasureLockedPanel.gameObject.SetActive(false);
        timeTreasureOpenPanel.gameObject.SetActive(false);
        timeTreasureOtherUnlockingPanel.gameObject.SetActive(false);

        UpdatePanel(timeTreasureBox);
    }

    public void Locked(TimeTreasureBox timeTreasureBox)
    {
        origin = timeTreasureBox.gameObject;
        timeTreasureLockedPanel.Locked(timeTreasureBox);
        timeTreasureLockedPanel.gameObject.SetActive(true);
        timeTreasureSelfUnlockingPanel.gameObject.SetActive(false);
        timeTreasureOpenPanel.gameObject.SetActive(false);
        timeTreasureOtherUnlockingPanel.gameObject.SetActive(false);

        UpdatePanel(timeTreasureBox);
    }

    public void Open(TimeTreasureBox timeTreasureBox)
    {
        origin = timeTreasureBox.gameObject;
        timeTreasureOpenPanel.SetOpen(timeTreasureBox);
        timeTreasureOpenPanel.gameObject.SetActive(true);
        timeTreasureSelfUnlockingPanel.gameObject.SetActive(false);
        timeTreasureLockedPanel.gameObject.SetActive(false);
        timeTreasureOtherUnlockingPanel.gameObject.SetActive(false);

        UpdatePanel(timeTreasureBox);
    }
}
