/*
 * Shows one game record as a row with player names, ratings, scores, date, and a localized win or
 * loss from the viewpoint of a given user. Clicking the row opens that record in replay mode.
 * SetGameRecord stores the record in the public field that ViewButtonClicked later hands to
 * ReplayManager, so SetGameRecord must run first. SetAlpha fades every text and image in the three
 * lists together.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using Newtonsoft.Json;

public class RecordCell : MonoBehaviour
{
	[SerializeField] private Text blackName;
	[SerializeField] private Text whiteName;
	[SerializeField] private Text date;
	[SerializeField] private Text blackRate;
	[SerializeField] private Text whiteRate;
	[SerializeField] private Text result;
	[SerializeField] private Image background;
    [SerializeField] private Text blackScore;
    [SerializeField] private Text whiteScore;
    [SerializeField] private List<Text> allTexts;
    [SerializeField] private List<RawImage> allRawImages;
    [SerializeField] private List<Image> allImages;

	public int index;

	public GameRecord record;

    public void SetAlpha(float alpha)
    {
        foreach (var text in allTexts)
        {
            var newColor = text.color;
            newColor.a = alpha;
            text.color = newColor;
        }

        foreach (var rawimage in allRawImages)
        {
            var newColor = rawimage.color;
            newColor.a = alpha;
            rawimage.color = newColor;
        }
        
        foreach (var image in allImages)
        {
            var newColor = image.color;
            newColor.a = alpha;
            image.color = newColor;
        }
    }
    
	public void SetGameRecord(GameRecord gameRecord, string userId)
	{
		record = gameRecord;
		blackName.text = gameRecord.blackPlayerInfo.name;
		whiteName.text = gameRecord.whitePlayerInfo.name;
		// A side's name becomes "YOU" when its id equals the signed-in user's id from
		// UserInfoManager; this check does not use the userId argument.
		if (gameRecord.blackPlayerInfo.id == UserInfoManager.Instance().GetUserId())
		{
			blackName.text = "YOU";
		}
		if (gameRecord.whitePlayerInfo.id == UserInfoManager.Instance().GetUserId())
		{
			whiteName.text = "YOU";
		}
		
		// N0 gives a whole number with group separators, such as 1,500 in English culture.
		blackRate.text = gameRecord.blackPlayerInfo.rating.ToString("N0");
		whiteRate.text = gameRecord.whitePlayerInfo.rating.ToString("N0");

        // Black's shown score adds komi with one decimal and keeps the raw result in brackets: a
        // result of 30 with komi 6.5 shows "36.5 (30)".
        var blackScoreStr = string.Format("{0:f1}", (gameRecord.blackResult + gameRecord.komi));
        blackScore.text = blackScoreStr + " (" + gameRecord.blackResult.ToString("N0") + ")";
        whiteScore.text = gameRecord.whiteResult.ToString("N0");
        
		// The date is built as year/month/day hour:minute, with every part except the year padded
		// to two digits.
		date.text = gameRecord.date.Year + "/" + gameRecord.date.Month.ToString("D2") + "/" + gameRecord.date.Day.ToString("D2") + " " + gameRecord.date.Hour.ToString("D2") + ":" + gameRecord.date.Minute.ToString("D2");

		// Win or loss is judged for the userId argument; any id that is not black's counts as the
		// white side.
		var isBlack = userId == gameRecord.blackPlayerInfo.id;
		// For any result type other than the two wins, the result text is not set here and keeps
		// whatever it held before.
		if (gameRecord.result == GameRecord.ResultType.WinBlack)
		{
			if (isBlack)
			{
				result.text = ScriptLocalization.WIN_FORMAL;
			}
			else
			{
				result.text = ScriptLocalization.LOSE_FORMAL;
			}
		}
		else if (gameRecord.result == GameRecord.ResultType.WinWhite)
		{
			if (!isBlack)
			{
				result.text = ScriptLocalization.WIN_FORMAL;
			}
			else
			{
				result.text = ScriptLocalization.LOSE_FORMAL;
			}
		}
		// At most one reason is appended, checked in the order time up, connection loss, then
		// finished on the way.
		if (record.timeUp)
		{
			result.text += "(" + ScriptLocalization.TIMEUP + ")";
		}
		else if (record.connectionLoss)
		{
			result.text += "(" + ScriptLocalization.CONNECTION_UP + ")";
		}
        else if (record.finishOnWay)
        {
            result.text += "(" + ScriptLocalization.TRANS2_GAME_RETIRE + ")";
        }
}

	public void ViewButtonClicked()
	{
		ZenneNixSoundManager.Instance().PlaySoundClick();
		// The mode is switched to Replay before the record is handed to ReplayManager.
		ModeManager.Instance().SetMode(ModeManager.Mode.Replay);
		ReplayManager.Instance().SetRecord(record);
		// In clipboard mode the clipboard is cleared and the whole record is added as JSON.
		if (ReleaseManager.IsClipboardMode())
		{
			ClipboardManager.Instance().Clear();
			ClipboardManager.Instance().AddText(JsonConvert.SerializeObject(record));
		}
	}
}
