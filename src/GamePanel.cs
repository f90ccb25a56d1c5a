using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The board screen. In a match it shows the give-up button; in a replay or while watching it
/// shows the replay controls instead.
/// </summary>
public class GamePanel : MonoBehaviour
{
    [SerializeField]
    private Button giveUpButton;

    [SerializeField]
    private ReplayPanel replayPanel;

    /// <summary>
    /// The tutorial battle cannot be given up.
    /// </summary>
    public void SetMode(bool isGame)
    {
        giveUpButton.gameObject.SetActive(isGame);
        giveUpButton.interactable = isGame && TutorialManager.Instance().IsTutorialFinish();
        replayPanel.gameObject.SetActive(!isGame);
    }

    public void GiveUpButtonClicked()
    {
        GiveUp(true);
    }

    /// <summary>
    /// The local player resigns. The back key has played the click already, so it passes false.
    /// An online opponent is told before the match ends here.
    /// </summary>
    public void GiveUp(bool playClickSound)
    {
        if (!giveUpButton.interactable || GameManager.Instance().gameSetting.isFinished)
        {
            return;
        }
        if (playClickSound)
        {
            ZenneNixSoundManager.Instance().PlaySoundClick();
        }
        giveUpButton.interactable = false;

        Player player1 = GameManager.Instance().Player1;
        if (GameManager.Instance().Player2.thinkType == PlayerType.ThinkType.Human)
        {
            PhotonBattleManager.Instance().MakeTurnGiveup();
        }
        GameManager.Instance().gameSetting.GiveUp(player1.IsBlack);
    }
}
