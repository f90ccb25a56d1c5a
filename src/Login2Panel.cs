/*
 * Start screen offering a Facebook or a normal sign-in. Each button plays the click sound and
 * hands off to LoginManager. Update picks a short or a long recommendation layout every frame from
 * the length of the localized recommend string.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class Login2Panel : MonoBehaviour
{
	[SerializeField] Text startDescriptionText;
	[SerializeField] Text startNormalText;
	[SerializeField] Text startFacebookText;
	[SerializeField] Text facebookAttensionText;
	[SerializeField] Text facebookRecommendText;
    [SerializeField] GameObject facebookRecommendShort;
    [SerializeField] GameObject facebookRecommendLong;

    [SerializeField] Button facebookButton;
    [SerializeField] Button normalButton;

    void Update()
    {
        // A localized string of five characters or fewer shows the short layout, and anything
        // longer shows the long one, so exactly one of the two is active.
        if (ScriptLocalization.LOGIN2_RECOMMEND.Length <= 5)
        {
            facebookRecommendShort.SetActive(true);
            facebookRecommendLong.SetActive(false);
        }
        else
        {
			facebookRecommendShort.SetActive(false);
			facebookRecommendLong.SetActive(true);
        }
    }

	public void StartFacebookButtonClicked()
	{
		ZenneNixSoundManager.Instance().PlaySoundClick();

        // The three clipboard entries mark the click, the success callback and the failure
        // callback, in that order.
        ClipboardManager.Instance().AddText("StartFacebookButtonClicked");

		LoginManager.Instance().StartFacebookLogin(
		delegate
		{
            ClipboardManager.Instance().AddText("StartFacebookButtonClicked2");
		}
		,
		delegate
		{
            ClipboardManager.Instance().AddText("StartFacebookButtonClicked3");
		});
	}

	public void StartNormalButtonClicked()
	{
		ZenneNixSoundManager.Instance().PlaySoundClick();

		LoginManager.Instance().StartNormalLogin();
	}
}
