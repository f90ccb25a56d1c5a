/*
 * Builds and refreshes the list of mission cells, and handles claiming a reward. Show destroys
 * every existing cell and creates new ones from per-slot templates for up to five current
 * missions. Complete pays a gold reward and asks the matching manager for the next mission. It
 * then slides the old cell out and slides a new cell into the same slot before rebuilding the
 * whole list.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MissionPanel : MonoBehaviour {
	List<MissionCell> missionCellList = new List<MissionCell>();
	/// <summary>
	/// Indexed by slot, so it needs at least as many entries as missions shown, up to five.
	/// </summary>
	[SerializeField] List<MissionCell> cellTemplates;

	[SerializeField] FooterPanel fotterPanel;

	public void Refresh()
	{
		Show();
	}

	public void Complete(Mission mission, MissionCell missionCell)
	{
		if(mission.missionReward.rewardType == MissionReward.RewardType.Gold)
		{
			ZenneNixSoundManager.Instance().PlayID4Gold();
			CoinManager.Instance().AddCoin(mission.missionReward.rewardGold);
		}

		Mission nextMission = null;

		if(mission.isDailyMission)
		{
			// A completed daily mission is replaced from DailyMissionManager and stored back in
			// MissionManager; a normal mission is completed by slot index.
			nextMission = DailyMissionManager.Instance().Complete(mission);
			MissionManager.Instance().SetDailyMission(nextMission);
		}
		else
		{
			nextMission = MissionManager.Instance().Complete(mission, missionCell.index);	
		}

		if(mission.missionType == MissionType.Type.StraightVictory)
		{
			MissionStraightVictoryManager.Instance().CashClear();
		}

		missionCell.GoodByeAnimation(()=>
		{
			Debug.Log("EndMissionCellAnimation");

			if(nextMission != null)
			{
				// The replacement cell is added to missionCellList so the following Show destroys
				// it with the rest, including the old cell.
				var cell = Instantiate(cellTemplates[missionCell.index], cellTemplates[missionCell.index].transform.parent);
				cell.index = missionCell.index;
				cell.SetMission(nextMission);
				cell.gameObject.SetActive(true);
				missionCellList.Add(cell);
				cell.GoodMorningAnimation(()=>
				{
					Show();
				});
			}
			else
			{
				Show();
			}
		});
	}
	
	public void Show()
	{
		fotterPanel.ShowMissionNewIcon();

		foreach(var cell in missionCellList)
		{
			DestroyImmediate(cell.gameObject);
		}
		missionCellList.Clear();

		var currentMissions = MissionManager.Instance().GetCurrentMission();
		
		for(int i = 0;i < currentMissions.Count;i++)
		{
			// Missions after the fifth are skipped and get no cell.
			if(i >= 5)
			{
				continue;
			}
			var mission = currentMissions[i];
			Debug.Log("mission[" + i + "] : " + mission.missionType + "," + mission.isDailyMission);
			var cell = Instantiate(cellTemplates[i], cellTemplates[i].transform.parent);
			cell.index = i;
			cell.SetMission(mission);
			cell.gameObject.SetActive(true);
			missionCellList.Add(cell);
		}
	}
}
