/*
 * Lays out the invitation label and switches the friend and world tab colors. The active tab is
 * white with black text, and the other tab is gray.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendHeaderPanel : MonoBehaviour {
    [SerializeField]
    private Text invitationText;

    [SerializeField]
    private Image invitationImage;

    [SerializeField]
    private Text friendText;

    [SerializeField]
    private Button friendButton;

    [SerializeField]
    private Text worldText;

    [SerializeField]
    private Button worldButton;

    public void Show(bool isFriendTabActive)
    {
        RectTransform invitationTextRect = invitationText.rectTransform;
        // Fits the label to its preferred text width and makes the backing image 50 units wider,
        // keeping both heights; a 120-wide text gives a 170-wide image. This runs on every Show,
        // whichever tab is active.
        invitationTextRect.sizeDelta = 
            new Vector2(invitationText.preferredWidth, invitationText.rectTransform.sizeDelta.y);
        RectTransform invitationImageRect = invitationImage.rectTransform;
        invitationImageRect.sizeDelta = new Vector2(invitationText.preferredWidth + 50, invitationImage.rectTransform.sizeDelta.y);

        if (isFriendTabActive)
        {
            friendButton.image.color = Color.white;
            friendText.color = Color.black;

            worldButton.image.color = ColorUtility.GrayColor5();
            worldText.color = ColorUtility.GrayColor6();
        }
        else
        {
            worldButton.image.color = Color.white;
            worldText.color = Color.black;

            friendButton.image.color = ColorUtility.GrayColor5();
            friendText.color = ColorUtility.GrayColor6();
        }
    }
}
