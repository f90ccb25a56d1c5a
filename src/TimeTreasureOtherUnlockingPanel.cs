/*
 * Popup content for a locked box while another box is unlocking: it shows the coin cost to open it
 * now, and the button spends those coins and collects the treasure.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeTreasureOtherUnlockingPanel : MonoBehaviour
{
    [SerializeField]
    Text coinText;
    [SerializeField]
    TimeTreasurePopupPanel timeTreasurePopupPanel;
    [SerializeField]
    CoinPurchasePopup coinPurchasePopup;

    TimeTreasureBox timeTreasureBox;
    
    public void ButtonClicked()
    {
        int unlockCoin = TreasureBoxManager.Instance().UnlockCoin(timeTreasureBox.boxIndex);
        // With too few coins it opens the coin purchase popup and leaves the box and the popup as
        // they are.
        if(CoinManager.Instance().GetRealCoin() < unlockCoin)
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

    private void Update()
    {
        // The cost is reread every frame, so the shown price follows the manager's current value.
        coinText.text = (TreasureBoxManager.Instance().UnlockCoin(timeTreasureBox.boxIndex)).ToString("N0");
    }

    public void OtherUnlocking(TimeTreasureBox _timeTreasureBox)
    {
        timeTreasureBox = _timeTreasureBox;
    }
}
