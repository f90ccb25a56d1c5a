/*
 * Locked-mode content of the popup. Locked stores the box and writes the unlock prompt with its
 * duration, and the button starts unlocking that box and hides the popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TimeTreasureLockedPanel : MonoBehaviour
{
    [SerializeField]
    Text leftTimeText;
    [SerializeField]
    TimeTreasurePopupPanel timeTreasurePopupPanel;

    /// <summary>
    /// Set by Locked, which must run before ButtonClicked.
    /// </summary>
    TimeTreasureBox timeTreasureBox;

    public void ButtonClicked()
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();
        TreasureBoxManager.Instance().StartUnlock(timeTreasureBox.boxIndex);
        timeTreasurePopupPanel.Hide();
    }

	public void Locked(TimeTreasureBox _timeTreasureBox)
    {
        timeTreasureBox = _timeTreasureBox;
        // The text is the unlock label followed by at most two time units. For example, 0:45:00
        // gives the label plus 45 minutes, because zero seconds are left out.
        TimeSpan unlockSpan = TreasureBoxManager.Instance().UnlockSpan(timeTreasureBox.boxIndex);
        string unlockText = I2.Loc.ScriptLocalization.TRANS3_UNLOCK;
        if (unlockSpan.Hours > 0)
        {
            unlockText += unlockSpan.Hours.ToString() + I2.Loc.ScriptLocalization.TRANS3_HOUR;

            if(unlockSpan.Minutes > 0)
            {
                unlockText += unlockSpan.Minutes.ToString() + I2.Loc.ScriptLocalization.TRANS3_MINUTE;
            }
        }
        else if(unlockSpan.Minutes > 0)
        {
            unlockText += unlockSpan.Minutes.ToString() + I2.Loc.ScriptLocalization.TRANS3_MINUTE;

            if(unlockSpan.Seconds > 0)
            {
                unlockText += unlockSpan.Seconds.ToString() + I2.Loc.ScriptLocalization.TRANS3_SECOND;
            }
        }
        else
        {
            unlockText += unlockSpan.Seconds.ToString() + I2.Loc.ScriptLocalization.TRANS3_SECOND;
        }
        leftTimeText.text = unlockText;
    }
}
