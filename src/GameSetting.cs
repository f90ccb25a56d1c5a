/*
 * Starts and ends matches. Each start path clears leftovers, resets the board, assigns colors and
 * player kinds, and opens a new GameRecord through GameRecordCreator. Online games start the clock
 * at once, while CPU and tutorial games defer the first turn, clock start and record storage to a
 * coroutine that waits two seconds. Each ending path (normal finish, time-up, connection loss,
 * give-up) is guarded by isFinished, computes scores, writes and saves the outcome, shows the
 * result panel, clears the board and calls OnEnd on both players. ReplayModeInitialize instead
 * loads players and skills from a stored record.
 */
using UnityEngine;
using System.Collections;

public class GameSetting : MonoBehaviour
{
    [SerializeField]
    private ResultPanel resultPanel;

    [SerializeField]
    private BoardAdjuster boardAdjuster;

    /// <summary>
    /// Set by the first ending method to run and checked by all of them, so only one ending is
    /// processed per match. The online, CPU and tutorial start methods reset it to false at their
    /// end.
    /// </summary>
    public bool isFinished;

    // The delayed start of the CPU match under way; a give-up stops it.
    private Coroutine cpuGameStart;

    /// <summary>
    /// Copies the stored record's black and white player data onto Player1 or Player2 according to
    /// player1IsBlack. For example, with player1IsBlack false, Player1 receives the white name,
    /// rating, id and think type. It neither creates a GameRecord nor starts clocks.
    /// </summary>
    public void ReplayModeInitialize(bool player1IsBlack, GameRecord record)
    {
        // Destroys objects left over from the previous battle before the board is reset.
        BattleDestroyObjectManager.Instance().DestroyAndClear();

        BoardManager.Instance().Initialize();

        // The colors are complementary, so exactly one Player is black.
        GameManager.Instance().Player1.IsBlack = player1IsBlack;
        GameManager.Instance().Player2.IsBlack = !player1IsBlack;

        boardAdjuster.Init();

        if (player1IsBlack)
        {
            GameManager.Instance().Player1.PlayerName = record.blackPlayerInfo.name;
            GameManager.Instance().Player2.PlayerName = record.whitePlayerInfo.name;

            GameManager.Instance().Player1.Rating = record.blackPlayerInfo.rating;
            GameManager.Instance().Player2.Rating = record.whitePlayerInfo.rating;

            GameManager.Instance().Player1.PlayerId = record.blackPlayerInfo.id;
            GameManager.Instance().Player2.PlayerId = record.whitePlayerInfo.id;

            GameManager.Instance().Player1.thinkType = record.blackPlayerInfo.thinkType;
            GameManager.Instance().Player2.thinkType = record.whitePlayerInfo.thinkType;
        }
        else
        {
            GameManager.Instance().Player2.PlayerName = record.blackPlayerInfo.name;
            GameManager.Instance().Player1.PlayerName = record.whitePlayerInfo.name;

            GameManager.Instance().Player2.Rating = record.blackPlayerInfo.rating;
            GameManager.Instance().Player1.Rating = record.whitePlayerInfo.rating;

            GameManager.Instance().Player2.PlayerId = record.blackPlayerInfo.id;
            GameManager.Instance().Player1.PlayerId = record.whitePlayerInfo.id;

            GameManager.Instance().Player2.thinkType = record.blackPlayerInfo.thinkType;
            GameManager.Instance().Player1.thinkType = record.whitePlayerInfo.thinkType;
        }

        // Skills are set by color, true for black's, whichever Player holds that color.
        SkillManager.Instance().SetSkill(true, record.blackSkill);
        SkillManager.Instance().SetSkill(false, record.whiteSkill);
    }

    /// <summary>
    /// Sets the local player's color and initialises BlockManager with it; OnlineGameStart does not
    /// call BlockManager.Init itself.
    /// </summary>
    public void OnlineInitialize(bool isBlack)
    {
        Debug.Log("OnlineGameInitialize :" + isBlack);
        GameManager.Instance().playerSetting.SetPlayerColor(isBlack);
        BlockManager.Instance().Init(isBlack);
    }

