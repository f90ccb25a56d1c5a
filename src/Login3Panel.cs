/*
 * Name-entry panel for the normal sign-in. The OK button is enabled only while the input, trimmed
 * of leading and trailing whitespace, is non-empty. Pressing it sends the trimmed name to
 * LoginManager.FinishNormalLogin.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class Login3Panel : MonoBehaviour
{
	[SerializeField] Text nameInputTitleText;
	[SerializeField] Text nameInputDescriptionText;
	[SerializeField] Button okButton;
	[SerializeField] InputField inputField;

    void Awake()
    {
        // Stays disabled until Update first re-checks the input.
        okButton.interactable = false;
    }
    void Update()
    {
        okButton.interactable = StringIsOK(inputField.text);
    }

    public bool IsOKButtonClickable()
    {
        return okButton.IsInteractable();
    }

	public void OKButtonClicked()
	{
		ZenneNixSoundManager.Instance().PlaySoundClick();

		string userName = inputField.text;
        userName = TrimString(userName);

        LoginManager.Instance().FinishNormalLogin(userName);
    }


	public void InputComplete()
	{
        okButton.interactable = StringIsOK(inputField.text);
	}

    string TrimString(string original)
    {
        string result = original;
		result = result.TrimStart();// 頭の空白削除
		result = result.TrimEnd();// 末尾の空白削除

        return result;
    }

    bool StringIsOK(string userName)
    {
        string trimmed = TrimString(userName);

        // Whitespace-only input such as "   " trims to empty and keeps the button disabled.
        return trimmed != string.Empty;
    }
}
