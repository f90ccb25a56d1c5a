/*
 * Styles a footer button. When enable is true, the button stops taking clicks and is drawn black
 * with white text; false makes it a clickable white button with black text.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeckFotterButton : MonoBehaviour
{
	[SerializeField]
	private Button button;
	[SerializeField]
	private Image image;
	[SerializeField]
	private Text text;

	public void SetEnable(bool enable)
	{
		if (enable)
		{
			button.enabled = false;
			image.color = Color.black;
			text.color = Color.white;
		}
		else
		{
			button.enabled = true;
			image.color = Color.white;
			text.color = Color.black;
		}
	}
	
}
