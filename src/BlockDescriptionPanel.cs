/*
 * Shows a detail card for one block card type. Show fills in the title, level, progress bar, a
 * star count taken from rarity and a preview block, then grows the panel out of the tapped origin
 * object while fading everything in. Hide shrinks and fades the panel back, then deactivates the
 * object. Both the scale tween and the fade tween run at once: SetAlpha is driven by the fade
 * tween but reads the scale set by the scale tween, so the panel's movement follows its growth.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BlockDescriptionPanel : MonoBehaviour 
{
    [SerializeField]
    private Text blockTitle;

    [SerializeField]
    private Text blockLevel;

    [SerializeField]
    private BlockProgressPanel blockProgress;

    [SerializeField]
    private StarPanel starPanel;

    [SerializeField]
    private Block block;

    /// <summary>
    /// Set by Show and used only for the title and rarity lookups; the level and preview block come
    /// from the collection info.
    /// </summary>
    private BlockType.CardType cardType;

    [SerializeField]
    private Image bg;

    [SerializeField]
    private GameObject mainPanel;

    [SerializeField]
    private GameObject mainOrigin;

    [SerializeField]
    private GameObject mainTarget;

    [SerializeField]
    private List<Text> allTexts;

    [SerializeField]
    private List<RawImage> allRawImages;

    [SerializeField]
    private List<Image> allImages;

    /// <summary>
    /// The scale runs from initialScale to finalScale, and SetAlpha divides by their difference, so
    /// the two values must differ.
    /// </summary>
    private float showTime         = 0.4f;
    private float initialScale     = 0.05f;
    private float finalScale       = 1f;

    /// <summary>
    /// Set on the first cancel tap and cleared by Show, so repeated taps play one click and start
    /// only one hide.
    /// </summary>
    private bool isOnClosed = false;

    public void CancelButtonClicked()
    {
        if (isOnClosed)
        {
            return;
        }

        isOnClosed = true;

        ZenneNixSoundManager.Instance().PlaySoundClick();
        Hide();
    }

    public void Show(BlockType.CardType _cardType, GameObject _origin)
    {
        isOnClosed = false;

        // Kept in a field because SetAlpha lerps from this object's position on every update of
        // both the show and the hide tweens.
        mainOrigin = _origin;

        cardType = _cardType;

        BlockCardTypeInfo info = BlockCollectionManager.Instance().GetBlock(_cardType);

        blockLevel.text = "LV " + info.Level();
        blockTitle.text = BlockType.BlockTitle(cardType);

        // The preview block takes this info, cannot be dragged and has no color; it fades with the
        // panel through block.SetAlpha.
        block.SetType(info,false);
        block.NoDragType();
        block.SetNoColor();

        blockProgress.SetLevelUpInfo(info.GetLevelUpInfo());


        // Normal gives 1 star, Rare gives 2, and every other rarity gives 3.
        var rarity = BlockType.BlockRarity(cardType);
        if (rarity == BlockType.RarityType.Normal)
        {
            starPanel.ShowStar(1);
        }
        else if (rarity == BlockType.RarityType.Rare)
        {
            starPanel.ShowStar(2);
        }
        else
        {
            starPanel.ShowStar(3);
        }

        // All alphas are cleared before the tweens begin, so the panel does not draw a frame at
        // full opacity.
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

        // The fade uses the same duration as the growth, so both finish together; onupdate calls
        // SetAlpha by name on this object.
        iTween.ValueTo(this.gameObject, iTween.Hash(
            "from", 0f,
            "to", 1f,
            "time", showTime,
            "onupdate", "SetAlpha"));
    }

    private void SetAlpha(float alpha)
    {
        float currentScale = mainPanel.transform.localScale.x;
        // With scale running 0.05→1, a current scale of 0.525 gives (0.525−0.05)/0.95 = 0.5, which
        // puts the panel halfway from origin to target; 0.05 puts it on the origin and 1 on the
        // target.
        float devideRate = (currentScale - initialScale) / (finalScale - initialScale);

        mainPanel.transform.position = Vector3.Lerp(mainOrigin.transform.position,mainTarget.transform.position,devideRate);

        {
            Color bgColor = bg.color;
            // The backdrop peaks at 100/255 (about 0.39) when alpha is 1, while texts and images
            // reach full alpha.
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

            block.SetAlpha(alpha);
        }
    }

    public void Hide()
    {
        // Hiding takes 0.2 s, half the show time, and sets no easing type.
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
    /// Runs as the shrink tween's oncomplete, so deactivation waits until the shrink has ended.
    /// </summary>
    private void OnCompleteHide()
    {
        this.gameObject.SetActive(false);
    }
}
