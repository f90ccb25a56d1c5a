using UnityEngine;

/// <summary>
/// The scripted first battle. Explanation steps wait for the description panel's Next button;
/// in the steps where the player acts, only the given box, turned the given way, may be dragged,
/// and only onto the given cell (Block, BlockBox, SkillBox and BoardManager read the fields
/// below). A step where the player acted moves on once the CPU has answered and the turn is back.
/// </summary>
public class TutorialBattleManager : MonoBehaviour
{
    public enum BattleTutorialState
    {
        NoTutorial,
        InitialState,
        CanPutState1,
        CanPutState2,
        CanPutState3,
        SurroundState1,
        SurroundState2,
        SurroundState3,
        CannotPutState1,
        CannotPutState2,
        CannotPutState3,
        CannotPutState4,
        CannotPutState5,
        LeftBlockState,
        ScoreState,
        FinishState,
        EndState,
    }

    // Step 1: a block may go where it touches cells already taken (here it takes a white one).
    public static int canPutState3BoxIndex = 2;
    public static Block.Direction canPutState3Direction = Block.Direction.Agree0;
    public static IntVector2 canPutState3Pos = new IntVector2(8, 7);

    // Step 2: a block that closes a region captures it.
    public static int surroundState3BoxIndex = 1;
    public static Block.Direction surroundState3Direction = Block.Direction.Agree0;
    public static IntVector2 surroundState3Pos = new IntVector2(9, 5);

    // Step 3: the block cannot go over the flag of the CPU's first block at (11,8); the skill
    // burns that flag, then the block fits; last, a block that fits only once turned.
    public static int cannotPutState1BoxIndex = 0;
    public static Block.Direction cannotPutState1Direction = Block.Direction.Agree0;
    public static IntVector2 cannotPutState1Pos = new IntVector2(11, 7);
    public static IntVector2 cannotPutState3Pos = new IntVector2(11, 8);
    public static int cannotPutState5BoxIndex = 1;
    public static Block.Direction cannotPutState5Direction = Block.Direction.Agree90;
    public static IntVector2 cannotPutState5Pos = new IntVector2(6, 6);

    private static TutorialBattleManager manager;

    [SerializeField]
    private BattleTutorialDescriptionPanel descriptionPanel;
    [SerializeField]
    private BattleTutorialArrow battleTutorialArrow;

    private BattleTutorialState state = BattleTutorialState.NoTutorial;
    private bool isWaitingAnswer;
    private bool isArrowShown;
    private bool wasDragging;

    public static TutorialBattleManager Instance()
    {
        if (manager == null)
        {
            manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<TutorialBattleManager>();
        }
        return manager;
    }

    /// <summary>
    /// The description overlay is hidden until the tutorial battle starts.
    /// </summary>
    private void Awake()
    {
        if (state == BattleTutorialState.NoTutorial)
        {
            descriptionPanel.FinishTutorial();
        }
    }

    public BattleTutorialState tutorialState
    {
        get { return state; }
    }

    public bool IsBattleTutorial()
    {
        return state != BattleTutorialState.NoTutorial && state != BattleTutorialState.EndState;
    }

    /// <summary>
    /// A step where the player drags, while it is still the player's move.
    /// </summary>
    public bool IsDragState()
    {
        return IsActionState(state) && !isWaitingAnswer;
    }

    private static bool IsActionState(BattleTutorialState s)
    {
        return s == BattleTutorialState.CanPutState3
            || s == BattleTutorialState.SurroundState3
            || s == BattleTutorialState.CannotPutState1
            || s == BattleTutorialState.CannotPutState3
            || s == BattleTutorialState.CannotPutState4
            || s == BattleTutorialState.CannotPutState5;
    }

    public IntVector2 DragTargetCell()
    {
        switch (state)
        {
            case BattleTutorialState.SurroundState3:
                return surroundState3Pos;
            case BattleTutorialState.CannotPutState1:
            case BattleTutorialState.CannotPutState4:
                return cannotPutState1Pos;
            case BattleTutorialState.CannotPutState3:
                return cannotPutState3Pos;
            case BattleTutorialState.CannotPutState5:
                return cannotPutState5Pos;
            default:
                return canPutState3Pos;
        }
    }

