using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The two clocks of a match, kept by colour. The clock of the side on turn runs while the timer
/// is started and no skill animation plays; at zero that side loses by time-up. Tutorial and
/// no-limit-time battles have no time-up. Each player's clock is shown on the game screen.
/// </summary>
public class BattleTimeManager : MonoBehaviour
{
    private static BattleTimeManager manager;

    /// <summary>
    /// Seconds each side has for the whole match.
    /// </summary>
    public const float LimitTime = 180f;

    private float blackLeftTime = LimitTime;
    private float whiteLeftTime = LimitTime;
    private bool isTimerRunning;
    private bool isUsingSkill;

    [SerializeField]
    private Text player1TimeText;
    [SerializeField]
    private Text player2TimeText;

    public static BattleTimeManager Instance()
    {
        if (manager == null)
        {
            manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<BattleTimeManager>();
        }
        return manager;
    }

    public void Initialize()
    {
        blackLeftTime = LimitTime;
        whiteLeftTime = LimitTime;
        isTimerRunning = false;
        isUsingSkill = false;
    }

    public void OnGameStart()
    {
        Initialize();
        isTimerRunning = true;
    }

    public void TimerStart()
    {
        isTimerRunning = true;
    }

    public void TimerStop()
    {
        isTimerRunning = false;
    }

    public void OnUseSkillStart()
    {
        isUsingSkill = true;
    }

    public void OnUseSkillEnd()
    {
        isUsingSkill = false;
    }

    public float GetLeftTimeByColor(bool isBlack)
    {
        return isBlack ? blackLeftTime : whiteLeftTime;
    }

    public void SetLeftTimeByColor(bool isBlack, float time)
    {
        if (isBlack)
        {
            blackLeftTime = time;
        }
        else
        {
            whiteLeftTime = time;
        }
    }

    private bool HasTimeLimit()
    {
        return TutorialManager.Instance().IsTutorialFinish() && !NoLimitTimeBattleManager.Instance().IsNoLimitTimeBattle();
    }

    void Update()
    {
        GameManager game = GameManager.Instance();
        ShowTime(player1TimeText, GetLeftTimeByColor(game.Player1.IsBlack));
        ShowTime(player2TimeText, GetLeftTimeByColor(game.Player2.IsBlack));
        if (!isTimerRunning || isUsingSkill || ModeManager.Instance().GetMode() != ModeManager.Mode.Game)
        {
            return;
        }
        if (game.gameState != GameManager.GameState.OnPlayer1 && game.gameState != GameManager.GameState.OnPlayer2)
        {
            return;
        }
        if (!HasTimeLimit())
        {
            return;
        }

        bool isBlack = game.IsBlackTurn();
        float left = Mathf.Max(0f, GetLeftTimeByColor(isBlack) - Time.deltaTime);
        SetLeftTimeByColor(isBlack, left);
        if (left <= 0f)
        {
            isTimerRunning = false;
            // Online, only the side that ran out tells the opponent.
            if (game.Player2.thinkType == PlayerType.ThinkType.Human && game.Player1.IsBlack == isBlack)
            {
                PhotonBattleManager.Instance().MakeTurnTimeup();
            }
            game.gameSetting.TimeUp(isBlack);
        }
    }

    private void ShowTime(Text text, float seconds)
    {
        int whole = (int)System.Math.Ceiling(seconds);
        bool noLimit = ModeManager.Instance().GetMode() == ModeManager.Mode.Game && !HasTimeLimit();
        text.text = noLimit ? "-:--" : (whole / 60) + ":" + (whole % 60).ToString("D2");
    }
}
