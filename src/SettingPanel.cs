/*
 * Drives the settings dialog: profile name, Facebook login state, and music and effect toggles.
 * Show refreshes every control and runs two iTween tweens together: one scales mainPanel from
 * initialScale to finalScale, and the other feeds an alpha to SetAlpha. SetAlpha also slides the
 * panel from origin toward target in step with its scale. Hide runs the same pair backwards and
 * deactivates the object when it finishes. CloseButtonClicked calls refreshAction once for each
 * Show, then hides the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Facebook.Unity;

public class SettingPanel : MonoBehaviour
{

    [SerializeField]
    private Text profileName;
    [SerializeField]
    private Image profilePicture;
    [SerializeField]
    private Text fbLoginText;
    [SerializeField]
    private InputField profileInputField;
    [SerializeField]
    private NetworkConnectingPanel networkConnectingPanel;
    /// <summary>
    /// Called on close with no null check, so it must be assigned before the close button can be
    /// pressed.
    /// </summary>
    public System.Action refreshAction;

    private Texture2D profilePic;
    [SerializeField]
    private GameObject mainPanel;
    [SerializeField]
    private GameObject origin;
    [SerializeField]
    private GameObject target;

    [SerializeField]
    private Button soundOnButton;
    [SerializeField]
    private Button soundOffButton;
    [SerializeField]
    private Button effectOnButton;
    [SerializeField]
    private Button effectOffButton;
    private float showTime = 0.4f;

    /// <summary>
    /// Show starts mainPanel at this scale and Hide shrinks it back to it; SetAlpha reads only the
    /// x value.
    /// </summary>
    private Vector3 initialScale = new Vector3(0.05f, 0.05f);
    private float finalScale = 1.0f;

    [SerializeField]
    private Image bg;

    [SerializeField]
    private List<Text> allTexts;
    [SerializeField]
    private List<Image> allImages;

    public void Show()
    {
        // Clearing the flag lets each opening accept exactly one close.
        this.isOnClosed = false;
        this.Refresh();

        SetAlpha(0.0f);

        this.mainPanel.transform.position = this.origin.transform.position;
        this.mainPanel.transform.localScale = this.initialScale;

        iTween.ScaleTo(mainPanel, iTween.Hash("x", this.finalScale, "y", this.finalScale, "time", this.showTime, "easeType", "easeOutExpo"));
        // iTween calls SetAlpha by name on every update, so that method's name must match this
        // string.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", this.showTime, "onupdate", "SetAlpha"));
    }

    void RefreshSoundPanel()
    {
        soundOnButton.gameObject.SetActive(SoundSettingManager.Instance().IsSoundOn());
        soundOffButton.gameObject.SetActive(!SoundSettingManager.Instance().IsSoundOn());

        effectOnButton.gameObject.SetActive(SoundSettingManager.Instance().IsEffectOn());
        effectOffButton.gameObject.SetActive(!SoundSettingManager.Instance().IsEffectOn());
    }

    public void Hide()
    {
        float hideTime = 0.2f;
        // Hide reuses SetAlpha, so the panel also slides back toward origin as it shrinks.
        iTween.ScaleTo(mainPanel, iTween.Hash("x", this.initialScale.x, "y", this.initialScale.y, "time", hideTime));
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", hideTime, "onupdate", "SetAlpha", "oncomplete", "OnCompleteHide", "oncompletetarget", this.gameObject));
    }

    public void SoundOn(bool isOn)
    {
        SoundSettingManager.Instance().SoundOn(isOn);
        if (isOn) ZenneNixSoundManager.Instance().PlayNormalMusic();
        else ZenneNixSoundManager.Instance().StopMusic();
        this.RefreshSoundPanel();
    }

    public void EffectOn(bool isOn)
    {
        SoundSettingManager.Instance().EffectOn(isOn);
        this.RefreshSoundPanel();
    }

    private void SetAlpha(float alpha)
    {
        // Position comes from the current scale, so calling SetAlpha only moves the panel
        // correctly while a scale tween is running.
        float scale = this.mainPanel.transform.localScale.x;

        // This maps the current scale onto progress from 0 to 1 between origin and target, e.g. a
        // scale of 0.525 gives progress = 0.5, the midpoint.
        float progress = (scale - this.initialScale.x) / (this.finalScale - this.initialScale.x);
        this.mainPanel.transform.position = Vector3.Lerp(this.origin.transform.position, this.target.transform.position, progress);

        Color bgColor = this.bg.color;
        // The backdrop reaches at most 100/255 of full opacity, about 0.39 at alpha 1, while the
        // texts and images reach full opacity.
        bgColor.a = alpha * 100.0f / 255.0f;
        this.bg.color = bgColor;

        foreach (Text text in this.allTexts)
        {
            Color color = text.color;
            color.a = alpha;
            text.color = color;
        }
        foreach (Image image in this.allImages)
        {
            Color color = image.color;
            color.a = alpha;
            image.color = color;
        }
    }

    private void OnCompleteHide()
    {
        this.gameObject.SetActive(false);
    }



    private bool isOnClosed;
    public void CloseButtonClicked()
    {
        // Ignores repeated taps during the 0.2-second hide, so refreshAction runs once.
        if (this.isOnClosed) return;
        this.isOnClosed = true;

        ZenneNixSoundManager.Instance().PlaySoundClick();

        refreshAction();
        Hide();
    }

    public void ProfileNameChanged()
    {
        Debug.Log("ProfileNameChanged : " + profileName.text + "," + profileInputField.text);
        string nameCandidate = profileInputField.text;
        string oldName = UserInfoManager.Instance().GetUserName();
        // The input is accepted only if it differs from the stored name and is not blank after
        // trimming; it is stored untrimmed, so " Bob " keeps its spaces.
        if (nameCandidate != oldName && StringIsOK(nameCandidate))
        {
            FirebaseIO.ChangeName(nameCandidate);
            UserInfoManager.Instance().SetUserName(nameCandidate);
            profileInputField.text = nameCandidate;
        }
        else
        {
            // Rejected or unchanged input puts the stored name back in the field.
            profileInputField.text = oldName;
        }
    }

    private string TrimString(string original)
    {
        string result = original;
        result = result.TrimStart();
        result = result.TrimEnd();
        return result;
    }

    private bool StringIsOK(string userName)
    {
        string trimmed = TrimString(userName);
        // Empty or whitespace-only names fail this check.
        return trimmed != string.Empty;
    }

    public void Refresh()
    {
        profileInputField.text = UserInfoManager.Instance().GetUserName();

        Texture2D profileTexture = UserInfoManager.Instance().profileBigImageTexture;

        // Needs profileBigImageTexture to be set; the sprite covers the whole texture with its
        // pivot at the bottom-left corner.
        this.profilePicture.sprite = Sprite.Create(profileTexture, new Rect(0, 0, profileTexture.width, profileTexture.height), Vector2.zero);

        if (FB.IsLoggedIn)
        {
            fbLoginText.text = I2.Loc.ScriptLocalization.LOGOUT;
        }
        else
        {
            fbLoginText.text = I2.Loc.ScriptLocalization.LOGIN;
        }

        RefreshSoundPanel();
    }

    public void FacebookButtonClicked()
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();
        if (FB.IsLoggedIn)
        {
            Debug.Log("Logout");
            FB.LogOut();

            Refresh();
            // Refreshes at once and again one second later through Invoke, which finds Refresh by
            // name.
            Invoke("Refresh", 1.0f);
        }
        else
        {
            networkConnectingPanel.ShowFbLogin();

            // The connecting panel hides on both success and failure, but only success refreshes
            // the controls.
            FBSDKLogin.Instance().Login(() =>
            {
                networkConnectingPanel.HideFbLogin();
                Refresh();
            },
                (FBSDKLogin.FailedType type) =>
                {
                    networkConnectingPanel.HideFbLogin();
                });

        }
    }

    public void MailButtonClicked()
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();

        OpenMailer.OpenMail();
    }
}
