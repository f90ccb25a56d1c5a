/*
 * Open-mode content of the popup: SetOpen stores the box, and the button logs the collection, asks
 * the manager for the treasure and hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeTreasureOpenPanel : MonoBehaviour
{
    [SerializeField]
    TimeTreasurePopupPanel timeTreasurePopupPanel;

    TimeTreasureBox timeTreasureBox;
    
    public void ButtonClicked()
    {
        FirebaseAnalyticsLogger.GetTreasure(timeTreasureBox.currentType);
        TreasureBoxManager.Instance().GetTreasure(timeTreasureBox.boxIndex);
        timeTreasurePopupPanel.Hide();
    }

	public void SetOpen(TimeTreasureBox _timeTreasureBox)
    {
        timeTreasureBox = _timeTreasureBox;
    }
}
