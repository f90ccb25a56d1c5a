/*
 * Shows the unlocked state by setting the box type's closed-treasure texture and activating
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeTreasureBoxUnlockedPanel : MonoBehaviour
{
    [SerializeField]
    RawImage treasureImage;

    public void Show(TimeTreasureBox box)
    {
        treasureImage.texture = TreasureBoxManager.Instance().ClosedTreasureTexture(box.currentType);
        gameObject.SetActive(true);
    }
}
