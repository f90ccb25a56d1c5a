using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the turns of a match: whose turn it is, what happens after a block or a skill, the scores,
/// and the end when no blocks are left. GameSetting starts and ends the match.
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// OnPlayer1/OnPlayer2 are the turns of a match; Play1/Play2 the sides stepped by a replay.
    /// </summary>
    public enum GameState
    {
        NoGame,
        OnPlayer1,
        OnPlayer2,
        Play1,
        Play2,
    }

    /// <summary>
    /// Whether the application is paused (sent to the background) while a match runs.
    /// </summary>
    public enum ManageState
    {
        PlayState,
        PauseState,
    }

    public class FriendBattleIDs
    {
        public string selfFirebaseId;
        public string friendFirebaseId;

        public FriendBattleIDs(string selfId, string friendId)
        {
            selfFirebaseId = selfId;
            friendFirebaseId = friendId;
        }
    }

    private static GameManager manager;

    [SerializeField]
    private Player player1;
    [SerializeField]
    private Player player2;
    [SerializeField]
    private GameSetting setting;
    [SerializeField]
    private GameRecordSetting gameRecordSetting;
    [SerializeField]
    private PlayerUI player1UI;
    [SerializeField]
    private PlayerUI player2UI;

    private PlayerSetting setting_;

    public GameState gameState = GameState.NoGame;
    public ManageState manageState = ManageState.PlayState;
    public CPULevel.Type cpuLevel;
    public bool isFriendBattle;
    public FriendBattleIDs friendBattleIds;

    /// <summary>
    /// Cells held by each player, counted by ScoreUtility.CalcScore.
    /// </summary>
    public int player1Score;
    public int player2Score;

    public const float FirstPlayerBonusTime = 1.5f;

    public static GameManager Instance()
    {
        if (manager == null)
        {
            manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<GameManager>();
        }
        return manager;
    }

    public Player Player1
    {
        get { return player1; }
    }

    public Player Player2
    {
        get { return player2; }
    }

    public GameSetting gameSetting
    {
        get { return setting; }
    }

    public PlayerSetting playerSetting
    {
        get
        {
            if (setting_ == null)
            {
                setting_ = new PlayerSetting(this);
            }
            return setting_;
        }
    }

    public void SetGameState(GameState state)
    {
        gameState = state;
    }

    public bool IsBlackTurn()
    {
        if (gameState == GameState.OnPlayer1 || gameState == GameState.Play1)
        {
            return player1.IsBlack;
        }
        return player2.IsBlack;
    }

    private Player CurrentPlayer()
    {
        if (gameState == GameState.OnPlayer1 || gameState == GameState.Play1)
        {
            return player1;
        }
        if (gameState == GameState.OnPlayer2 || gameState == GameState.Play2)
        {
            return player2;
        }
        return null;
    }

    private bool IsOnlineBattle()
    {
        return player2.thinkType == PlayerType.ThinkType.Human;
    }

    /// <summary>
    /// A block of the player on turn was dropped on (x, y) (by drag, by the CPU after its move
    /// animation, or by a received online move): records it, places it, and passes the turn.
    /// </summary>
    public void OnBlockPlace(int x, int y, Block.Direction direction, int boxIndex)
    {
        Player mover = CurrentPlayer();
        if (mover == null || gameState == GameState.Play1 || gameState == GameState.Play2)
        {
            return;
        }

        // The record reads the card from the box, so it is written before the box is refilled.
        gameRecordSetting.BlockRecord(x, y, direction, boxIndex);

        mover.OnPlace();
        BlockBox box = mover.BlockBoxes()[boxIndex];
        // The turn passes once the captures are drawn and the box is refilled from the next box.
        int waiting = 2;
        System.Action done = () =>
        {
            waiting--;
            if (waiting == 0)
            {
                OnMoveEnd(mover, true);
            }
        };
        box.OnPlace(x, y, direction, done, done);

        if (IsOnlineBattle() && mover == player1)
        {
            PhotonBattleManager.Instance().MakeTurnBlock(boxIndex, x, y, direction,
                BlockManager.Instance().NextBlockType(mover.IsBlack), mover.leftBlockNumber);
        }
    }

    /// <summary>
    /// Called by SkillManager after a skill changed the board and its count went down.
    /// </summary>
    public void OnUseSkill(bool isBlack, CellInfo userTargetCellInfo, List<CellInfo> cellInfoes)
    {
        Player mover = CurrentPlayer();
        if (mover == null)
        {
            return;
        }

        Skill skill = SkillManager.Instance().GetSkill(isBlack);
        gameRecordSetting.SkillRecord(skill.type, userTargetCellInfo, cellInfoes);
        mover.OnUseSkill();

        if (IsOnlineBattle() && mover == player1)
        {
            SkillInfo skillInfo = new SkillInfo();
            skillInfo.type = skill.type;
            skillInfo.points = new List<IntVector2>() { userTargetCellInfo.ToIntVector2() };
            PhotonBattleManager.Instance().MakeTurnSkill(skillInfo);
        }

        OnMoveEnd(mover, false);
    }

    /// <summary>
    /// Replays a recorded block: the block of the side on turn moves to its cell, and
    /// ReplayManager redraws the state when it arrives.
    /// </summary>
    public void AutoBlockPlace(int x, int y, Block.Direction direction, int boxIndex)
    {
        Player mover = CurrentPlayer();
        CellInfo cell = BoardManager.Instance().GetCellInfo(x, y);
        mover.BlockBoxes()[boxIndex].AutoPlace(new PlaceInfo(cell, direction, boxIndex));
    }

    private void OnMoveEnd(Player mover, bool isBlockPlaced)
    {
        if (gameState == GameState.NoGame || setting.isFinished)
        {
            return;
        }

        if (isBlockPlaced)
        {
            // Flags reserved by a skill become flags once the next block has been placed.
            foreach (Cell cell in BoardManager.Instance().GetCells())
            {
                cell.FinishReserveBan();
            }
        }

        ScoreUtility.CalcScore();

        // After a skill the same side is still on turn and places its block.
        Player other = mover == player1 ? player2 : player1;
        if (isBlockPlaced && other.leftBlockNumber > 0)
        {
            StartTurn(other);
        }
        else if (mover.leftBlockNumber > 0)
        {
            StartTurn(mover);
        }
        else
        {
            setting.Finish();
        }
    }

    private void StartTurn(Player next)
    {
        gameState = next == player1 ? GameState.OnPlayer1 : GameState.OnPlayer2;
        next.Ready();
        BattleTimeManager.Instance().TimerStart();
        if (next.thinkType == PlayerType.ThinkType.CPU)
        {
            StartCoroutine(next.ThinkNext());
        }
    }

    /// <summary>
    /// Shows black's score without the komi first, then lets it count up to the score with it.
    /// </summary>
    public void ShowFirstPlayerBonus()
    {
        StartCoroutine(ShowFirstPlayerBonusImpl());
    }

    private IEnumerator ShowFirstPlayerBonusImpl()
    {
        PlayerUI blackUI = player1.IsBlack ? player1UI : player2UI;
        bool blackIsPlayer1 = player1.IsBlack;
        blackUI.StartFirstPlayerBonus();
        blackUI.SetScore(blackIsPlayer1 ? player1Score : player2Score);
        yield return new WaitForSeconds(FirstPlayerBonusTime);
        blackUI.EndFirstPlayerBonus();
    }

    void OnApplicationPause(bool pause)
    {
        manageState = pause ? ManageState.PauseState : ManageState.PlayState;
    }
}
