/*
 * Each frame, shows ShopSkillBlockManager's remaining time between two localized strings; when the
 * time goes negative it calls Check instead and leaves the label unchanged for that frame.
 */
using I2.Loc;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShopBlockSkillLeftTimePanel : MonoBehaviour
{
    [SerializeField] Text leftTimeText;

    private void Update()
    {
        string text = ScriptLocalization.TRANS4_CARD_EXCHANGE_PRE;
        TimeSpan span = ShopSkillBlockManager.Instance().GetLeftTime();
        if (span.TotalSeconds < 0)
        {
            ShopSkillBlockManager.Instance().Check();
            return;
        }
        text += TimeUtility.TimeToString(span);
        text += ScriptLocalization.TRANS4_CARD_EXCHANGE;
        leftTimeText.text = text;
    }
}
