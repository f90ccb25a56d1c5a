/*
 * Runs the popup for buying one shop skill: it shows the skill's level, progress, stars and coin
 * price, and after a purchase plays the experience and level-up animation in place. Callers set
 * the origin and shop index with SetOrigin and SetIndex before Show, since Show reads both. Show
 * scales the panel up from the origin while SetAlpha fades it in and slides it toward mainTarget;
 * Hide reverses that and then deactivates it. touchable blocks purchase and closing while the open
 * or close tween runs, and currentCoroutine tracks the result animation so a new purchase can stop
 * it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class SkillPurchasePanel : MonoBehaviour
{
   [SerializeField] SkillTreasureHeaderPanel skillTreasureHeaderPanel;
   [SerializeField] SkillShape skillShape;
   [SerializeField] SkillProgressPanel skillProgress;
   [SerializeField] GameObject levelUpIcon;
   [SerializeField] GameObject newIcon;
   [SerializeField] StarPanel starPanel;

    [SerializeField] Image coinImage;
    [SerializeField] Text coinText;
    [SerializeField] Text purchaseText;

    [SerializeField] Image bg;

    [SerializeField] GameObject mainPanel;
    [SerializeField] GameObject mainOrigin;
    [SerializeField] GameObject mainTarget;

    [SerializeField] List<Text> allTexts;
    [SerializeField] List<RawImage> allRawImages;
    [SerializeField] List<Image> allImages;

    [SerializeField] CoinPurchasePopup coinPurchasePopup;

    /// <summary>
    /// Cleared at the start of Show and Hide, and set again by OnCompleteScale or at the end of
    /// Get; purchase and cancel are ignored while it is false.
    /// </summary>
    bool touchable =true;
    bool isBgNoAlpha = false;
    float showTime = 0.6f;
    float initialScale = 0.2f;
    float finalScale = 1f;
    /// <summary>
    /// Stays -1 until SetIndex is called; UpdatePanel and the purchase both read the shop item at
    /// this index.
    /// </summary>
    int treasureIndex = -1;

    Coroutine currentCoroutine;

    public void SetOrigin(GameObject origin)
    {
        mainOrigin = origin;
    }

    public void SetIndex( int index)
    {
        treasureIndex = index;
    }

    /// <summary>
    /// Pins the backdrop at its full 100/255 alpha and makes SetAlpha leave it alone until
    /// OnCompleteScale clears the flag.
    /// </summary>
    public void OnBgNoAlpha()
    {
        isBgNoAlpha = true;
        Color color = bg.color;
        color.a = 100f / 255f;
        bg.color = color;
    }

    void ShowStar(SkillType.Type skillType)
    {
        starPanel.gameObject.SetActive(true);

        SkillType.RarityType rarity = SkillType.SkillRarity(skillType);
        // Normal rarity shows one star, Rare shows two, and any other rarity shows three.
        if (rarity == SkillType.RarityType.Normal )
        {
            starPanel.ShowStar(1);
        }
        else if (rarity == SkillType.RarityType.Rare)
        {
            starPanel.ShowStar(2);
        }
        else
        {
            starPanel.ShowStar(3);
        }
    }

    /// <summary>
    /// Refreshes only the price text, rereading the shop item so it reflects changes made by
    /// Purchased.
    /// </summary>
    private void UpdatePanel()
    {
        ShopBlockSkill item = ShopSkillBlockManager.Instance().GetItem(treasureIndex);
        coinText.text = item.Coin().ToString("N0");
    }

    public void Show( SkillType.Type skillType)
    {
        Skill skill = SkillCollectionManager.Instance().GetSkill(skillType);
        skillTreasureHeaderPanel.SetHeaderInfo(skill.Level(), skillType);

        newIcon.SetActive(false);
        levelUpIcon.SetActive(false);
        skillProgress.SetLevelUpInfo(skill.GetLevelUpInfo());

        UpdatePanel();

        skillShape.SetSkillType(skillType);
        skillShape.NoDragType();
        skillShape.SetNoColor(skillType);
        ShowStar(skillType);

        // 애니메이션
        touchable = false;
        // Starts on the origin slot at scale 0.2, where the SetAlpha ratio is 0, so position and
        // tween agree from the first frame.
        mainPanel.transform.position = mainOrigin.transform.position;
        mainPanel.transform.localScale = initialScale * Vector3.one;
        iTween.ScaleTo(mainPanel, iTween.Hash("x", finalScale, "y", finalScale, "time", showTime, "easeType", "easeOutExpo", "oncomplete", "OnCompleteScale", "oncompletetarget", gameObject));
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 0f,
            "to", 1f,
            "time", showTime,
            "onupdate", "SetAlpha"
        ));
    }

    public void PurchaseButtonClicked()
    {
        if (!touchable)
        {
            return;
        }

        ShopBlockSkill item = ShopSkillBlockManager.Instance().GetItem(treasureIndex);
        // Compares against GetRealCoin; the click sound plays only on the failing branch, while on
        // success Get starts the treasure music instead.
        if ( CoinManager.Instance().GetRealCoin() >= item.Coin() )
        {
            // Stops a result animation still running from an earlier purchase, so two coroutines
            // do not drive the same progress bar and header.
            if (currentCoroutine != null)
            {
                StopCoroutine(currentCoroutine);
            }
            FirebaseAnalyticsLogger.PurchaseSkill(item.skillType);

            SkillTreasureManager.SkillLevelupSet set = SkillTreasureManager.Instance().Get(item.skillType);
            Get(set);

            // The price is read into a local before Purchased, so the coins charged come from the
            // item as it was when tapped.
            int coin = item.Coin();
            ShopSkillBlockManager.Instance().Purchased(treasureIndex);

            CoinManager.Instance().UseCoin(coin);
        }
        else
        {
            ZenneNixSoundManager.Instance().PlaySoundClick();

            coinPurchasePopup.Show(true);
        }
    }

    public void Get(SkillTreasureManager.SkillLevelupSet set )
    {
        currentCoroutine = null;
        touchable = false;

        StartCoroutine(PlayTreasureMusic(set.after.type));

        Skill skill = set.after;
        SkillType.Type skillType = skill.type;

        // A skill owned for the first time has a before level of 0, so the header shows level 1
        // instead of 0.
        int level = (set.before.Level() != 0) ? set.before.Level() : 1;
        skillTreasureHeaderPanel.SetHeaderInfo(level, skillType);
        skillTreasureHeaderPanel.Show(true);

        skillShape.SetSkillType(skillType);
        skillShape.NoDragType();
        skillShape.SetNoColor(skillType);

        Debug.Log("before : " + set.before.exp + ", level" + set.before.Level() + "  after : " + set.after.exp + ", level" + set.after.Level());

        // Equal levels are tested first, so a skill that stays at level 0 takes the Normal path;
        // otherwise a before level of 0 means New, and any other change means Levelup.
        if (set.after.Level() == set.before.Level() )
        {
            skillProgress.SetLevelUpInfo(set.before.GetLevelUpInfo());

            currentCoroutine = StartCoroutine(NormalAnimation(set , TreasureType.Normal));
        }
        else if(set.before.Level() == 0 )
        {
            // A new skill's bar starts empty against the experience needed for level 1.
            skillProgress.SetLevelUpInfo(0, Skill.LevelUpExp(1));
            currentCoroutine = StartCoroutine(NormalAnimation(set, TreasureType.New));
        }
        else
        {
            skillProgress.SetLevelUpInfo(set.before.GetLevelUpInfo());
            currentCoroutine = StartCoroutine(NormalAnimation(set, TreasureType.Levelup));
        }

        // Set while the coroutine just started is still running, so a second purchase or a cancel
        // can come before the animation ends.
        touchable = true;
    }

    private IEnumerator PlayTreasureMusic(SkillType.Type skillType)
    {
        // Waiting zero seconds still defers the sound to a later frame.
        yield return new WaitForSeconds(0f);

        SkillType.RarityType rarity = SkillType.SkillRarity(skillType);

        if (rarity == SkillType.RarityType.Normal)
        {
            ZenneNixSoundManager.Instance().PlayID22_TreasureLv1();
        }
        else if (rarity == SkillType.RarityType.Rare)
        {
            ZenneNixSoundManager.Instance().PlayID24_TreasureLv2();
        }
        else
        {
            ZenneNixSoundManager.Instance().PlayID23_TreasureLv3();
        }
    }

    private enum TreasureType
    {
        Normal,
        New,
        Levelup
    };

    /// <summary>
    /// Normal runs the progress bar, then waits 0.33 seconds; Levelup does the same, then pops the
    /// level-up icon and shows the new level after another 0.33 seconds; New pops the new icon
    /// first and runs the bar after it. Each wait equals SkillTreasureHeaderPanel.showIconTime.
    /// </summary>
    private IEnumerator NormalAnimation(SkillTreasureManager.SkillLevelupSet levelupSet, TreasureType type)
    {
        levelUpIcon.gameObject.SetActive( false );
        newIcon.gameObject.SetActive( false );
        if (type != TreasureType.New)
        {
            skillProgress.ShowLevelUpAnimation(levelupSet);

            yield return new WaitForSeconds(0.33f);
        }

        if (type == TreasureType.New)
        {
            skillTreasureHeaderPanel.ShowNewIcon();

            yield return new WaitForSeconds(0.33f);
        }
        else if(type == TreasureType.Levelup )
        {
            skillTreasureHeaderPanel.ShowLevelUpIcon();

            yield return new WaitForSeconds(0.33f);

            skillTreasureHeaderPanel.SetHeaderInfo(levelupSet.after.Level(), levelupSet.after.type);
        }

        if (type == TreasureType.New)
        {
            skillProgress.ShowLevelUpAnimation(levelupSet);

            yield return new WaitForSeconds(0.33f);
        }

        // Reprices from the shop item at treasureIndex, which Purchased may have changed.
        UpdatePanel();

        touchable = true;

        currentCoroutine = null;
    }

    private void OnCompleteScale()
    {
        touchable = true;
        isBgNoAlpha = false;
    }

    private void SetAlpha(float alpha)
    {
        float nowScale = mainPanel.transform.localScale.x;
        // With initialScale 0.2, a scale of 0.6 gives 0.4 / 0.8 = 0.5, halfway from origin to
        // target; unlike the confirm popup, motion and element fades still run while isBgNoAlpha
        // is set.
        float ratio = (nowScale - initialScale) / (finalScale - initialScale);
        mainPanel.transform.position = Vector3.Lerp(mainOrigin.transform.position, mainTarget.transform.position, ratio);

        if (!isBgNoAlpha)
        {
            Color color = bg.color;
            color.a = alpha * 100f / 255f;
            bg.color = color;
        }

        foreach (Text text in allTexts)
        {
            Color color = text.color;
            color.a = alpha;
            text.color = color;
        }
        foreach (RawImage rawImage in allRawImages)
        {
            Color color = rawImage.color;
            color.a = alpha;
            rawImage.color = color;
        }
        foreach (Image image in allImages)
        {
            Color color = image.color;
            color.a = alpha;
            image.color = color;
        }

        skillShape.SetAlpha(alpha);
    }

    IEnumerator SetTouchable()
    {
        yield return new WaitForSeconds(1f);

        touchable = true;
    }

    public void CancelButtonClicked()
    {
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
        touchable = false;

        float moveTime = 0.2f;

        // Scales back to initialScale rather than zero, so the ratio in SetAlpha returns to 0 and
        // the panel ends on the origin slot.
        iTween.ScaleTo(mainPanel, iTween.Hash("x", initialScale, "y", initialScale, "time", moveTime, "oncomplete", "OnCompleteHide", "oncompletetarget", gameObject));
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 1f,
            "to", 0f,
            "time", moveTime,
            "onupdate", "SetAlpha"
        ));
    }

    private void OnCompleteHide()
    {
        gameObject.SetActive(false);
    }
}
