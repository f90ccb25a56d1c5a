/*
 * Fills and animates the header of the block reward panels: level and title text, new and level-up
 * icons that pop in with iTween, and a cancel button that can be collapsed and later grown back.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlockTreasureHeaderPanel : MonoBehaviour
{
	[SerializeField] private Text levelText;
	[SerializeField] private Text titleText;
	[SerializeField] private RawImage levelupIcon;
	[SerializeField] private RawImage newIcon;
	[SerializeField] private Image cancelButton;
	public const float showTime = 0.5f;
	public const float showIconTime = 0.33f;
	
	public void SetHeaderInfo(int level, BlockType.CardType cardType)
	{
		SetLevel(level);
		titleText.text = BlockType.BlockTitle(cardType);
	}

	public void SetLevel(int level)
	{
		levelText.text = "LV " + level;
	}

	/// <summary>
	/// With the default false, the cancel button's tween is stopped and the button is collapsed to
	/// zero width and height until ShowCancelButton grows it.
	/// </summary>
	public void Show(bool cancelButtonShow = false)
	{
		if (!cancelButtonShow)
		{
			iTween.Stop(cancelButton.gameObject);
			cancelButton.transform.localScale = Vector3.forward;
		}
		levelupIcon.gameObject.SetActive(false);
		newIcon.gameObject.SetActive(false);
	}

	public void ShowLevelUpIcon()
	{
		levelupIcon.gameObject.SetActive(true);
		// Vector3.forward is (0, 0, 1), so the icon starts with no width or height.
		levelupIcon.transform.localScale = Vector3.forward;
		iTween.ScaleTo(levelupIcon.gameObject, iTween.Hash("x", 1f, "y", 1f, "time", showIconTime, "easeType", "easeOutBack"));
	}

	public void ShowNewIcon()
	{
		newIcon.gameObject.SetActive(true);
		newIcon.transform.localScale = Vector3.forward;
		iTween.ScaleTo(newIcon.gameObject, iTween.Hash("x", 1f, "y", 1f, "time", showIconTime, "easeType", "easeOutBack"));
	}

	public void ShowCancelButton()
	{
		iTween.ScaleTo(cancelButton.gameObject, iTween.Hash("x", 1f, "y", 1f, "time", showTime, "easeType", "easeOutBack"));
	}
}
