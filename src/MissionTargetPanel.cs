/*
 * Shows a trophy icon for Rating missions and a blank spacer for every other type.
 */
using UnityEngine;

public class MissionTargetPanel : MonoBehaviour {

	[SerializeField] GameObject torophy;
	[SerializeField] GameObject flag;
	[SerializeField] GameObject friend;
	[SerializeField] GameObject space;

	public void SetMissionType(MissionType.Type missionType)
	{
		// All icons are cleared first so that only the chosen one remains visible.
		torophy.SetActive(false);
		flag.SetActive(false);
		friend.SetActive(false);
		space.SetActive(false);

		if(missionType == MissionType.Type.Rating)
		{
			torophy.SetActive(true);	
		}
		else
		{
			space.SetActive(true);
		}
	}
}
