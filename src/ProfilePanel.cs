/*
 * Fills the profile panel with the user's icon and name and a win summary built from RecordManager
 * totals. It also opens the history page, but only once the tutorial is finished.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class ProfilePanel : MonoBehaviour
{
	[SerializeField] private Image userIcon;
	[SerializeField] private Text userName;
	[SerializeField] private Text blackText;
	[SerializeField] private Text whiteText;
	[SerializeField] private Text totalText;
	[SerializeField] private MyPagePanel myPagePanel;

	public void Show()
	{
		// Icon and name are filled only when both fields are assigned; the win summary is always
		// built.
		if (userIcon != null && userName != null)
		{
			var texture = UserInfoManager.Instance().profileBigImageTexture;

			// The sprite covers the whole texture, with its pivot at the bottom-left corner.
			userIcon.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
			userName.text = UserInfoManager.Instance().GetUserName();
		}

		// true asks for black-side victories and false for white-side; they are shown as GREEN and
		// PINK, and TOTAL is their sum.
		var totalBlack = RecordManager.Instance().GetTotalResult(true, RecordManager.ResultType.Victory);
		var totalWhite = RecordManager.Instance().GetTotalResult(false, RecordManager.ResultType.Victory);

		var blackStr = "GREEN " + totalBlack + ScriptLocalization.WIN;
        var whiteStr = "PINK " + totalWhite + ScriptLocalization.WIN;
        totalText.text = "TOTAL " + (totalBlack + totalWhite) + ScriptLocalization.WIN;
		var totalStraightBlack = RecordManager.Instance().BlackStraightVictory;
		var totalStraightWhite = RecordManager.Instance().WhiteStraightVictory;
		var totalStraight = RecordManager.Instance().StraightVictory;

        blackText.text = blackStr + " / " + whiteStr;
		if (totalStraight > 0)
		{
			// A prefix equal to a single space is left out, so 3 straight wins append " (3" plus
			// the suffix and ")"; any other prefix goes before the number.
			if (ScriptLocalization.ON_STRAIGHT_VICTORY_PRE == " ")
			{
				totalText.text += " (" + totalStraight + ScriptLocalization.ON_STRAIGHT_VICTORY + ")";
			}
			else
			{
				totalText.text += " (" + ScriptLocalization.ON_STRAIGHT_VICTORY_PRE + totalStraight + ScriptLocalization.ON_STRAIGHT_VICTORY + ")";
			}
		}
    }

	public void HistoryButtonClicked()
	{
		// Clicks do nothing, not even the sound, until the tutorial is finished.
		if (!TutorialManager.Instance().IsTutorialFinish()) return;
        ZenneNixSoundManager.Instance().PlaySoundClick();
        // The page is activated before Refresh and Show are called on it.
        myPagePanel.gameObject.SetActive(true);
		myPagePanel.Refresh();
		myPagePanel.Show();
	}
}
