using UnityEngine;

/// <summary>
/// The top (battle) screen. Its battle button opens the item panel for a CPU level picked as a
/// retry does; while the menu tutorial runs, only its battle step lets the button through.
/// </summary>
public class TopPanel : MonoBehaviour
{
    [SerializeField]
    private ItemPanel itemPanel;
    [SerializeField]
    private TimeTreasureBoxesPanel timeTreasureBoxesPanel;
    [SerializeField]
    private ProfilePanel profilePanel;

    /// <summary>
    /// The chest won in the last match takes its slot here and the header's profile card is
    /// filled. A signed-in player who has not finished the tutorial gets its first step here.
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);
        profilePanel.Show();
        if (TreasureBoxReservationManager.Instance().GetReservationBox() != TreasureType.Type.None)
        {
            TreasureBoxManager.Instance().AddTreasure(TreasureBoxReservationManager.Instance().GetReservationBox());
            TreasureBoxReservationManager.Instance().Clean();
        }
        timeTreasureBoxesPanel.Show();
        if (!TutorialManager.Instance().IsTutorialFinish()
            && TutorialManager.Instance().tutorialState == TutorialManager.TutorialState.Initial1State
            && FirebaseLogin.IsLogined())
        {
            TutorialManager.Instance().StartTutorial();
        }
    }

    public void BattleButtonClicked()
    {
        if (!TutorialManager.Instance().IsTutorialFinish() && !TutorialManager.Instance().IsBattleButtonOnTopPanelTutorial())
        {
            return;
        }
        if (!TouchableManager.Instance().IsTouchable())
        {
            return;
        }
        ZenneNixSoundManager.Instance().PlaySoundClick();
        CPULevel.Type level = CPULevelUtility.SelectCPULevelType();
        itemPanel.Show(level);
    }
}