    public void OnlineGameStart(bool player1IsBlack)
    {
        BattleDestroyObjectManager.Instance().DestroyAndClear();

        Player Player1 = GameManager.Instance().Player1;
        Player Player2 = GameManager.Instance().Player2;

        Debug.Log("OnlineGameStart :" + player1IsBlack);

        // Must come before the SetBlackInfo and SetWhiteInfo calls below, which do nothing while
        // the creator holds no record.
        GameRecordCreator.Instance().Init();

        BoardManager.Instance().Initialize();

        boardAdjuster.Init();

        Player1.IsBlack = player1IsBlack;
        Player2.IsBlack = !player1IsBlack;

        // Both sides of an online match are human players.
        Player1.thinkType = PlayerType.ThinkType.Human;
        Player2.thinkType = PlayerType.ThinkType.Human;

        Player1.Init();
        Player2.Init();

        // The record is keyed by color, so whichever Player is black supplies the black header.
        // Skills and skill counts are read by color, not by Player.
        if (player1IsBlack)
        {
            GameRecordCreator.Instance().SetBlackInfo(
                Player1.PlayerName,
                Player1.PlayerId,
                Player1.Rating,
                Player1.thinkType,
                SkillManager.Instance().GetSkill(true),
                SkillManager.Instance().SkillCount(true)
            );

            GameRecordCreator.Instance().SetWhiteInfo(
                Player2.PlayerName,
                Player2.PlayerId,
                Player2.Rating,
                Player2.thinkType,
                SkillManager.Instance().GetSkill(false),
                SkillManager.Instance().SkillCount(false)
            );
        }
        else
        {
            GameRecordCreator.Instance().SetBlackInfo(
                Player2.PlayerName,
                Player2.PlayerId,
                Player2.Rating,
                Player2.thinkType,
                SkillManager.Instance().GetSkill(true),
                SkillManager.Instance().SkillCount(true)
            );

            GameRecordCreator.Instance().SetWhiteInfo(
                Player1.PlayerName,
                Player1.PlayerId,
                Player1.Rating,
                Player1.thinkType,
                SkillManager.Instance().GetSkill(false),
                SkillManager.Instance().SkillCount(false)
            );
        }

        GameManager.Instance().gameState = GameManager.GameState.OnPlayer1;

        // The black side moves first: its Player gets the turn state and Ready.
        if (player1IsBlack)
        {
            GameManager.Instance().gameState = GameManager.GameState.OnPlayer1;
            Player1.Ready();
        }
        else
        {
            GameManager.Instance().gameState = GameManager.GameState.OnPlayer2;
            Player2.Ready();
        }

        // The clock start comes before InitialTimeSet, so the initial times are read after
        // OnGameStart. AddRecord follows, so the stored record carries those times.
        BattleTimeManager.Instance().OnGameStart();

        GameRecordCreator.Instance().InitialTimeSet();

        GameRecordCreator.Instance().AddRecord();

        // The first argument is true for this online path and false in the CPU and tutorial paths.
        BattleInfoManager.Instance().StartBattle(
            true,
            Player1.Rating,
            Player2.Rating,
            player1IsBlack,
            GameManager.Instance().isFriendBattle
        );

        isFinished = false;
        ScoreUtility.CalcScore();
    }

