/*
 * Plays CPU battles through the real scene, driven by text commands passed to Run ("tap", "type",
 * "drag", "press") and checked through GameManager, BoardManager and the record, coin and rating
 * managers. Each scene test first saves its progress flags, resets the player loop, builds the
 * scene, signs in, and then taps from the top screen into a battle. The helpers then poll
 * GameManager.gameState before every drag, because turns pass over later frames rather than inside
 * the Run call. The board is compared as text from SceneBuilder.BoardText, and the replay tests
 * reach their record through give-up, close and the history screen. Two tests skip the sign-in and
 * work on BoardManager or a CPULogicJob directly inside OnLoop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// A battle against the CPU through the scene the start builds: the top screen's battle button, the
// item panel's battle button, blocks dragged with the console, the give-up button, the clock.
public class MatchTests : GameTest
{
    // A player past the tutorial (a saved flag), rebuilt as the start loads it, who signs in as a
    // guest.
    private void SignedInPastTutorial(int wins = 0, bool noticed = true)
    {
        ObscuredPrefs.SetBool("TutorialFinishKey", true);
        // The victory count is saved only when it is above zero, and the notice flag is saved only
        // together with a victory count, so a call with wins of 0 leaves both keys unset.
        if (wins > 0)
        {
            ObscuredPrefs.SetInt("BlackVictoryKey", wins);
            if (noticed)
            {
                ObscuredPrefs.SetInt("NoLimitTimeBattleKey", 1);
            }
        }
        // The save runs before the loop reset and the scene build, so the start code that the
        // first Step runs reads these keys as a loaded player would.
        PlayerPrefs.Save();
        PlayerLoop.Reset();
        SceneBuilder.Build();
        PlayerLoop.Step();
        Run("tap Login2Panel.StartNormalButtonClicked");
        Run("type Login3Panel Tester");
        Run("tap Login3Panel.OKButtonClicked");
        // The sign-in completes asynchronously, so this polls for it. Every test that calls this
        // helper stops here if the guest sign-in fails.
        Assert.True(WaitUntil(() => FirebaseLogin.IsLogined(), 5), "the guest sign-in failed");
    }

    /// <summary>
    /// Looked up on every read, so a test always sees the GameManager that the current scene holds.
    /// </summary>
    private GameManager Game
    {
        get { return Find<GameManager>(); }
    }

    private void StartCpuBattle()
    {
        Run("tap TopPanel.BattleButtonClicked");
        Run("tap ItemPanel.BattleButtonClicked");
        // Both conditions are required: the mode alone switching to Game does not count as started
        // until the GameManager has also left NoGame.
        Assert.True(WaitUntil(() => ModeManager.Instance().GetMode() == ModeManager.Mode.Game
            && Game.gameState != GameManager.GameState.NoGame, 15), "the CPU battle did not start");
    }

    /// <summary>
    /// Returns the result instead of asserting, so each caller can fail with its own message.
    /// </summary>
    private bool WaitForPlayer1Turn()
    {
        // The block's drag item is switched on by the block's next frame. A CPU turn with its skill
        // thinks twice, 10 s each, before its block.
        return WaitUntil(() => Game.gameState == GameManager.GameState.OnPlayer1 && Game.Player1.CanDrag()
            && Game.Player1.BlockBoxes()[0].currentBlock != null
            && Game.Player1.BlockBoxes()[0].currentBlock.GetComponentInChildren<DragAndDropItem>().enabled, 35);
    }

    private static string Board()
    {
        return SceneBuilder.BoardText();
    }

    private static int Count(string board, char c)
    {
        return board.Count(ch => ch == c);
    }

    private static char At(string board, int x, int y)
    {
        string[] rows = board.Split('\n');
        // Coordinates are 1-based, and y counts up from the last text row. For example, At(board,
        // 8, 9) reads rows[16 - 9][8 - 1], which is rows[7][7].
        return rows[16 - y][x - 1];
    }

    // A cell where the block of box 0 may go, and one where it may not.
    private (int x, int y) Placable(bool placable)
    {
        // Reads the placement list for box 0 only. First throws if no cell has the requested flag,
        // which fails the test at this point.
        CellInfo cell = BoardManager.Instance().PlacableCellList(0).First(c => c.isPlacable == placable);
        return (cell.x, cell.y);
    }

    [Fact]
    public void CpuBattleDealsBoxesAndShowsTheTwoStartCells()
    {
        SignedInPastTutorial();
        StartCpuBattle();

        // Both sides, the human and the CPU, must have been dealt their blocks before the first
        // move.
        foreach (Player player in new[] { Game.Player1, Game.Player2 })
        {
            Assert.Equal(3, player.BlockBoxes().Count);
            Assert.All(player.BlockBoxes(), box => Assert.NotNull(box.currentBlock));
            Assert.NotNull(player.NextBlockBox().currentBlock);
            // No block has been spent yet, so the remaining count still equals the full
            // Player.BlockNumber.
            Assert.Equal(Player.BlockNumber, player.leftBlockNumber);
        }
        Assert.NotEqual(Game.Player1.IsBlack, Game.Player2.IsBlack);
        string board = Board();
        // The two start cells are white whichever side plays white. The counts that follow make
        // sure nothing else is painted yet.
        Assert.Equal('W', At(board, 8, 9));
        Assert.Equal('W', At(board, 9, 8));
        Assert.Equal(2, Count(board, 'W'));
        Assert.Equal(0, Count(board, 'B'));
    }

    [Fact]
    public void LegalDragPlacesAndPassesTheTurnIllegalDragIsRefused()
    {
        SignedInPastTutorial();
        StartCpuBattle();
        Assert.True(WaitForPlayer1Turn(), "player 1 never got the turn");
        // The letter for player 1's colour in the board text, used to count its cells before and
        // after the drag.
        char own = Game.Player1.IsBlack ? 'B' : 'W';
        string before = Board();

        var refused = Placable(false);
        Run("drag BlockBox " + refused.x + " " + refused.y);
        // The whole board text must match, so a refused drag may change no cell at all.
        Assert.Equal(before, Board());
        Assert.Equal(GameManager.GameState.OnPlayer1, Game.gameState);
        // The refused drag must not spend a block either.
        Assert.Equal(Player.BlockNumber, Game.Player1.leftBlockNumber);

        var legal = Placable(true);
        Run("drag BlockBox " + legal.x + " " + legal.y);
        // The turn passes over later frames, so this polls for it rather than checking at once.
        Assert.True(WaitUntil(() => Game.gameState == GameManager.GameState.OnPlayer2, 5), "the turn did not pass");
        // Only an increase is checked, because a placement can also take enclosed cells, which
        // would add more than the block's own size.
        Assert.True(Count(Board(), own) > Count(before, own));
        Assert.Equal(Player.BlockNumber - 1, Game.Player1.leftBlockNumber);
    }

    [Fact]
    public void ABlockTurnedByTheRotateButtonIsPlacedAsTurned()
    {
        SignedInPastTutorial();
        StartCpuBattle();
        Assert.True(WaitForPlayer1Turn(), "player 1 never got the turn");
        Block block = Game.Player1.BlockBoxes()[0].currentBlock;
        // The same Block object is read again after the tap, so the rotation must change this
        // instance in place.
        Block.Direction before = block.direction;

        Run("tap BlockBox.RotateButtonClicked");
        Block.Direction turned = block.direction;
        Assert.NotEqual(before, turned);

        // A cell the turned block may go to; its cells are painted as turned.
        var legal = Placable(true);
        // The expected cells are computed from the turned direction before the drag, so a block
        // placed in its old direction would fail the check below.
        IntVector2[] cells = block.elements.Select(e => BoardUtility.CalcPosition(legal.x, legal.y, e, turned)).ToArray();
        Run("drag BlockBox " + legal.x + " " + legal.y);
        Assert.True(WaitUntil(() => Game.gameState == GameManager.GameState.OnPlayer2, 5), "the turn did not pass");
        Cell.State own = Game.Player1.IsBlack ? Cell.State.Black : Cell.State.White;
        Assert.All(cells, c => Assert.Equal(own, BoardManager.Instance().GetCellInfo(c.x, c.y).state));
    }

    [Fact]
    public void SkillLeavesTheTurnWithItsUserAndTheReplayShowsEveryMove()
    {
        SignedInPastTutorial();
        StartCpuBattle();
        Assert.True(WaitForPlayer1Turn(), "player 1 never got the turn");
        // cellListForSkill has no placeable cell at the start of a match, so one block is played
        // to give the skill a target.
        if (!BoardManager.Instance().cellListForSkill.Any(c => c.isPlacable))
        {
            // The skill has nothing to act on yet: play a block first and wait for the next turn.
            var legal = Placable(true);
            Run("drag BlockBox " + legal.x + " " + legal.y);
            Assert.True(WaitUntil(() => Game.gameState == GameManager.GameState.OnPlayer2, 5));
            Assert.True(WaitForPlayer1Turn(), "player 1 never got the turn back");
        }
        bool isBlack = Game.Player1.IsBlack;
        // The skill count and block count are captured after any set-up move, so the checks below
        // see only the skill's effect.
        int count = SkillManager.Instance().SkillCount(isBlack);
        int left = Game.Player1.leftBlockNumber;

        CellInfo target = BoardManager.Instance().cellListForSkill.First(c => c.isPlacable);
        Run("drag SkillBox " + target.x + " " + target.y);

        // Using a skill lowers this colour's skill count by exactly one.
        Assert.True(WaitUntil(() => SkillManager.Instance().SkillCount(isBlack) == count - 1, 5), "the skill was not used");
        // The skill keeps the turn with player 1 and spends no block.
        Assert.Equal(GameManager.GameState.OnPlayer1, Game.gameState);
        Assert.Equal(left, Game.Player1.leftBlockNumber);
        // A second wait is needed: after the skill, the block box must be draggable again before
        // the block can be played.
        Assert.True(WaitForPlayer1Turn(), "the skill's user cannot place its block");
        var legal2 = Placable(true);
        Run("drag BlockBox " + legal2.x + " " + legal2.y);
        Assert.True(WaitUntil(() => Game.gameState == GameManager.GameState.OnPlayer2, 5), "the turn did not pass");
        string final = Board();
        // Giving up and closing the result screen saves the match, and the history screen lists
        // that saved record.
        Run("tap GamePanel.GiveUpButtonClicked");
        Run("tap ResultPanel.CloseButtonClicked");

        // The record at index 0 is taken to be this match's record.
        GameRecord record = GameRecordManager.Instance().GetRecords()[0];
        // The four lists together hold every recorded move, blocks and skills for both colours.
        int moves = record.blackRecordBlocks.Count + record.whiteRecordBlocks.Count
            + record.blackRecordSkills.Count + record.whiteRecordSkills.Count;
        Run("tap ProfilePanel.HistoryButtonClicked");
        Run("tap RecordCell.ViewButtonClicked");
        // The replay holds one state per move plus the start state. For example, 3 recorded moves
        // give 4 states.
        Assert.Equal(moves + 1, ReplayManager.Instance().gameStates.Count);
        // This jumps straight to the last state, which must match the board as it was just before
        // the give-up.
        Run("tap ReplayPanel.Next2ButtonClicked");
        Assert.Equal(final, Board());
    }

    [Fact]
    public void EnclosedCellsTakeTheColourOfTheSideThatEnclosesThem()
    {
        // Black rings a white cell at (3,3), white rings an empty cell at (12,12); black has moved.
        OnLoop(() =>
        {
            BoardManager board = BoardManager.Instance();
            foreach ((int x, int y) in new[] { (3, 2), (2, 3), (4, 3), (3, 4) })
            {
                // All eight cells are set before the enclosure pass runs, so it sees both rings
                // complete.
                board.GetCell(x, y).SetState(Cell.State.Black, false);
            }
            board.GetCell(3, 3).SetState(Cell.State.White, false);
            foreach ((int x, int y) in new[] { (12, 11), (11, 12), (13, 12), (12, 13) })
            {
                board.GetCell(x, y).SetState(Cell.State.White, false);
            }
            board.SurroundImpl(true);
        });
        string board = Board();
        // The white cell inside the black ring turns black, and the empty cell inside the white
        // ring becomes white.
        Assert.Equal('B', At(board, 3, 3));
        Assert.Equal('W', At(board, 12, 12));

        // A plain change while the enclosure still fades in keeps its own colour.
        Cell cell = BoardManager.Instance().GetCell(12, 12);
        // The cell is set to Empty while its enclosure fade is still running. After 0.6 the image
        // must be clear rather than the white the fade was heading to.
        OnLoop(() => cell.SetState(Cell.State.Empty, false));
        Wait(0.6f);
        Assert.Equal(Color.clear, cell.GetComponent<UnityEngine.UI.Image>().color);
    }

    [Fact]
    public void GiveUpEndsTheMatchWithALossSavedAndNoCoins()
    {
        SignedInPastTutorial();
        StartCpuBattle();
        // The coin and rating values are captured before the give-up, so the checks below measure
        // only this match's effect.
        int coins = CoinManager.Instance().GetCoin();
        int rating = RatingManager.Instance().GetRating();

        Run("tap GamePanel.GiveUpButtonClicked");

        Assert.Equal(ModeManager.Mode.Result, ModeManager.Instance().GetMode());
        Assert.True(Find<ResultPanel>().gameObject.activeInHierarchy);
        Assert.Equal(GameManager.GameState.NoGame, Game.gameState);
        // Only a drop is checked, not its size.
        Assert.True(RatingManager.Instance().GetRating() < rating);
        // The defeat is counted under player 1's colour.
        Assert.Equal(1, RecordManager.Instance().GetTotalResult(Game.Player1.IsBlack, RecordManager.ResultType.Defeat));
        // A give-up counts the loser's score and flags as 0, so it earns no coins.
        Assert.Equal(coins, CoinManager.Instance().GetCoin());

        // Retry opens the item panel for the next battle.
        Run("tap ResultPanel.RetryButtonClicked");
        Assert.True(Find<ItemPanel>().gameObject.activeSelf);
        Run("tap ItemPanel.BattleButtonClicked");
        // Pressing battle from the item panel goes into the Connect mode, the same path as a first
        // battle.
        Assert.Equal(ModeManager.Mode.Connect, ModeManager.Instance().GetMode());
    }

    [Fact]
    public void CpuTimeUpIsAWinThatAddsTheMatchCoins()
    {
        // Four saved victories plus this win give the total of 5 checked below. With wins above
        // zero and the notice flag saved, this player is past the no-time-limit matches.
        SignedInPastTutorial(4);
        StartCpuBattle();
        int coins = CoinManager.Instance().GetCoin();
        WinByTheCpuClock();
        // The expected coins are the match score (cast to int), the flags and the victory bonus,
        // all for the winning side, added to the coins held before the match.
        int score = (int)ScoreUtility.FormalScore(true);
        int flags = ScoreUtility.Flag(true);
        Assert.Equal(coins + score + flags + VictoryBonusUtility.VictoryBonus(), CoinManager.Instance().GetCoin());
        Assert.Equal(5, RecordManager.Instance().TotalVictoryNumber());
        // The button the result screen shows goes back to the top screen with header and footer.
        Run("press tutorialNextButton");
        Assert.Equal(ModeManager.Mode.TopBattle, ModeManager.Instance().GetMode());
        Assert.True(Find<HeaderPanel>().gameObject.activeSelf && Find<FooterPanel>().gameObject.activeSelf);
        Assert.True(Find<TopPanel>().gameObject.activeSelf);
        Assert.False(Find<ResultPanel>().gameObject.activeSelf);
    }

    [Fact]
    public void BeginnerBattleAfterTheTutorialHasNoClock()
    {
        // One victory short of NoLimitTimeBattleManager.Threshold, so this match is still inside
        // the no-time-limit period.
        SignedInPastTutorial(NoLimitTimeBattleManager.Threshold - 1);
        StartCpuBattle();
        Assert.True(WaitUntil(() => Game.gameState == GameManager.GameState.OnPlayer1 || Game.gameState == GameManager.GameState.OnPlayer2, 5));
        // After 3 of play, both clocks must still show the full BattleTimeManager.LimitTime, so
        // neither one ran.
        Wait(3f);
        Assert.Equal(BattleTimeManager.LimitTime, BattleTimeManager.Instance().GetLeftTimeByColor(true));
        Assert.Equal(BattleTimeManager.LimitTime, BattleTimeManager.Instance().GetLeftTimeByColor(false));
    }

    [Fact]
    public void TheEndOfBeginnerBattlesIsNoticedOnce()
    {
        // At the threshold but with the notice flag left unsaved, so the first battle press must
        // show the notice.
        SignedInPastTutorial(NoLimitTimeBattleManager.Threshold, noticed: false);
        FinishNoLimitTimeBattlePanel notice = Find<FinishNoLimitTimeBattlePanel>();
        Run("tap TopPanel.BattleButtonClicked");
        Run("tap ItemPanel.BattleButtonClicked");
        // The notice stops the battle press: the mode stays TopBattle instead of moving on to
        // Connect.
        Assert.True(notice.gameObject.activeSelf);
        Assert.Equal(ModeManager.Mode.TopBattle, ModeManager.Instance().GetMode());
        Run("tap FinishNoLimitTimeBattlePanel.OKButtonClicked");
        Assert.False(notice.gameObject.activeSelf);

        // The second press is made from the item panel that is still open. It skips the notice and
        // connects.
        Run("tap ItemPanel.BattleButtonClicked");
        Assert.False(notice.gameObject.activeSelf);
        Assert.Equal(ModeManager.Mode.Connect, ModeManager.Instance().GetMode());
    }

    [Fact]
    public void HistoryListsTheSavedMatchAndItsReplayStepsRebuildTheBoard()
    {
        SignedInPastTutorial();
        StartCpuBattle();
        // Captured once the battle has started, before any move, so it matches the replay's first
        // state.
        string initial = Board();
        Assert.True(WaitForPlayer1Turn(), "player 1 never got the turn");
        var legal = Placable(true);
        Run("drag BlockBox " + legal.x + " " + legal.y);
        Assert.True(WaitUntil(() => Game.gameState == GameManager.GameState.OnPlayer2, 5), "the turn did not pass");
        string final = Board();
        Run("tap GamePanel.GiveUpButtonClicked");
        Run("tap ResultPanel.CloseButtonClicked");

        Run("tap ProfilePanel.HistoryButtonClicked");
        // The history lists exactly one record, the one this match saved.
        Assert.Single(Find<MyPagePanel>().GetComponentsInChildren<RecordCell>());
        Run("tap RecordCell.ViewButtonClicked");
        Assert.Equal(ModeManager.Mode.Replay, ModeManager.Instance().GetMode());
        Assert.True(Find<ReplayPanel>().gameObject.activeInHierarchy);
        ReplayManager replay = ReplayManager.Instance();
        int last = replay.gameStates.Count - 1;
        // At least the start state and one move.
        Assert.True(last >= 1);
        // Opening a record shows its first state.
        Assert.Equal(initial, Board());

        Run("tap ReplayPanel.NextButtonClicked");
        // A single step may be drawn over several frames, so this polls for the change.
        Assert.True(WaitUntil(() => Board() != initial, 5), "the next step was not played");
        string step1 = Board();
        Run("tap ReplayPanel.Next2ButtonClicked");
        Assert.Equal(final, Board());
        Run("tap ReplayPanel.PrevButtonClicked");
        // Prev from the last state goes back exactly one index.
        Assert.Equal(last - 1, replay.currentStateIndex);
        Run("tap ReplayPanel.Prev2ButtonClicked");
        Assert.Equal(initial, Board());
        // Stepping forward again from the start must rebuild the same first-step board, not a new
        // one.
        Run("tap ReplayPanel.NextButtonClicked");
        Assert.True(WaitUntil(() => Board() == step1, 5), "the same step did not rebuild the same board");
    }

    [Fact]
    public void TheReplayGivesADroppedCellToTheSideThatEnclosesItAndItsSkillIconStaysPut()
    {
        // A saved record: white's diagonal block closes (9,9) in with the two start cells, then
        // black's split block drops one of its cells on (9,9).
        GameRecord record = new GameRecord();
        record.blackPlayerInfo.name = "Black";
        record.whitePlayerInfo.name = "White";
        record.blackSkill = new Skill(SkillType.Type.Fire1, 1);
        record.whiteSkill = new Skill(SkillType.Type.Fire1, 1);
        // Six box blocks of each card type are given to each side, for the record's boxes to hold.
        for (int i = 0; i < 6; i++)
        {
            record.blackBoxBlocks.Add(new BlockCardTypeInfo(BlockType.CardType.Tobi, 1));
            record.whiteBoxBlocks.Add(new BlockCardTypeInfo(BlockType.CardType.Kosumi, 1));
        }
        record.blackRecordBlocks.Add(new GameRecord.RecordBlock { cardType = BlockType.CardType.Tobi, x = 3, y = 3 });
        // The white block is placed with Agree90 and the second black block with Agree180. The
        // first black block keeps the default direction.
        record.whiteRecordBlocks.Add(new GameRecord.RecordBlock { cardType = BlockType.CardType.Kosumi, x = 9, y = 10, direction = Block.Direction.Agree90 });
        record.blackRecordBlocks.Add(new GameRecord.RecordBlock { cardType = BlockType.CardType.Tobi, x = 10, y = 9, direction = Block.Direction.Agree180 });
        // The record is saved before the scene is built, so the history screen lists it after
        // sign-in.
        GameRecordIO.SaveRecord(record, 0);
        SignedInPastTutorial();

        Run("tap ProfilePanel.HistoryButtonClicked");
        Run("tap RecordCell.ViewButtonClicked");
        // This jumps to the last state, after all three recorded moves.
        Run("tap ReplayPanel.Next2ButtonClicked");
        string board = Board();
        Assert.Equal('W', At(board, 9, 9));
        // Run returns the command's output, which must not report an exception. The board must
        // then be unchanged, because a skill drag during a replay does nothing.
        Assert.DoesNotContain("Exception", Run("drag SkillBox 8 8"));
        Assert.Equal(board, Board());
    }

    [Fact]
    public void TheLookAheadCpuTakesACaptureThatTheOtherSideCannotAnswer()
    {
        // White can close (5,5) in; every other cell is flagged, so black's Straight5 fits nowhere.
        var shape = BlockType.ShapeType.Straight3;
        var elements = BlockType.BlockElements(shape, 0);
        // A copy of every board cell, emptied and banned, so only the cells unbanned below are
        // open to either side.
        List<CellInfo> cells = BoardManager.Instance().GetCellInfoes().Select(c => new CellInfo(c.x, c.y, Cell.State.Empty) { isBan = true }).ToList();
        // The cells the Straight3 covers when placed at (5,6) in Agree0.
        var closing = BlockPlacableUtility.GetCalcPosition(BoardUtility.GetCell(5, 6, cells), elements, Block.Direction.Agree0);
        foreach (IntVector2 p in closing.Append(new IntVector2(5, 5)))
        {
            BoardUtility.GetCell(p.x, p.y, cells).isBan = false;
        }
        // White already holds three sides of (5,5). The block placed from (5,6) fills the fourth,
        // so (5,5) ends up enclosed.
        foreach ((int x, int y) in new[] { (5, 4), (4, 5), (6, 5) })
        {
            BoardUtility.GetCell(x, y, cells).state = Cell.State.White;
            BoardUtility.GetCell(x, y, cells).isBan = false;
        }
        // The CPU is offered this one block shape and direction. The other side gets only a
        // Straight5, which fits nowhere because every other cell is banned.
        var sets = new List<BlockSet> { new BlockSet(elements, BlockElementGroup.GetBlockElementGroup(shape, 0), Block.Direction.Agree0, 0) };
        var noSkill = new SkillBattleInfo(new Skill(SkillType.Type.Fire1, 1), 0);
        var straight5 = BlockType.ShapeType.Straight5;
        var enemySets = new List<BlockSet> { new BlockSet(BlockType.BlockElements(straight5, 0), BlockElementGroup.GetBlockElementGroup(straight5, 0), Block.Direction.Agree0, 0) };
        var job = new CPULogicJob(false, sets, enemySets, noSkill, noSkill, cells, CPULevel.Type.ThinkSecond, 5,
            CPULogic.TutorialState.NoTutorial, DateTime.Now, 5f);

        // The job's loop runs on the player loop, and job.Result is read afterwards.
        OnLoop(job.LoopCount);

        PlaceInfo move = job.Result.placeInfo;
        // The chosen move is applied to the cell list, and (5,5) must then be white, so the CPU
        // picked the enclosing placement.
        Assert.Equal(Cell.State.White, BoardUtility.CreateBoardInfo(move.cell, elements, move.direction, false, cells, true).GetCell(5, 5).state);
    }
}
