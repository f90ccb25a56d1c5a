/*
 * Shows the player's own friend code and an input for a friend's code. Adding sends the code to
 * FirebaseIO.SetUserFriend; on success it logs an analytics event and refreshes FriendPanel's
 * friend tab. The other buttons copy the code or hand off to SocialUtility sharing calls. Every
 * button plays the click sound first.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Adding friends: shows the player's own friend code to share, and takes a friend's code.
/// </summary>
public class FriendInvitationPanel : MonoBehaviour
{
    [SerializeField]
    private Text userCodeText;
    [SerializeField]
    private InputField friendCodeInputField;
    [SerializeField]
    private Text messageText;
    [SerializeField]
    private FriendPanel friendPanel;

    public void Show()
    {
        gameObject.SetActive(true);
        // The code text, the input and the message are reset each time the panel opens.
        userCodeText.text = I2.Loc.ScriptLocalization.TRANS7_USER_CODE + " " + UserInfoManager.Instance().GetFriendUserId();
        friendCodeInputField.text = string.Empty;
        messageText.text = I2.Loc.ScriptLocalization.TRANS7_INPUT_FRIEND_USER_CODE;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void CloseButtonClicked()
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();
        Hide();
    }

    /// <summary>
    /// Codes are written in capitals; the player's own code is refused like an unknown one.
    /// </summary>
    public void AddFriendButtonClicked()
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();
        // For example, " ab12 " becomes "AB12". An empty code or the player's own code is refused
        // without any Firebase call.
        string code = friendCodeInputField.text.Trim().ToUpper();
        if (code.Length == 0 || code == UserInfoManager.Instance().GetFriendUserId())
        {
            messageText.text = I2.Loc.ScriptLocalization.TRANS7_INCORRECT_USERCODE;
            return;
        }

        // Both outcomes write the message, and a failure shows the same text as a code refused
        // locally.
        FirebaseIO.SetUserFriend(FirebaseLogin.CurrentUserId(), code, () =>
        {
            FirebaseAnalyticsLogger.AddFriend();
            messageText.text = I2.Loc.ScriptLocalization.TRANS7_ADDED_FRIEND;
            Debug.Log(messageText.text + " : " + code);
            // Reloading the friend tab makes the new friend appear in the list.
            friendPanel.FriendTabClicked();
        }, () =>
        {
            messageText.text = I2.Loc.ScriptLocalization.TRANS7_INCORRECT_USERCODE;
            Debug.Log(messageText.text + " : " + code);
        });
    }

    public void CopyButtonClicked()
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();
        // The code copied is the same one shown in Show.
        ClipboardManager.Instance().ClipUserCode(UserInfoManager.Instance().GetFriendUserId());
        messageText.text = I2.Loc.ScriptLocalization.TRANS7_COPY_CLIPBOARD;
    }

    public void LineButtonClicked()
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();
        SocialUtility.LineInviteAddFriend();
    }

    public void FacebookButtonClicked()
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();
        SocialUtility.FacebookAddFriend();
    }

    public void TwitterButtonClicked()
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();
        SocialUtility.TwitterAddFriend();
    }
}
