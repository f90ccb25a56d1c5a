/*
 * Shows a box that is unlocking. Show sets the texture and activates the panel, and SetInfo, fed
 * by the box panel, writes the remaining time and the coin cost.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TimeTreasureBoxUnlockingPanel : MonoBehaviour
{
    [SerializeField]
    Text leftTimeText;
    [SerializeField]
    Text coinText;
    [SerializeField]
    RawImage treasureImage;

    public void Show(TimeTreasureBox box)
    {
        treasureImage.texture = TreasureBoxManager.Instance().ClosedTreasureTexture(box.currentType);
        gameObject.SetActive(true);
    }

    public void SetInfo(TimeSpan leftTime, int coin)
    {
        string leftTimeString = I2.Loc.ScriptLocalization.TRANS3_LEFT_TIME;
        // A localized left-time label longer than 8 characters turns on a line break between the
        // two time units.
        bool multiLine = leftTimeString.Length > 8;
        if (multiLine)
        {
            leftTimeString = string.Empty;
        }
        leftTimeString = string.Empty;

        // For example, 2:05:10 with multiLine gives 2 hours, a newline, then 5 minutes; seconds
        // are dropped once hours are shown.
        if(leftTime.Hours > 0)
        {
            leftTimeString += leftTime.Hours.ToString() + I2.Loc.ScriptLocalization.TRANS3_HOUR;
            if(leftTime.Minutes > 0)
            {
                if (multiLine)
                {
                    leftTimeString += "\n";
                }
                leftTimeString += leftTime.Minutes.ToString() + I2.Loc.ScriptLocalization.TRANS3_MINUTE;
            }
        }
        else if(leftTime.Minutes > 0)
        {
            leftTimeString += leftTime.Minutes.ToString() + I2.Loc.ScriptLocalization.TRANS3_MINUTE;
            if(leftTime.Seconds > 0)
            {
                if (multiLine)
                {
                    leftTimeString += "\n";
                }
                leftTimeString += leftTime.Seconds.ToString() + I2.Loc.ScriptLocalization.TRANS3_SECOND;
            }
        }
        else
        {
            leftTimeString += leftTime.Seconds.ToString() + I2.Loc.ScriptLocalization.TRANS3_SECOND;
        }
        leftTimeText.text = leftTimeString;
        // N0 adds group separators and no decimals under the current culture, for example 12345 as
        // 12,345.
        coinText.text = coin.ToString("N0");
    }
}
