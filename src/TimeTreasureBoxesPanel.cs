/*
 * Refreshes every time treasure box slot by calling each one's Show in list order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TimeTreasureBoxesPanel : MonoBehaviour
{
    [SerializeField]
    List<TimeTreasureBoxPanel> boxPanels;

    public void Show()
    {
        foreach(TimeTreasureBoxPanel panel in boxPanels)
        {
            panel.Show();
        }
    }
}
