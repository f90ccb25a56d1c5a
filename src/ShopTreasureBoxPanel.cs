/*
 * Shop entry for one treasure type: each frame it shows the manager's coin price for that type,
 * and a click logs the purchase and opens the confirmation panel for that type.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShopTreasureBoxPanel : MonoBehaviour
{
    public TreasureType.Type treasureType;
    [SerializeField]
    private Button treasureButton;
    [SerializeField]
    private Text treasureCoinText;
    [SerializeField]
    private GameObject origin;
    [SerializeField]
    private ConfirmTreasurePanel confirmTreasurePanel;
    [SerializeField]
    private BlockTreasurePanel blockTreasurePanel;
    [SerializeField]
    private SkillTreasurePanel skillTreasurePanel;

    private void Update ()
    {
        treasureButton.interactable = true;
        treasureCoinText.text = (TreasureBoxManager.Instance().CoinForTreasure(treasureType)).ToString();
    }

    public void ButtonClicked()
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();
        FirebaseAnalyticsLogger.PurchaseTreasure(treasureType);

        // Both reward panels get this entry's origin object before the confirmation panel opens,
        // while the confirmation panel itself gets this entry's own GameObject.
        blockTreasurePanel.SetOrigin(origin);
        skillTreasurePanel.SetOrigin(origin);

        confirmTreasurePanel.Show(treasureType, gameObject);
    }
}
