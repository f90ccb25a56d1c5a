/*
 * Writes a friend's name, rating and picture into the card.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The opponent's card on the friend battle's item panel.
/// </summary>
public class FriendProfilePanel : MonoBehaviour
{
    [SerializeField]
    private Text nameText;
    [SerializeField]
    private Text ratingText;
    [SerializeField]
    private Image profileImage;

    public void SetFriendInfo(UserFriend friend)
    {
        nameText.text = friend.name;
        // "N0" gives grouped digits and no decimals, so 12345 shows as "12,345" in an English
        // culture.
        ratingText.text = friend.rating.ToString("N0");
        if (friend.profile != null)
        {
            // The sprite covers the whole texture with its pivot at the bottom left. Without a
            // profile texture, the previous sprite stays.
            profileImage.sprite = Sprite.Create(friend.profile, new Rect(0, 0, friend.profile.width, friend.profile.height), Vector2.zero);
        }
    }
}