    /// <summary>
    /// Lights the cells the dragged block will take on the target; in the step that shows a block
    /// not fitting, the target is lit as forbidden.
    /// </summary>
    public void HighlightCell()
    {
        IntVector2 target = DragTargetCell();
        if (state == BattleTutorialState.CannotPutState1 || state == BattleTutorialState.CannotPutState3)
        {
            BoardManager.Instance().GetCell(target.x, target.y).ForbiddenLight(state == BattleTutorialState.CannotPutState1);
            return;
        }
        int boxIndex = state == BattleTutorialState.CanPutState3 ? canPutState3BoxIndex
            : state == BattleTutorialState.SurroundState3 ? surroundState3BoxIndex
            : state == BattleTutorialState.CannotPutState5 ? cannotPutState5BoxIndex
            : cannotPutState1BoxIndex;
        GameManager.Instance().Player1.BlockBoxes()[boxIndex].TargetHighlight(target.x, target.y);
    }

    /// <summary>
    /// The block was turned to the way the last step wants; the arrow now shows where it goes.
    /// </summary>
    public void FinishRotate()
    {
        if (state != BattleTutorialState.CannotPutState5)
        {
            return;
        }
        EndArrow();
        StartArrow();
    }

    /// <summary>
    /// Called when a CPU match has been dealt; only a player who has not finished the tutorial gets
    /// the scripted battle.
    /// </summary>
    public void StartBattle()
    {
        if (TutorialManager.Instance().IsTutorialFinish())
        {
            state = BattleTutorialState.NoTutorial;
            return;
        }
        SetState(BattleTutorialState.InitialState);
    }

    public void Reset()
    {
        EndArrow();
        isWaitingAnswer = false;
        wasDragging = false;
        state = BattleTutorialState.NoTutorial;
        descriptionPanel.FinishTutorial();
    }

    public void NextState()
    {
        if (!IsBattleTutorial())
        {
            return;
        }
        isWaitingAnswer = false;
        SetState(state + 1);
    }

    private void SetState(BattleTutorialState next)
    {
        EndArrow();
        state = next;
        FirebaseAnalyticsLogger.OnBattleTutorial((int)next);
        if (IsActionState(next) && GameManager.Instance().gameState == GameManager.GameState.OnPlayer1)
        {
            // The boxes and the board take the new step's limits.
            GameManager.Instance().Player1.Ready();
        }
        descriptionPanel.SetState(next);
        if (state == next && IsActionState(next))
        {
            StartArrow();
        }
        if (state == BattleTutorialState.EndState)
        {
            descriptionPanel.FinishTutorial();
        }
    }

    /// <summary>
    /// Watches the match: a move made in an action step ends it, and the next step comes when the
    /// turn is back with the player. The step that shows a block not fitting ends with the drag,
    /// the skill step with the skill.
    /// </summary>
    private void Update()
    {
        if (!IsBattleTutorial())
        {
            return;
        }
        var gameState = GameManager.Instance().gameState;
        bool isDragging = DragAndDropItem.draggedItem != null;

        if (state == BattleTutorialState.CannotPutState1)
        {
            if (wasDragging && !isDragging)
            {
                wasDragging = false;
                NextState();
                return;
            }
            wasDragging = isDragging;
        }
        else if (state == BattleTutorialState.CannotPutState3
            && SkillManager.Instance().SkillCount(GameManager.Instance().Player1.IsBlack) == 0)
        {
            // The skill step ends with the skill; the player's turn goes on with the next step's block.
            NextState();
        }
        else if (IsActionState(state) && !isWaitingAnswer && gameState == GameManager.GameState.OnPlayer2)
        {
            isWaitingAnswer = true;
            EndArrow();
            descriptionPanel.FinishOperation();
        }
        else if (isWaitingAnswer && gameState == GameManager.GameState.OnPlayer1)
        {
            NextState();
        }
    }

    private void StartArrow()
    {
        battleTutorialArrow.ArrowStart();
        isArrowShown = true;
    }

    private void EndArrow()
    {
        if (isArrowShown)
        {
            battleTutorialArrow.ArrowEnd();
            isArrowShown = false;
        }
    }
}
