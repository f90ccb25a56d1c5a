/*
 * Displays one mission row with its reward, goal text, icon, progress bar and a claim button. The
 * claim button is enabled once progress reaches the target. SetMission stores the mission and
 * sends it to a normal or a daily renderer. The two renderers read progress from different
 * sources. Claiming hands the mission and this cell to the owning MissionPanel, which plays the
 * slide animations.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionCell : MonoBehaviour {
	[SerializeField] Text targetText;
	[SerializeField] Button getButton;
	[SerializeField] Image disableButton;

	[SerializeField] MissionPanel missionPanel;

	[SerializeField] Text coinText;
	[SerializeField] Text disableCoinText;

	[SerializeField] MissionProgressPanel missionProgressPanel;

	[SerializeField] MissionTargetPanel missionTargetPanel;

	[SerializeField] MissionCellAnimation missionCellAnimation;

	Mission currentMission;

	/// <summary>
	/// Slot position set by MissionPanel; it is -1 until then. It picks the template for any
	/// replacement cell and is passed to MissionManager.Complete.
	/// </summary>
	public int index = -1;

	public void RefreshMissionPanel()
	{
		missionPanel.Refresh();
	}

	/// <summary>
	/// Shows either the live claim button or its disabled image, never both.
	/// </summary>
	void SetButton(bool isClickable)
	{
		getButton.gameObject.SetActive(isClickable);
		disableButton.gameObject.SetActive(!isClickable);
	}

	public void SetMission(Mission mission)
	{
		SetMissionImpl(mission);
	}

	/// <summary>
	/// Each normal mission type reads progress from its own source: Rating from RatingManager,
	/// StraightVictory from the best streak, the Total types from mission.missionCurrent, and
	/// FriendNumber from friend victories. A type with no branch leaves the text and button
	/// unchanged.
	/// </summary>
	void SetNormalMissionImpl(Mission mission)
	{
		missionTargetPanel.SetMissionType(mission.missionType);
		if(mission.missionType == MissionType.Type.Rating)
		{
			targetText.text = mission.missionTarget.ToString("N0");
			
			var current = RatingManager.Instance().GetRating();
			// Rating uses SetRateProgress, so the bar only fills over the last 100 points before
			// the target.
			missionProgressPanel.SetRateProgress(current, mission.missionTarget);
			SetButton(current >= mission.missionTarget);
		}
		else if(mission.missionType == MissionType.Type.StraightVictory)
		{
			targetText.text = I2.Loc.ScriptLocalization.STRAIGHT_VICTORY_PRE + mission.missionTarget + I2.Loc.ScriptLocalization.STRAIGHT_VICTORY;
			
			var current = MissionStraightVictoryManager.Instance().MaxStraightVictory;
			missionProgressPanel.SetProgress(current, mission.missionTarget);
			SetButton(current >= mission.missionTarget);
		}
		else if(mission.missionType == MissionType.Type.TotalVictory)
		{
			targetText.text = mission.missionTarget.ToString("N0") + I2.Loc.ScriptLocalization.WIN.ToLower();
			
			var current = mission.missionCurrent;
			missionProgressPanel.SetProgress(current, mission.missionTarget);
			SetButton(current >= mission.missionTarget);
		}
		else if(mission.missionType == MissionType.Type.TotalFlag)
		{
			targetText.text = mission.missionTarget.ToString("N0") + " " + I2.Loc.ScriptLocalization.FLAG.ToLower();

			var current = mission.missionCurrent;
			missionProgressPanel.SetProgress(current, mission.missionTarget);
			SetButton(current >= mission.missionTarget);
		}
		else if(mission.missionType == MissionType.Type.TotalCell)
		{
			targetText.text = mission.missionTarget.ToString("N0") + " " + I2.Loc.ScriptLocalization.CELL.ToLower();

			var current = mission.missionCurrent;
			missionProgressPanel.SetProgress(current, mission.missionTarget);
			SetButton(current >= mission.missionTarget);
		}
		else if(mission.missionType == MissionType.Type.FriendNumber)
		{
			targetText.text = I2.Loc.ScriptLocalization.TRANS2_MISSION_WIN_FRIEND_PRE + mission.missionTarget + I2.Loc.ScriptLocalization.TRANS2_MISSION_WIN_FRIEND;

			var current = FriendRecordManager.Instance().GetFriendVictoryNumber();
			missionProgressPanel.SetProgress(current, mission.missionTarget);
			SetButton(current >= mission.missionTarget);
		}
	}

	/// <summary>
	/// Daily missions take their progress from the single DailyMissionManager value for every type,
	/// rather than from per-type sources.
	/// </summary>
	void SetDailyMissionImpl(Mission mission)
	{
		missionTargetPanel.SetMissionType(mission.missionType);
		GetComponentInChildren<DailyMissionPanel>(true).SetDailyMission(mission.dailyMisionInfo);

		// Read before the type check and shared by every branch below.
		var current = DailyMissionManager.Instance().GetCurrentValue();

		if(mission.missionType == MissionType.Type.Rating)
		{
			targetText.text = mission.missionTarget.ToString("N0");
			missionProgressPanel.SetProgress(current, mission.missionTarget);
			SetButton(current >= mission.missionTarget);
		}
		else if(mission.missionType == MissionType.Type.StraightVictory)
		{
			targetText.text = I2.Loc.ScriptLocalization.STRAIGHT_VICTORY_PRE + mission.missionTarget + I2.Loc.ScriptLocalization.STRAIGHT_VICTORY;
			missionProgressPanel.SetProgress(current, mission.missionTarget);
			SetButton(current >= mission.missionTarget);
		}
		else if(mission.missionType == MissionType.Type.TotalVictory)
		{
			targetText.text = I2.Loc.ScriptLocalization.TOTAL + " " + mission.missionTarget + I2.Loc.ScriptLocalization.WIN.ToLower();
			missionProgressPanel.SetProgress(current, mission.missionTarget);
			SetButton(current >= mission.missionTarget);
		}
		else if(mission.missionType == MissionType.Type.TotalFlag)
		{
			targetText.text = I2.Loc.ScriptLocalization.TOTAL + " " + mission.missionTarget + " " + I2.Loc.ScriptLocalization.FLAG.ToLower();
			missionProgressPanel.SetProgress(current, mission.missionTarget);
			SetButton(current >= mission.missionTarget);
		}
		else if(mission.missionType == MissionType.Type.TotalCell)
		{
			targetText.text = I2.Loc.ScriptLocalization.TOTAL + " " + mission.missionTarget + " " + I2.Loc.ScriptLocalization.CELL.ToLower();
			missionProgressPanel.SetProgress(current, mission.missionTarget);
			SetButton(current >= mission.missionTarget);
		}
		else if(mission.missionType == MissionType.Type.DailyComplete)
		{
			targetText.text = I2.Loc.ScriptLocalization.COMPLETE_DAILY_MISSION;
			// A finished daily set shows a full bar, replaces the reward with "---" and keeps the
			// button disabled, so it cannot be claimed.
			missionProgressPanel.SetProgress(1, 1);
			coinText.text = "---";
			disableCoinText.text = "---";
			SetButton(false);
		}
	}
	
	void SetMissionImpl(Mission mission)
	{
		currentMission = mission;
		// Both reward labels are written before dispatch; the DailyComplete branch later
		// overwrites them.
		coinText.text = mission.missionReward.rewardGold.ToString("N0");
		disableCoinText.text = mission.missionReward.rewardGold.ToString("N0");
		
		if(mission.isDailyMission)
		{
			SetDailyMissionImpl(mission);
		}
		else
		{
			SetNormalMissionImpl(mission);
		}
	}

	public void GetButtonClicked()
	{
		ZenneNixSoundManager.Instance().PlayID9MissionRewardGet();
		FirebaseAnalyticsLogger.GetMission(currentMission);
		Debug.Log("GetButtonClicked");
		// Hidden before Complete so a second tap during the slide-out animation cannot claim the
		// reward again.
		SetButton(false);
		missionPanel.Complete(currentMission, this);
	}

	public void GoodByeAnimation(System.Action complete)
	{
		missionCellAnimation.GoodByeAnimation(complete);
	}

	public void GoodMorningAnimation(System.Action complete)
	{
		missionCellAnimation.GoodMorningAnimation(complete);
	}
}
