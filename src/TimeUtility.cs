using UnityEngine;
using I2.Loc;
public class TimeUtility : MonoBehaviour {


	/// <summary>
	/// Shows at most two units. Hours is the 0–23 component, so days are dropped; zero or negative
	/// spans print only their seconds.
	/// </summary>
	public static string TimeToString(System.TimeSpan time)
	{
		var span = time;
		string str =string.Empty;
		if(span.Hours > 0)
		{
			str += span.Hours.ToString() + ScriptLocalization.TRANS3_HOUR;
			if(span.Minutes > 0)
			{
				str += span.Minutes.ToString() + ScriptLocalization.TRANS3_MINUTE;
			}
		}else if(span.Minutes > 0)
		{
			str += span.Minutes.ToString() + ScriptLocalization.TRANS3_MINUTE;
			if(span.Seconds > 0)
			{
				str += span.Seconds.ToString() + ScriptLocalization.TRANS3_SECOND;
			}
		}else{
			str+=span.Seconds.ToString() + ScriptLocalization.TRANS3_SECOND;
		}
		return str;
	}
}
