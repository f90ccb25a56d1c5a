/*
 * Shows a confirmation popup for opening a treasure box of one type, and grants that treasure once
 * the player confirms and can afford it. Show fills the icon, name, stars and price from
 * TreasureBoxManager. It then runs two iTween tweens side by side: one scales the main panel up,
 * and the other feeds 0 to 1 into SetAlpha, which fades every listed element and slides the panel
 * from the origin object toward mainTarget in step with its scale. Confirm and cancel both shrink
 * the panel away, but only the confirm path ends in OnCompleteHide, which deactivates the popup
 * and calls GetShopTreasure.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class ConfirmTreasurePanel : MonoBehaviour
{
    [SerializeField] Text coinText;
    [SerializeField] Image blockIcon;
    [SerializeField] Image skillIcon;
    [SerializeField] RawImage icon;
    [SerializeField] Text treasureName;
    [SerializeField] Text blockDescription;
    [SerializeField] Text skillDescription;

    [SerializeField] Text blonzelDescription;
    [SerializeField] Text silverDescription;
    [SerializeField] Text goldDescription;
    [SerializeField] Text bigDescription;
    [SerializeField] Text crystalDescription;

	[SerializeField] BlockTreasurePanel blockTreasurePanel;
    [SerializeField] SkillTreasurePanel skillTreasurePanel;
    [SerializeField] CoinPurchasePopup coinPurchasePopup;
    [SerializeField] TreasureStarsPanel treasureStarsPanel;

    [SerializeField] GameObject mainPanel;
    [SerializeField] GameObject mainOrigin;
    [SerializeField] GameObject mainTarget;

    [SerializeField] Image bg;

    [SerializeField] List<Text> allTexts;
    [SerializeField] List<RawImage> allRawImages;
    [SerializeField] List<Image> allImages;

    /// <summary>
    /// When true, SetAlpha returns at once, so neither fading nor sliding happens; it is set on
    /// confirm so the panel only shrinks in place.
    /// </summary>
    bool isBgNoAlpha = false;
    float showTime = 0.4f;
    float initialScale = 0.05f;
    float finalScale = 1f;

    bool isBlock = true;
    TreasureType.Type treasureType;

    /// <summary>
    /// Set by the first confirm or cancel and cleared by Show, so repeated taps during the closing
    /// tween start no second tween or grant.
    /// </summary>
    bool isOnClosed = false;

    public void Show(TreasureType.Type _treasureType, GameObject _origin)
    {
        isOnClosed = false;

        // SetAlpha reads this object's position on every tween update, so it must stay alive while
        // the popup is open.
        mainOrigin = _origin;

        isBgNoAlpha = false;
        treasureType = _treasureType;
        icon.texture = TreasureBoxManager.Instance().ClosedTreasureTexture(treasureType);
        treasureName.text = TreasureBoxManager.Instance().TreasureText(_treasureType);

        // 얻을수 있는 보상
        if ( treasureType== TreasureType.Type.Blonze)
        {
            // Each treasure type branch hides all five reward description texts.
            blonzelDescription.gameObject.SetActive( false );
            silverDescription.gameObject.SetActive(false);
            goldDescription.gameObject.SetActive(false);
            bigDescription.gameObject.SetActive(false);
            crystalDescription.gameObject.SetActive(false);
        }
        else if(treasureType == TreasureType.Type.Silver )
        {
            blonzelDescription.gameObject.SetActive(false);
            silverDescription.gameObject.SetActive(false);
            goldDescription.gameObject.SetActive(false);
            bigDescription.gameObject.SetActive(false);
            crystalDescription.gameObject.SetActive(false);
        }
        else if(treasureType == TreasureType.Type.Gold )
        {
            blonzelDescription.gameObject.SetActive(false);
            silverDescription.gameObject.SetActive(false);
            goldDescription.gameObject.SetActive(false);
            bigDescription.gameObject.SetActive(false);
            crystalDescription.gameObject.SetActive(false);
        }
        else if (treasureType == TreasureType.Type.Big )
        {
            blonzelDescription.gameObject.SetActive(false);
            silverDescription.gameObject.SetActive(false);
            goldDescription.gameObject.SetActive(false);
            bigDescription.gameObject.SetActive(false);
            crystalDescription.gameObject.SetActive(false);
        }
        else if (treasureType == TreasureType.Type.Crystal)
        {
            blonzelDescription.gameObject.SetActive(false);
            silverDescription.gameObject.SetActive(false);
            goldDescription.gameObject.SetActive(false);
            bigDescription.gameObject.SetActive(false);
            crystalDescription.gameObject.SetActive(false);
        }

        treasureStarsPanel.SetTreasureType( _treasureType );
        // N0 formats with group separators and no decimals, for example 12500 as 12,500 in an
        // English culture.
        coinText.text = TreasureBoxManager.Instance().CoinForTreasure(treasureType).ToString("N0");

        // Zeroing alpha before activation keeps the popup from showing one opaque frame before the
        // fade tween starts.
        SetAlpha(0f);

        gameObject.SetActive(true);

        // Scale starts at zero, below initialScale, so the ratio in SetAlpha is negative at first
        // and Vector3.Lerp clamps it to the origin.
        mainPanel.transform.localScale = Vector3.zero;

        float moveTime = 0.3f;

        // iTween finds OnCompleteScale and SetAlpha by their name strings on this game object, so
        // renaming those methods silently drops the callbacks.
        iTween.ScaleTo(mainPanel, iTween.Hash("x", 1f, "y", 1f, "time", moveTime, "easeType", "easeOutExpo", "oncomplete", "OnCompleteScale", "oncompletetarget", gameObject));
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 0f,
            "to", 1f,
            "time", moveTime,
            "onupdate", "SetAlpha"
        ));
    }

    private void SetAlpha(float alpha)
    {
        if (isBgNoAlpha)
        {
            return;
        }
        float nowScale = mainPanel.transform.localScale.x;
        // Maps scale onto the path from origin to target: with initialScale 0.05 and finalScale 1,
        // a scale of 0.525 gives 0.475 / 0.95 = 0.5, the midpoint.
        float ratio = (nowScale - initialScale) / (finalScale - initialScale);
        mainPanel.transform.position = Vector3.Lerp(mainOrigin.transform.position, mainTarget.transform.position, ratio);

        Color bgColor = bg.color;
        // The backdrop tops out at 100/255, about 0.39 alpha, when alpha is 1, so it only dims
        // what lies behind.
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
        treasureStarsPanel.SetAlpha(alpha);
    }

    private void OnCompleteScale()
    {
    }

    public void OKButtonClicked()
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();

        // The affordability check comes before the isOnClosed guard, so each unaffordable tap
        // opens the coin purchase popup without closing this one.
        if (TreasureBoxManager.Instance().CanGet(treasureType))
        {
            if (isOnClosed)
            {
                return;
            }
            isOnClosed = true;

            // Freezes alpha and position for the Hide tween, leaving the popup fully visible while
            // it scales down to nothing.
            isBgNoAlpha = true;

            Hide();
        }
        else
        {
            coinPurchasePopup.Show(true);
        }
    }

    public void CancelButtonClicked()
    {
        // Unlike the confirm path, the guard comes before the click sound, so repeated cancel taps
        // stay silent.
        if (isOnClosed)
        {
            return;
        }
        isOnClosed = true;

        ZenneNixSoundManager.Instance().PlaySoundClick();

        Cancel();
    }

    public void Cancel()
    {
        float moveTime = 0.2f;

        // Shrinks to zero over 0.2 seconds while the parallel tween fades alpha from 1 to 0, so
        // the panel slides back to mainOrigin as it shrinks.
        iTween.ScaleTo(mainPanel, iTween.Hash("x", 0f, "y", 0f, "time", moveTime, "oncomplete", "OnCompleteCancel", "oncompletetarget", gameObject));
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 1f,
            "to", 0f,
            "time", moveTime,
            "onupdate", "SetAlpha"
        ));
    }

    private void OnCompleteCancel()
    {
        gameObject.SetActive(false);
    }

    private void Hide()
    {
        float moveTime = 0.2f;

        // Matches Cancel apart from its completion callback.
        iTween.ScaleTo(mainPanel, iTween.Hash("x", 0f, "y", 0f, "time", moveTime, "oncomplete", "OnCompleteHide", "oncompletetarget", gameObject));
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
        // The treasure is requested only after the shrink tween finishes and the popup is
        // deactivated.
        TreasureBoxManager.Instance().GetShopTreasure(treasureType);
    }
}
