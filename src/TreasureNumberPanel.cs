/*
 * Pops up a treasure count. Show writes the number, restores full alpha and scales the panel up
 * from flat over showTime. OnCompleteShow then starts Hide, which waits intervalTime, fades
 * everything to transparent over hideTime and deactivates the object. ShowAnimationTime reports
 * the total of 0.4 + 0.3 + 0.5 = 1.2 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TreasureNumberPanel : MonoBehaviour
{
    [SerializeField]
    private Text numberText;
    [SerializeField]
    private Image bgImage;
    [SerializeField]
    private Image x1Image;
    [SerializeField]
    private Image x2Image;

    private const float showTime = 0.4f;
    private const float intervalTime = 0.3f;
    private const float hideTime = 0.5f;

    public float ShowAnimationTime()
    {
        return showTime + intervalTime + hideTime;
    }

    public void Show(int treasureNumber)
    {
        // A previous Hide left every alpha at 0, so full alpha is restored first.
        SetAmount(1f);
        numberText.text = treasureNumber.ToString();
        // Vector3.forward is (0,0,1): x and y start at zero, and z stays 1 because ScaleTo only
        // sets x and y.
        gameObject.transform.localScale = Vector3.forward;
        iTween.ScaleTo(gameObject, iTween.Hash("x", 1f, "y", 1f, "time", showTime, "easeType", "easeOutBack",
            "oncomplete", "OnCompleteShow"));
    }

    private void OnCompleteShow()
    {
        StartCoroutine(Hide());
    }

    private IEnumerator Hide()
    {
        yield return new WaitForSeconds(intervalTime);
        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", hideTime,
            "onupdate", "SetAmount", "oncomplete", "OnComplete"));
    }

    /// <summary>
    /// Called by iTween every update with a value falling from 1 to 0; it fades the background,
    /// both x images and the number together.
    /// </summary>
    private void SetAmount(float amount)
    {
        SetAlpha(bgImage, amount);
        SetAlpha(x1Image, amount);
        SetAlpha(x2Image, amount);
        SetAlpha(numberText, amount);
    }

    private void SetAlpha(Image image, float alpha)
    {
        var imageColor = image.color;
        imageColor.a = alpha;
        image.color = imageColor;
    }

    private void SetAlpha(Text text, float alpha)
    {
        var color = text.color;
        color.a = alpha;
        text.color = color;
    }

    private void OnComplete()
    {
        gameObject.SetActive(false);
    }
}
