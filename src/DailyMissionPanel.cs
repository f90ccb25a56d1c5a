/*
 * Shows a daily mission's title and a live countdown to its time limit. Update re-runs the
 * countdown every frame and refreshes the mission cell once the limit has passed.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using I2.Loc;

public class DailyMissionPanel : MonoBehaviour
{
	[SerializeField]
	private Text title;
	[SerializeField]
	private Text leftTime;
	[SerializeField]
	private MissionCell missionCell;

	private Mission.DailyMissionInfo currentInfo;

	public void SetDailyMission(Mission.DailyMissionInfo info)
	{
		currentInfo = info;

		// Indexes 0 to 2 get a number from 1 to 3 appended, and higher indexes show the plain
		// title. The title is then widened to fit its text.
		if (info.dailyMissionIndex  > 2)
		{
			title.text = ScriptLocalization.DAILY_MISSION;
		}
		else
		{
			title.text = ScriptLocalization.DAILY_MISSION + (info.dailyMissionIndex + 1);
		}

		var rectTransform = title.rectTransform;
		rectTransform.sizeDelta = new Vector2(title.preferredWidth, rectTransform.sizeDelta.y);

		TimeUpdate();
	}

	private void TimeUpdate()
	{
		// Nothing is shown until SetDailyMission supplies info.
		if (currentInfo == null)
		{
			return;
		}

		var span = currentInfo.timeLimit - DateTime.Now;
		if (span.TotalSeconds > 0)
		{
			// Each part is padded to two digits, so 3 hours 5 minutes 9 seconds shows as 03:05:09.
			leftTime.text = span.Hours.ToString("00") + ":" + span.Minutes.ToString("00") + ":" + span.Seconds.ToString("00");
		}
		else
		{
			leftTime.text = "00:00:00";
			missionCell.RefreshMissionPanel();
		}
	}

	private void Update()
	{
		TimeUpdate();
	}
}
