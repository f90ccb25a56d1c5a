/*
 * Popup content for the box that is unlocking. Each frame it shows the coin cost to open now, a
 * skip label chosen by remaining time and the remaining time itself, and it switches the popup to
 * open mode when time runs out. The coin button spends coins to collect at once. The skip button
 * shows an AppLovin ad and, if the ad reports success, asks the manager to skip for this box.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TimeTreasureSelfUnlockingPanel : MonoBehaviour
{
    [SerializeField]
    Text leftTimeText;
    [SerializeField]
    Text coinText;
    [SerializeField]
    Text skipText;
    [SerializeField]
    TimeTreasurePopupPanel timeTreasurePopupPanel;
    [SerializeField]
    CoinPurchasePopup coinPurchasePopup;

    TimeTreasureBox timeTreasureBox;

    /// <summary>
    /// Minute threshold for the skip label: above it the 30-minute skip text is shown, and at or
    /// below it the open-soon text.
    /// </summary>
    public const int SkipMinute = 30;
    
    public void ButtonClicked()
    {
        int unlockCoin = TreasureBoxManager.Instance().UnlockCoin(timeTreasureBox.boxIndex);
        // With too few coins it opens the coin purchase popup and spends nothing.
        if (CoinManager.Instance().GetRealCoin() < unlockCoin)
        {
            ZenneNixSoundManager.Instance().PlaySoundClick();
            coinPurchasePopup.Show(true);
            return;
        }
        FirebaseAnalyticsLogger.TimeShortening(timeTreasureBox.currentType, unlockCoin);
        CoinManager.Instance().UseCoin(unlockCoin);
        TreasureBoxManager.Instance().GetTreasure(timeTreasureBox.boxIndex);
        timeTreasurePopupPanel.Hide();
    }

    public void SkipButtonClicked()
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();

        // If no ad is ready, only the click sound plays. Otherwise music stops for the ad and
        // resumes whether or not the ad succeeded.
        if (AppLovinManager.Instance().IsReady())
        {
            ZenneNixSoundManager.Instance().StopMusic();
            AppLovinManager.Instance().Show((bool success) =>
            {
                ZenneNixSoundManager.Instance().PlayNormalMusic();
                if (success)
                {
                    TreasureBoxManager.Instance().Skip(timeTreasureBox.boxIndex);
                }
            });
        }
    }

    private void Update()
    {
        coinText.text = TreasureBoxManager.Instance().UnlockCoin(timeTreasureBox.boxIndex).ToString("N0");

        TimeSpan leftSpan = TreasureBoxManager.Instance().UnlockSpan(timeTreasureBox.boxIndex);

        // For example, 45 minutes left shows the skip text, and exactly 30 minutes shows the
        // open-soon text.
        if(leftSpan.TotalMinutes > SkipMinute)
        {
            skipText.text = I2.Loc.ScriptLocalization.TRANS7_30M_SKIP;
        }
        else
        {
            skipText.text = I2.Loc.ScriptLocalization.TRANS3_OPEN_SOON;
        }
        
        string leftTimeString = I2.Loc.ScriptLocalization.TRANS3_UNLOCK;
        if (leftSpan.Hours > 0)
        {
            leftTimeString += leftSpan.Hours.ToString() + I2.Loc.ScriptLocalization.TRANS3_HOUR;

            if (leftSpan.Minutes > 0)
            {
                leftTimeString += leftSpan.Minutes.ToString() + I2.Loc.ScriptLocalization.TRANS3_MINUTE;
            }
        }
        else if (leftSpan.Minutes > 0)
        {
            leftTimeString += leftSpan.Minutes.ToString() + I2.Loc.ScriptLocalization.TRANS3_MINUTE;

            if (leftSpan.Seconds > 0)
            {
                leftTimeString += leftSpan.Seconds.ToString() + I2.Loc.ScriptLocalization.TRANS3_SECOND;
            }
        }
        else
        {
            leftTimeString += leftSpan.Seconds.ToString() + I2.Loc.ScriptLocalization.TRANS3_SECOND;
        }
        leftTimeText.text = leftTimeString;

        // At zero the popup switches to open mode, and Open deactivates this panel, so this Update
        // stops firing.
        if(leftSpan.TotalSeconds <= 0.0d)
        {
            timeTreasurePopupPanel.Open(timeTreasureBox);
        }
    }

    public void SelfUnlocking(TimeTreasureBox _timeTreasureBox)
    {
        timeTreasureBox = _timeTreasureBox;
    }
}
