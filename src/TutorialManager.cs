using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// The menu tutorial a new player goes through: intro, the tutorial battle from the top screen's
/// battle button, the two free chests, the shop, a block and the skill of the deck, then a coin
/// gift. The screens read tutorialState to let only the current step through; NextState moves
/// on. Only the end is saved: until then every launch starts over (ReleaseManager wipes the prefs).
/// </summary>
public class TutorialManager : MonoBehaviour
{
    public enum TutorialState
    {
        Initial1State,
        BattleState,
        BattleResultState,
        TreasureDescriptionState,
        BlockTreasureState1,
        BlockTreasureState2,
        SkillTreasureState1,
        SkillTreasureState2,
        ShopState,
        ShopForDeckState,
        DeckBlockState,
        DeckSkillState,
        FinishState,
        EndState,
    }

    private static TutorialManager manager;

    private const string finishKey = "TutorialFinishKey";

    [SerializeField]
    private TutorialMessagePanel tutorialMessagePanel;
    [SerializeField]
    private DeckTutorialArrow deckTutorialArrow;
    [SerializeField]
    private BlockCollectionPanel blockCollectionPanel;
    [SerializeField]
    private SkillCollectionPanel skillCollectionPanel;
    [SerializeField]
    private CoinPresentPanel coinPresentPanel;

    private TutorialState state = TutorialState.Initial1State;
    private bool isLoaded;
    private bool isFinish;
    private bool isArrowShown;
    private bool isShown;

    public static TutorialManager Instance()
    {
        if (manager == null)
        {
            manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<TutorialManager>();
        }
        return manager;
    }

    /// <summary>
    /// The message overlay stays hidden until a step is shown.
    /// </summary>
    private void Awake()
    {
        if (!isShown)
        {
            tutorialMessagePanel.FinishTutorial();
        }
    }

    public TutorialState tutorialState
    {
        get { return state; }
    }

    /// <summary>
    /// Read from the prefs on first use, as ReleaseManager asks before this object's Awake.
    /// </summary>
    public bool IsTutorialFinish()
    {
        if (!isLoaded)
        {
            isFinish = ObscuredPrefs.GetBool(finishKey, false);
            isLoaded = true;
        }
        return isFinish;
    }

    public bool IsBattleButtonOnTopPanelTutorial()
    {
        return !IsTutorialFinish() && state == TutorialState.BattleState;
    }

    public void StartTutorial()
    {
        if (IsTutorialFinish())
        {
            return;
        }
        SetState(TutorialState.Initial1State);
    }

    public void Reset()
    {
        EndArrow();
        state = TutorialState.Initial1State;
    }

    /// <summary>
    /// Every match result passes here; only the tutorial battle moves the tutorial on, silently,
    /// so that closing the result screen opens the chest steps.
    /// </summary>
    public void FinishBattle()
    {
        if (!IsTutorialFinish() && state == TutorialState.BattleState)
        {
            state = TutorialState.BattleResultState;
        }
    }

    public void NextState()
    {
        if (IsTutorialFinish())
        {
            return;
        }
        if (state == TutorialState.FinishState)
        {
            Finish();
            return;
        }
        SetState(state + 1);
    }

    private void SetState(TutorialState next)
    {
        EndArrow();
        state = next;
        isShown = true;
        FirebaseAnalyticsLogger.OnTutorial((int)next);
        // The tutorial battle's result hands on to the chest steps with its two chests in the slots.
        if (next == TutorialState.TreasureDescriptionState)
        {
            TreasureBoxManager.Instance().AddTreasure(TreasureType.Type.Tutorial1);
            TreasureBoxManager.Instance().AddTreasure(TreasureType.Type.Tutorial2);
        }
        tutorialMessagePanel.SetState(next);
        if (next == TutorialState.DeckBlockState || next == TutorialState.DeckSkillState)
        {
            deckTutorialArrow.ArrowStart();
            isArrowShown = true;
        }
        // The deck screen's drag locks follow the step.
        blockCollectionPanel.TutorialNextState();
        skillCollectionPanel.TutorialNextState();
    }

    /// <summary>
    /// The end is saved once and the coin gift shown once.
    /// </summary>
    private void Finish()
    {
        EndArrow();
        state = TutorialState.EndState;
        isFinish = true;
        isLoaded = true;
        ObscuredPrefs.SetBool(finishKey, true);
        FirebaseAnalyticsLogger.TutorialEnd();

        tutorialMessagePanel.FinishTutorial();
        blockCollectionPanel.TutorialNextState();
        skillCollectionPanel.TutorialNextState();
        coinPresentPanel.Show();
    }

    private void EndArrow()
    {
        if (isArrowShown)
        {
            deckTutorialArrow.ArrowEnd();
            isArrowShown = false;
        }
    }
}
