/*
 * Result sharing controls: on start only the general share button stays visible, and clicking it
 * plays the click sound and calls ShareImage.Share.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubResultPanel : MonoBehaviour
{
	[SerializeField] Button facebookButton;
	[SerializeField] Button twitterButton;
	[SerializeField] Button lineButton;
	[SerializeField] Button shareButton;

	// Use this for initialization
	void Start ()
	{
		facebookButton.gameObject.SetActive(false);
        twitterButton.gameObject.SetActive(false);
        lineButton.gameObject.SetActive(false);
		shareButton.gameObject.SetActive(true);
	}
	
	public void ShareButtonClicked()
	{
		ZenneNixSoundManager.Instance().PlaySoundClick();
		ShareImage.Share();
    }
}