    /// <summary>
    /// Starts a human-versus-CPU match with Player1 as the human and Player2 as the CPU. The first
    /// turn, clocks and record storage are left to CPUGameStartImpl.
    /// </summary>
    public void NoLimitTimeGameStart(CPULevel.Type level, bool player1IsBlack, string cpuName, int cpuRating)
    {
        BattleDestroyObjectManager.Instance().DestroyAndClear();

        CPUDeckManager.Instance().Initialize(false);

        Player Player1 = GameManager.Instance().Player1;
        Player Player2 = GameManager.Instance().Player2;

        GameRecordCreator.Instance().Init();

        Player1.thinkType = PlayerType.ThinkType.Human;
        Player2.thinkType = PlayerType.ThinkType.CPU;

        // The user's name, id and rating are registered with true and the CPU's with false; the
        // CPU's id is the literal "CPU".
        GameManager.Instance().playerSetting.SetPlayerInfo(
             UserInfoManager.Instance().GetUserName(),
             UserInfoManager.Instance().GetUserId(),
             RatingManager.Instance().GetRating(),
             true
        );

        GameManager.Instance().playerSetting.SetPlayerInfo(cpuName, "CPU", cpuRating, false);

        GameManager.Instance().cpuLevel = level;

        // Hides the result panel that the previous match's ending made visible.
        resultPanel.gameObject.SetActive(false);

        BoardManager.Instance().Initialize();

        boardAdjuster.Init();

        Player1.IsBlack = player1IsBlack;
        Player2.IsBlack = !player1IsBlack;

        BlockManager.Instance().Init();

        SkillManager.Instance().CPUInitialize();

        if (player1IsBlack)
        {
            GameRecordCreator.Instance().SetBlackInfo(
                Player1.PlayerName,
                Player1.PlayerId,
                Player1.Rating,
                Player1.thinkType,
                SkillManager.Instance().GetSkill(true),
                SkillManager.Instance().SkillCount(true)
            );

            GameRecordCreator.Instance().SetWhiteInfo(
                Player2.PlayerName,
                Player2.PlayerId,
                Player2.Rating,
                Player2.thinkType,
                SkillManager.Instance().GetSkill(false),
                SkillManager.Instance().SkillCount(false)
            );
        }
        else
        {
            GameRecordCreator.Instance().SetBlackInfo(
                Player2.PlayerName,
                Player2.PlayerId,
                Player2.Rating,
                Player2.thinkType,
                SkillManager.Instance().GetSkill(true),
                SkillManager.Instance().SkillCount(true)
            );

            GameRecordCreator.Instance().SetWhiteInfo(
                Player1.PlayerName,
                Player1.PlayerId,
                Player1.Rating,
                Player1.thinkType,
                SkillManager.Instance().GetSkill(false),
                SkillManager.Instance().SkillCount(false)
            );
        }

        Player1.Init();
        Player2.Init();

        // Provisional state for the two-second wait; CPUGameStartImpl sets the real turn
        // afterwards.
        GameManager.Instance().gameState = GameManager.GameState.OnPlayer1;

        // The level goes both to Player2 and to GameManager.cpuLevel, which Retry reads later.
        Player2.levelType = level;
        cpuGameStart = StartCoroutine(CPUGameStartImpl(player1IsBlack, Player1, Player2));

        BattleInfoManager.Instance().StartBattle(
            false,
            Player1.Rating,
            Player2.Rating,
            player1IsBlack,
            false
        );

        isFinished = false;
        ScoreUtility.CalcScore();
    }

