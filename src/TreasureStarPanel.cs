/*
 * Holds the card-number labels and fade targets for one treasure-star panel. Each SetText overload
 * fills the first one, two or three labels and leaves the rest unchanged. SetAlpha sets the same
 * alpha on every listed text and image.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TreasureStarPanel : MonoBehaviour
{
    [SerializeField]
    private Text cardNumber1text;
    [SerializeField]
    private Text cardNumber2text;
    [SerializeField]
    private Text cardNumber3text;
    [SerializeField]
    private List<Image> allImages;
    [SerializeField]
    private List<Text> allTexts;

    public void SetText(int cardNumber1, int cardNumber2, int cardNumber3)
    {
        cardNumber1text.text = cardNumber1.ToString();
        cardNumber2text.text = cardNumber2.ToString();
        cardNumber3text.text = cardNumber3.ToString();
    }

    /// <summary>
    /// The third label keeps whatever text it already had.
    /// </summary>
    public void SetText(int cardNumber1, int cardNumber2)
    {
        cardNumber1text.text = cardNumber1.ToString();
        cardNumber2text.text = cardNumber2.ToString();
    }

    public void SetText(int cardNumber1)
    {
        cardNumber1text.text = cardNumber1.ToString();
    }

    /// <summary>
    /// The alpha overwrites each colour's own alpha rather than scaling it, so an element with a
    /// lower starting alpha also ends at this value.
    /// </summary>
    public void SetAlpha(float alpha)
    {
        foreach(var text in allTexts)
        {
            var color = text.color;
            color.a = alpha;
            text.color = color;
        }

        foreach (var image in allImages)
        {
            var color = image.color;
            color.a = alpha;
            image.color = color;
        }
    }
}
