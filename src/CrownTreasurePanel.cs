/*
 * Reads everything from the CrownTreasureBox on a parent object and redraws the count text, the
 * gauge and one of three state panels. OnEnable redraws, and Unlock and Locked only redraw. While
 * the box is locked, Update refreshes the wait text and calls UnlockStart on the box once
 * IsNextLocked turns false. A tap goes through ButtonClicked to the box's GetTreasure, and this
 * panel's GetTreasure logs the event and opens the coin panel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The face of one crown box (its parent object): progress while filling, a ready box to tap,
/// or the wait until the next round.
/// </summary>
public class CrownTreasurePanel : MonoBehaviour
{
    [SerializeField]
    private Text numberText;
    [SerializeField]
    private Image gauge;
    [SerializeField]
    private GameObject unlockingPanel;
    [SerializeField]
    private GameObject unlockedPanel;
    [SerializeField]
    private GameObject lockedPanel;
    [SerializeField]
    private Text nextTimeText;
    [SerializeField]
    private CoinTreasurePanel coinTreasurePanel;

    private CrownTreasureBox box;

    /// <summary>
    /// The parent lookup is kept after it succeeds; a null result is looked up again on the next
    /// call.
    /// </summary>
    private CrownTreasureBox Box()
    {
        if (box == null)
        {
            box = GetComponentInParent<CrownTreasureBox>();
        }
        return box;
    }

    public void Show()
    {
        CrownTreasureBox treasureBox = Box();
        numberText.text = treasureBox.CurrentNumber + "/" + treasureBox.CurrentTarget;
        // Gives the filled share, so 7 of 10 gives 0.7; a zero target shows an empty gauge instead
        // of dividing by zero.
        gauge.fillAmount = treasureBox.CurrentTarget > 0 ? (float)treasureBox.CurrentNumber / treasureBox.CurrentTarget : 0f;
        // Each of the three panels is on only while the box is in its own state.
        unlockingPanel.SetActive(treasureBox.currentState == CrownTreasureState.Type.Unlocking);
        unlockedPanel.SetActive(treasureBox.currentState == CrownTreasureState.Type.Unlocked);
        lockedPanel.SetActive(treasureBox.currentState == CrownTreasureState.Type.Locked);
        nextTimeText.text = treasureBox.NextGetTime();
    }

    public void Unlock()
    {
        Show();
    }

    /// <summary>
    /// The coin panel pays when it has opened.
    /// </summary>
    public void GetTreasure()
    {
        if (Box().isFlagTreasure)
        {
            FirebaseAnalyticsLogger.GetFlagTreasure();
        }
        else
        {
            FirebaseAnalyticsLogger.GetScoreTreasure();
        }
        coinTreasurePanel.gameObject.SetActive(true);
        // The coin panel is handed this panel's game object.
        coinTreasurePanel.Show(gameObject);
    }

    public void Locked()
    {
        Show();
    }

    /// <summary>
    /// The tap on the box: only a full box opens.
    /// </summary>
    public void ButtonClicked()
    {
        if (Box().currentState != CrownTreasureState.Type.Unlocked)
        {
            return;
        }

        ZenneNixSoundManager.Instance().PlaySoundClick();
        Box().GetTreasure();
    }

    private void OnEnable()
    {
        // When no parent box is found, the redraw is skipped so that OnEnable does not fail.
        if (Box() != null)
        {
            Show();
        }
    }

    private void Update()
    {
        CrownTreasureBox treasureBox = Box();
        // Only a locked box needs work each frame. The wait text is refreshed while IsNextLocked
        // is true, and the first frame it is false starts the unlock.
        if (treasureBox.currentState != CrownTreasureState.Type.Locked)
        {
            return;
        }

        if (treasureBox.IsNextLocked())
        {
            nextTimeText.text = treasureBox.NextGetTime();
        }
        else
        {
            treasureBox.UnlockStart();
        }
    }
}