    /// <summary>
    /// Tutorial match: Player1 is always black and the CPU level is always Random, and the deck
    /// manager is initialised with true instead of false.
    /// </summary>
    public void TutorialGameStart(string cpuName, int cpuRating)
    {
        // Fixed to true, so only the first branch of the color checks below runs.
        bool player1IsBlack = true;
        CPULevel.Type level = CPULevel.Type.Random;

        CPUDeckManager.Instance().Initialize(true);

        Player Player1 = GameManager.Instance().Player1;
        Player Player2 = GameManager.Instance().Player2;

        GameRecordCreator.Instance().Init();

        Player1.thinkType = PlayerType.ThinkType.Human;
        Player2.thinkType = PlayerType.ThinkType.CPU;

        GameManager.Instance().playerSetting.SetPlayerInfo(
             UserInfoManager.Instance().GetUserName(),
             UserInfoManager.Instance().GetUserId(),
             RatingManager.Instance().GetRating(),
             true
        );

        GameManager.Instance().playerSetting.SetPlayerInfo(cpuName, "CPU", cpuRating, false);

        GameManager.Instance().cpuLevel = level;

        resultPanel.gameObject.SetActive(false);

        BoardManager.Instance().Initialize();

        boardAdjuster.Init();

        Player1.IsBlack = player1IsBlack;
        Player2.IsBlack = !player1IsBlack;

        BlockManager.Instance().Init();

        SkillManager.Instance().CPUInitialize();

        if (player1IsBlack)
        {
            GameRecordCreator.Instance().SetBlackInfo(
                Player1.PlayerName,
                Player1.PlayerId,
                Player1.Rating,
                Player1.thinkType,
                SkillManager.Instance().GetSkill(true),
                SkillManager.Instance().SkillCount(true)
            );

            GameRecordCreator.Instance().SetWhiteInfo(
                Player2.PlayerName,
                Player2.PlayerId,
                Player2.Rating,
                Player2.thinkType,
                SkillManager.Instance().GetSkill(false),
                SkillManager.Instance().SkillCount(false)
            );
        }
        else
        {
            GameRecordCreator.Instance().SetBlackInfo(
                Player2.PlayerName,
                Player2.PlayerId,
                Player2.Rating,
                Player1.thinkType,
                SkillManager.Instance().GetSkill(true),
                SkillManager.Instance().SkillCount(true)
            );

            GameRecordCreator.Instance().SetWhiteInfo(
                Player1.PlayerName,
                Player1.PlayerId,
                Player1.Rating,
                Player2.thinkType,
                SkillManager.Instance().GetSkill(false),
                SkillManager.Instance().SkillCount(false)
            );
        }

        Player1.Init();
        Player2.Init();

        GameManager.Instance().gameState = GameManager.GameState.OnPlayer1;

        Player2.levelType = level;
        cpuGameStart = StartCoroutine(CPUGameStartImpl(player1IsBlack, Player1, Player2));

        BattleInfoManager.Instance().StartBattle(
            false,
            Player1.Rating,
            Player2.Rating,
            player1IsBlack,
            false
        );

        isFinished = false;
        ScoreUtility.CalcScore();
    }

    /// <summary>
    /// Starts a human-versus-CPU match; Retry calls it with the stored cpuLevel. The record is
    /// opened before player info is set and filled after BlockManager and SkillManager are
    /// initialised, but the clocks only start in CPUGameStartImpl.
    /// </summary>
    public void CPUGameStart(CPULevel.Type level, bool player1IsBlack, string cpuName, int cpuRating)
    {
        BattleDestroyObjectManager.Instance().DestroyAndClear();

        CPUDeckManager.Instance().Initialize(false);

        Player Player1 = GameManager.Instance().Player1;
        Player Player2 = GameManager.Instance().Player2;

        GameRecordCreator.Instance().Init();

        Debug.Log("Retry : " + level + ", " + player1IsBlack);

        Player1.thinkType = PlayerType.ThinkType.Human;
        Player2.thinkType = PlayerType.ThinkType.CPU;

        GameManager.Instance().playerSetting.SetPlayerInfo(
            UserInfoManager.Instance().GetUserName(),
            UserInfoManager.Instance().GetUserId(),
            RatingManager.Instance().GetRating(),
            true
        );

        GameManager.Instance().playerSetting.SetPlayerInfo(cpuName, "CPU", cpuRating, false);

        GameManager.Instance().cpuLevel = level;

        resultPanel.gameObject.SetActive(false);

        BoardManager.Instance().Initialize();

        boardAdjuster.Init();

        Player1.IsBlack = player1IsBlack;
        Player2.IsBlack = !player1IsBlack;

        BlockManager.Instance().Init();

        SkillManager.Instance().CPUInitialize();

        if (player1IsBlack)
        {
            GameRecordCreator.Instance().SetBlackInfo(
                Player1.PlayerName,
                Player1.PlayerId,
                Player1.Rating,
                Player1.thinkType,
                SkillManager.Instance().GetSkill(true),
                SkillManager.Instance().SkillCount(true)
            );

            GameRecordCreator.Instance().SetWhiteInfo(
                Player2.PlayerName,
                Player2.PlayerId,
                Player2.Rating,
                Player2.thinkType,
                SkillManager.Instance().GetSkill(false),
                SkillManager.Instance().SkillCount(false)
            );
        }
        else
        {
            GameRecordCreator.Instance().SetBlackInfo(
                Player2.PlayerName,
                Player2.PlayerId,
                Player2.Rating,
                Player2.thinkType,
                SkillManager.Instance().GetSkill(true),
                SkillManager.Instance().SkillCount(true)
            );

            GameRecordCreator.Instance().SetWhiteInfo(
                Player1.PlayerName,
                Player1.PlayerId,
                Player1.Rating,
                Player1.thinkType,
                SkillManager.Instance().GetSkill(false),
                SkillManager.Instance().SkillCount(false)
            );
        }

        Player1.Init();
        Player2.Init();

        GameManager.Instance().gameState = GameManager.GameState.OnPlayer1;

        Player2.levelType = level;
        cpuGameStart = StartCoroutine(CPUGameStartImpl(player1IsBlack, Player1, Player2));

        BattleInfoManager.Instance().StartBattle(
            false,
            Player1.Rating,
            Player2.Rating,
            player1IsBlack,
            false
        );

        isFinished = false;
        ScoreUtility.CalcScore();
    }

