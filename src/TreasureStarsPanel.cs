/*
 * Shows the star panel for a treasure type. SetTreasureType destroys the previous clone,
 * instantiates the prefab matching the type under this transform and fills its number labels.
 * SetAlpha forwards to that clone.
 */
using UnityEngine;

public class TreasureStarsPanel : MonoBehaviour
{
    [SerializeField]
    private TreasureStarPanel blonzeStarPanel;
    [SerializeField]
    private TreasureStarPanel silverStarPanel;
    [SerializeField]
    private TreasureStarPanel goldStarPanel;
    [SerializeField]
    private TreasureStarPanel bigStarPanel;
    [SerializeField]
    private TreasureStarPanel crystalStarPanel;

    /// <summary>
    /// Null until the first SetTreasureType call, so an earlier SetAlpha does nothing.
    /// </summary>
    private TreasureStarPanel targetPanel;

    public void SetAlpha(float alpha)
    {
        if (targetPanel != null)
        {
            targetPanel.SetAlpha(alpha);
        }
    }

    private TreasureStarPanel TargetPrefab(TreasureType.Type treasureType)
    {
        if (treasureType == TreasureType.Type.Crystal)
        {
            return crystalStarPanel;
        }
        else if (treasureType == TreasureType.Type.Big)
        {
            return bigStarPanel;
        }
        else if (treasureType == TreasureType.Type.Gold)
        {
            return goldStarPanel;
        }
        else if (treasureType == TreasureType.Type.Silver)
        {
            return silverStarPanel;
        }
        else
        {
            // Any type other than the four checked above uses blonzeStarPanel.
            return blonzeStarPanel;
        }
    }

    public void SetTreasureType(TreasureType.Type treasureType)
    {
        if (targetPanel != null)
        {
            // The reference is cleared at once so the new clone takes its place, even though the
            // old object is removed later by Destroy.
            Destroy(targetPanel.gameObject);
            targetPanel = null;
        }

        targetPanel = Instantiate(TargetPrefab(treasureType), transform);
        targetPanel.gameObject.SetActive(true);

        if (treasureType == TreasureType.Type.Crystal)
        {
            // Crystal fills three labels with 1, 12 and 30, Big fills two with 2 and 6, and every
            // other type fills only the first with 1.
            targetPanel.SetText(1, 12, 30);
            targetPanel.gameObject.SetActive(true);
        }
        else if (treasureType == TreasureType.Type.Big)
        {
            targetPanel.SetText(2, 6);
            targetPanel.gameObject.SetActive(true);
        }
        else if (treasureType == TreasureType.Type.Gold)
        {
            targetPanel.SetText(1);
            targetPanel.gameObject.SetActive(true);
        }
        else if (treasureType == TreasureType.Type.Silver)
        {
            targetPanel.SetText(1);
            targetPanel.gameObject.SetActive(true);
        }
        else
        {
            targetPanel.SetText(1);
            targetPanel.gameObject.SetActive(true);
        }
    }
}
