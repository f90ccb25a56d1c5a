/*
 * Plays the shared click sound when this panel's next button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class Login1Panel : MonoBehaviour
{
	[SerializeField] Text welcomText;
	[SerializeField] Text nextText;

	public void NextButtonClicked()
	{
		ZenneNixSoundManager.Instance().PlaySoundClick();
	}
}