    /// <summary>
    /// Runs two seconds after a CPU or tutorial start. When Player2, the CPU, is black, it also
    /// starts Player2.ThinkNext as a separate coroutine; a human black only gets Ready. Then, in
    /// order, the clocks start, the initial times are recorded and the record is stored.
    /// </summary>
    IEnumerator CPUGameStartImpl(bool player1IsBlack, Player Player1,  Player Player2)
    {
        yield return new WaitForSeconds(2f);

        // Resets the tutorial battle only while the tutorial is unfinished; the StartBattle call
        // at the end runs in every case.
        if (!TutorialManager.Instance().IsTutorialFinish())
        {
            TutorialBattleManager.Instance().Reset();
        }

        if (player1IsBlack)
        {
            GameManager.Instance().gameState = GameManager.GameState.OnPlayer1;
            Player1.Ready();
        }
        else
        {
            GameManager.Instance().gameState = GameManager.GameState.OnPlayer2;
            Player2.Ready();

            StartCoroutine(Player2.ThinkNext());
        }

        BattleTimeManager.Instance().OnGameStart();

        GameRecordCreator.Instance().InitialTimeSet();

        GameRecordCreator.Instance().AddRecord();

        TutorialBattleManager.Instance().StartBattle();
    }

    /// <summary>
    /// Sets isFinished before the one-second delay in FinishImpl, so a time-up, give-up or second
    /// finish during the wait is ignored.
    /// </summary>
    public void Finish()
    {
        if (isFinished) return;
        isFinished = true;
        StartCoroutine(FinishImpl());
    }

    /// <summary>
    /// isBlack names the side whose clock ran out; that side is recorded as the loser.
    /// </summary>
    public void TimeUp(bool isBlack)
    {
        if (isFinished) return;
        isFinished = true;

        GameManager.Instance().gameState = GameManager.GameState.NoGame;
        ModeManager.Instance().SetMode(ModeManager.Mode.Result);
        resultPanel.Initialize();

        // The pools must be written before SaveRecordAndReset below, since the creator ignores
        // setters once its record is cleared.
        GameRecordCreator.Instance().SetBlackBox(BlockManager.Instance().allBlackBlocks);
        GameRecordCreator.Instance().SetWhiteBox(BlockManager.Instance().allWhiteBlocks);

        // Every ending path leaves the Photon room and reinitialises matching, CPU matches
        // included.
        PhotonMatchingManager.Instance().LeaveRoom(false);
        PhotonMatchingManager.Instance().Init();

        // Scores are computed before player1Score and player2Score are read below.
        ScoreUtility.CalcScore();

        // The record takes black's score first, so the Player scores are swapped when Player1 is
        // white. For example, Player1 white with 20 against 15 records black 15 and white 20.
        if (GameManager.Instance().playerSetting.Player1IsBlack())
        {
            GameRecordCreator.Instance().SetTimeUpResult(
            isBlack,
            GameManager.Instance().player1Score,
            GameManager.Instance().player2Score
            );
        }
        else
        {
            GameRecordCreator.Instance().SetTimeUpResult(
            isBlack, 
            GameManager.Instance().player2Score,
            GameManager.Instance().player1Score
            );
        }
 
        GameRecordCreator.Instance().SaveRecordAndReset();

        resultPanel.SetTimeUpResult(
            isBlack,
            ScoreUtility.FormalScore(true),
            ScoreUtility.FormalScore(false),
            ScoreUtility.Flag(true),
            ScoreUtility.Flag(false)
        );
        resultPanel.gameObject.SetActive(true);

        resultPanel.ResultAnimation();

        // The board is cleared only after the result panel is filled and its animation started.
        BoardManager.Instance().ClearBoard();

        // Transition runs as a coroutine on this object, so it continues over the following frames
        // while the rest of this method finishes.
        StartCoroutine(resultPanel.Transition());

        BattleInfoManager.Instance().EndBattle();

        OnEndProccess();
    }

