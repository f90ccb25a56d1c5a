/*
 * Formats a TimeSpan as localized text: hours then minutes, or minutes then seconds, or seconds
 * alone, leaving out a zero second part. For example, 1:05:30 drops the 30 seconds, a zero span
 * gives 0 seconds, and days are not shown.
 */
using UnityEngine;
using I2.Loc;
public class TimeUtility : MonoBehaviour {


	public static string TimeToString(System.TimeSpan time)
	{
		string timeText =string.Empty;
		if(time.Hours > 0)
		{
			timeText += time.Hours.ToString() + ScriptLocalization.TRANS3_HOUR;
			if(time.Minutes > 0)
			{
				timeText += time.Minutes.ToString() + ScriptLocalization.TRANS3_MINUTE;
			}
		}else if(time.Minutes > 0)
		{
			timeText += time.Minutes.ToString() + ScriptLocalization.TRANS3_MINUTE;
			if(time.Seconds > 0)
			{
				timeText += time.Seconds.ToString() + ScriptLocalization.TRANS3_SECOND;
			}
		}else{
			timeText+=time.Seconds.ToString() + ScriptLocalization.TRANS3_SECOND;
		}
		return timeText;
	}
}
