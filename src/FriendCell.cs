/*
 * One row of a friend or ranking list. SetFirebaseId starts an asynchronous lookup, and its
 * callback fills in the name, rating and profile picture. FriendButtonClicked then hands the
 * gathered UserFriend to friendAction. The picture comes from the CPU profile download when the id
 * has the CPU form, otherwise from the per-user profile download.
 */
using UnityEngine.UI;
using UnityEngine;
using System;

public class FriendCell : MonoBehaviour {
    public int index = -1;
    [SerializeField]
    private Text userName;

    [SerializeField]
    private Text userRank;

    [SerializeField]
    private Image userImage;

    [SerializeField]
    private Text rankingNumber;

    [SerializeField]
    private RawImage rankingImage;

    [SerializeField]
    private Texture2D yellowRankingTexture;

    [SerializeField]
    private Texture2D whiteRankingTexture;

    public UserFriend friendInfo;
    /// <summary>
    /// Set true once the info has arrived and the image download has been started, not when the
    /// image has finished loading.
    /// </summary>
    public bool gotFriendInfo;

    public Action<UserFriend> friendAction;

    public Image UserImage()
    {
        return userImage;
    }

    void SetUserName(string name)
    {
        friendInfo.name = name;
        userName.text = name;
    }

    void SetUserRating(int rating)
    {
        friendInfo.rating = rating;
        // N0 formats with group separators and no decimals, so 12345 shows as "12,345" under an
        // English culture.
        userRank.text = rating.ToString("N0");
    }

    /// <summary>
    /// Returns the number after a leading "ID", or -1 otherwise. For example, "ID12" gives 12,
    /// while "ID", "IDx" and "xID3" give -1. A parsed value of -1 cannot be told apart from a
    /// non-CPU id.
    /// </summary>
    int CPUIndex(string firebaseId)
    {
        if(firebaseId.IndexOf("ID") == 0)
        {
            int cpuNumber;
            string idNumber = firebaseId.Remove(0, 2);
            if(int.TryParse(idNumber, out cpuNumber))
            {
                return cpuNumber;
            }
        }

        return -1;
    }

    public void SetFirebaseId(string firebaseId)
    {
        // friendInfo is replaced at once, before the lookup answers, so the setters in the
        // callback write into this new object.
        friendInfo = new UserFriend(firebaseId);
        FirebaseFriend.GetFriendInfo(firebaseId, (name, fbid, rating) =>
        {
            SetUserName(name);
            SetUserRating(rating);
            int cpuIndex = CPUIndex(firebaseId);
            Debug.Log("friend info : " + firebaseId + ", " + name + ", " + fbid + "," + cpuIndex);
            if (cpuIndex != -1)
            {
                FirebaseStorageIO.Instance().CPUProfileDownload(cpuIndex, texture =>
                {
                    if (texture != null)
                    {
                        friendInfo.profile = texture;
                        userImage.sprite = Sprite.Create(texture,
                            new Rect(0, 0, texture.width, texture.height),
                            Vector2.zero);
                    }
                    else
                    {
                        Debug.Log("failed CPUProfileImage");
                    }
                });
            }
            else
            {
                FirebaseStorageIO.ProfileDownload(firebaseId, texture =>
                {
                    if (texture != null)
                    {
                        friendInfo.profile = texture;
                        userImage.sprite = Sprite.Create(texture,
                            new Rect(0, 0, texture.width, texture.height),
                            Vector2.zero);
                    }
                    else
                    {
                        Debug.Log("failed GetUserProfileImage");
                    }
                });
            }
            gotFriendInfo = true;
            
            
        }, () =>
        {
            
        });
    }

    public void FriendButtonClicked()
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();
        if (friendAction != null)
        {
            // The click sound plays even when nothing is forwarded.
            if (friendInfo != null && !string.IsNullOrEmpty(friendInfo.name))
            {
                friendAction(friendInfo);
            }
        }
    }

    public void SetRanking(int ranking)
    {
        rankingNumber.text = ranking.ToString();
        // Any value up to 3, including 0, gets the yellow badge; 4 and above get the white one.
        if (ranking <= 3)
        {
            rankingImage.texture = yellowRankingTexture;
        }
        else
        {
            rankingImage.texture = whiteRankingTexture;
        }
    }
}