    /// <summary>
    /// Same steps as TimeUp, but it records a connection loss: isBlack names the side that lost its
    /// connection, and the record's connectionLoss flag stays set.
    /// </summary>
    public void ConnectUp(bool isBlack)
    {
        if (isFinished) return;
        isFinished = true;

        GameManager.Instance().gameState = GameManager.GameState.NoGame;
        ModeManager.Instance().SetMode(ModeManager.Mode.Result);
        resultPanel.Initialize();

        GameRecordCreator.Instance().SetBlackBox(BlockManager.Instance().allBlackBlocks);
        GameRecordCreator.Instance().SetWhiteBox(BlockManager.Instance().allWhiteBlocks);

        PhotonMatchingManager.Instance().LeaveRoom(false);
        PhotonMatchingManager.Instance().Init();

        ScoreUtility.CalcScore();

        if (GameManager.Instance().playerSetting.Player1IsBlack())
        {
            GameRecordCreator.Instance().SetConnectionLossResult(
            isBlack,
            GameManager.Instance().player1Score,
            GameManager.Instance().player2Score
            );
        }
        else
        {
            GameRecordCreator.Instance().SetConnectionLossResult(
            isBlack,
            GameManager.Instance().player2Score,
            GameManager.Instance().player1Score
            );
        }

        GameRecordCreator.Instance().SaveRecordAndReset();

        resultPanel.SetConnectionUpResult(
            isBlack,
            ScoreUtility.FormalScore(true),
            ScoreUtility.FormalScore(false),
            ScoreUtility.Flag(true),
            ScoreUtility.Flag(false)
        );
        resultPanel.gameObject.SetActive(true);

        resultPanel.ResultAnimation();

        BoardManager.Instance().ClearBoard();

        StartCoroutine(resultPanel.Transition());

        BattleInfoManager.Instance().EndBattle();

        OnEndProccess();
    }

