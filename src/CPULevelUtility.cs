/*
 * Picks the CPU opponent level from the player's record and rating. Fewer than 2 total victories
 * gives Random, fewer than 8 gives ThinkFirstLevel1, and after that the rating bands below 1500,
 * 2000 and 4000, and above, split between levels by Random.value draws.
 */
using UnityEngine;

public class CPULevelUtility : MonoBehaviour
{
	public static CPULevel.Type SelectCPULevelType()
	{
		int rating = RatingManager.Instance().GetRating();
		if (RecordManager.Instance().TotalVictoryNumber() < 2)
		{
			return CPULevel.Type.Random;
		}
		if (RecordManager.Instance().TotalVictoryNumber() < 8)
		{
			return CPULevel.Type.ThinkFirstLevel1;
		}
		if (rating < 1500)
		{
			if (Random.value < 0.5f)
			{
				return CPULevel.Type.ThinkFirstLevel2;
			}
			return CPULevel.Type.ThinkFirst;
		}
		if (rating < 2000)
		{
			if (Random.value < 0.5f)
			{
				return CPULevel.Type.ThinkFirst;
			}
			return CPULevel.Type.ThinkSecondLight;
		}
		if (rating < 4000)
		{
			// IsHighSpec returns false, so ThinkSecond comes about a third of the time here and
			// the other two levels share the rest evenly.
			if (Random.value < 0.33f || IsHighSpec())
			{
				return CPULevel.Type.ThinkSecond;
			}
			if (Random.value < 0.5f)
			{
				return CPULevel.Type.ThinkSecondLight;
			}
			return CPULevel.Type.ThinkFirst;
		}
		if (Random.value < 0.5f || IsHighSpec())
		{
			return CPULevel.Type.ThinkSecond;
		}
		return CPULevel.Type.ThinkSecondLight;
	}

	private static bool IsHighSpec()
	{
		return false;
	}
}