    public void GiveUp(bool isBlack)
    {
        if (isFinished) return;
        isFinished = true;
        // Stops the delayed start, so a resignation during the two-second wait does not start the
        // clocks or store the record afterwards.
        if (cpuGameStart != null)
        {
            StopCoroutine(cpuGameStart);
        }

        GameManager.Instance().gameState = GameManager.GameState.NoGame;
        ModeManager.Instance().SetMode(ModeManager.Mode.Result);
        resultPanel.Initialize();

        GameRecordCreator.Instance().SetBlackBox(BlockManager.Instance().allBlackBlocks);
        GameRecordCreator.Instance().SetWhiteBox(BlockManager.Instance().allWhiteBlocks);

        PhotonMatchingManager.Instance().LeaveRoom(false);
        PhotonMatchingManager.Instance().Init();

        ScoreUtility.CalcScore();
        if (GameManager.Instance().playerSetting.Player1IsBlack())
        {
            GameRecordCreator.Instance().SetGiveUpResult(
            isBlack,
            GameManager.Instance().player1Score,
            GameManager.Instance().player2Score
            );
        }
        else
        {
            GameRecordCreator.Instance().SetGiveUpResult(
            isBlack, 
            GameManager.Instance().player2Score,
            GameManager.Instance().player1Score
            );
        }

        GameRecordCreator.Instance().SaveRecordAndReset();

        // The panel gets Player1's values first and Player2's second, with a zero score and zero
        // flag for the side that gave up. If Player1 is black and black resigns, 0 is shown for
        // Player1; if Player1 is white and black resigns, 0 is shown for Player2.
        if (GameManager.Instance().playerSetting.Player1IsBlack())
        {
            if (isBlack)
            {
                resultPanel.SetGiveUpResult(
                    isBlack,
                    0f,
                    GameManager.Instance().player2Score,
                    0,
                    ScoreUtility.Flag(false)
                );
            }
            else
            {
                resultPanel.SetGiveUpResult(
                    isBlack,
                    GameManager.Instance().player1Score,
                    0f,
                    ScoreUtility.Flag(true),
                    0
                );
            }
        }
        else
        {
            if (isBlack)
            {
                resultPanel.SetGiveUpResult(
                    isBlack,
                    GameManager.Instance().player1Score,
                    0f,
                    ScoreUtility.Flag(true),
                    0
                );
            }
            else
            {
                resultPanel.SetGiveUpResult(
                    isBlack,
                    0f,
                    GameManager.Instance().player2Score,
                    0,
                    ScoreUtility.Flag(false)
                );
            }

        }
        resultPanel.gameObject.SetActive(true);

        resultPanel.ResultAnimation();

        BoardManager.Instance().ClearBoard();

        StartCoroutine(resultPanel.Transition());

        BattleInfoManager.Instance().EndBattle();

        OnEndProccess();
    }

    /// <summary>
    /// The turn state becomes NoGame at once, before the one-second wait. Afterwards the usual
    /// ending steps run with a score-based outcome from SetResult.
    /// </summary>
    System.Collections.IEnumerator FinishImpl()
    {
        GameManager.Instance().gameState = GameManager.GameState.NoGame;

        yield return new WaitForSeconds(1f);

        ModeManager.Instance().SetMode(ModeManager.Mode.Result);
        resultPanel.Initialize();

        GameRecordCreator.Instance().SetBlackBox(BlockManager.Instance().allBlackBlocks);
        GameRecordCreator.Instance().SetWhiteBox(BlockManager.Instance().allWhiteBlocks);

        PhotonMatchingManager.Instance().LeaveRoom(false);
        PhotonMatchingManager.Instance().Init();

        ScoreUtility.CalcScore();

        if (GameManager.Instance().playerSetting.Player1IsBlack())
        {
            GameRecordCreator.Instance().SetResult(
                GameManager.Instance().player1Score,
                GameManager.Instance().player2Score
            );
        }
        else
        {
            GameRecordCreator.Instance().SetResult(
                GameManager.Instance().player2Score, 
                GameManager.Instance().player1Score
            );
        }
        // As in the other endings, the record is saved before the panel is shown; the creator then
        // holds no record until the next start calls Init.
        GameRecordCreator.Instance().SaveRecordAndReset();

        resultPanel.SetResult(
            ScoreUtility.FormalScore(true),
            ScoreUtility.FormalScore(false),
            ScoreUtility.Flag(true),
            ScoreUtility.Flag(false)
        );
        resultPanel.gameObject.SetActive(true);

        resultPanel.ResultAnimation();

        BoardManager.Instance().ClearBoard();

        StartCoroutine(resultPanel.Transition());

        BattleInfoManager.Instance().EndBattle();

        OnEndProccess();
    }

    /// <summary>
    /// Lets both players run their own end handling; this is the last step of every ending path.
    /// </summary>
    void OnEndProccess()
    {
        GameManager.Instance().Player1.OnEnd();
        GameManager.Instance().Player2.OnEnd();
    }

    /// <summary>
    /// Replays against the CPU with the level stored in GameManager.cpuLevel by the previous CPU or
    /// tutorial start; the tutorial path stores Random there.
    /// </summary>
    public void Retry(bool player1IsBlack,  string cpuName,  int cpuRating)
    { 
        CPUGameStart(GameManager.Instance().cpuLevel, player1IsBlack, cpuName, cpuRating);
    }


}
