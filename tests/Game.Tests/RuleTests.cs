/*
 * Checks card growth, block placement, region capture, skill effects and the CPU's chosen move by
 * calling the rule utilities on boards made by EmptyBoard and Set. Every test builds its own list,
 * so nothing carries over between tests. The bool passed to the placement and board calls is true
 * where Black plays, and false in the CPU test, where the placed stones come out White.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

// The board rules are pure logic over a list of 256 cells; no scene is needed.
public class RuleTests
{
    /// <summary>
    /// Cells run from 1 to 16 on both axes, so 0 lies off the board, and all cells start Empty.
    /// </summary>
    private static List<CellInfo> EmptyBoard()
    {
        var cells = new List<CellInfo>();
        for (int x = 1; x <= 16; x++)
        {
            for (int y = 1; y <= 16; y++)
            {
                cells.Add(new CellInfo(x, y, Cell.State.Empty));
            }
        }
        return cells;
    }

    /// <summary>
    /// Changes the cells found by GetCell in place, so the list passed in is the board that
    /// changes.
    /// </summary>
    private static void Set(List<CellInfo> cells, Cell.State state, params (int x, int y)[] points)
    {
        foreach (var p in points)
        {
            BoardUtility.GetCell(p.x, p.y, cells).state = state;
        }
    }

    /// <summary>
    /// Tests variant 0 of the shape, its elements and its element group, with the cell at (x, y) as
    /// the anchor.
    /// </summary>
    private static bool Placable(BlockType.ShapeType shape, int x, int y, Block.Direction dir, List<CellInfo> cells)
    {
        var elements = BlockType.BlockElements(shape, 0);
        var group = BlockElementGroup.GetBlockElementGroup(shape, 0);
        return BlockPlacableUtility.IsPlacable(BoardUtility.GetCell(x, y, cells), elements, group, dir, true, cells);
    }

    [Fact]
    public void CardLevelAndShapeGrowWithExperience()
    {
        // One copy is level 1.
        var card = new BlockCardTypeInfo(BlockType.CardType.Straight, 1);
        Assert.Equal(1, card.Level());
        int firstSize = BlockType.BlockElements(card.ShapeType().blockType, card.ShapeType().banType).Count;

        int max = BlockType.MaxLevel(BlockType.CardType.Straight);
        // Giving the card the LevelExp of its top level makes it max level, and its shape then has
        // more elements than at level 1.
        card.cardExp = BlockCardTypeInfo.LevelExp(max);
        Assert.Equal(max, card.Level());
        Assert.True(card.GetLevelUpInfo().isMax);
        var shape = card.ShapeType();
        Assert.True(BlockType.BlockElements(shape.blockType, shape.banType).Count > firstSize);
    }

    [Fact]
    public void PlacementAcceptsLegalAndRefusesIllegal()
    {
        var cells = EmptyBoard();
        Set(cells, Cell.State.Black, (8, 8));
        var straight = BlockType.ShapeType.Straight3;

        Assert.True(Placable(straight, 8, 9, Block.Direction.Agree0, cells));      // edge contact below (8,8)
        Assert.True(Placable(straight, 9, 8, Block.Direction.Agree90, cells));     // turned upright beside it
        Assert.False(Placable(straight, 3, 3, Block.Direction.Agree0, cells));     // touches nothing
        Assert.False(Placable(straight, 10, 9, Block.Direction.Agree0, cells));    // only a corner, encloses nothing
        Set(cells, Cell.State.Black, (10, 1));
        Assert.False(Placable(straight, 9, 1, Block.Direction.Agree90, cells));    // turned, touches (10,1) but y 0 is off the board

        // isBan marks a flagged cell.
        BoardUtility.GetCell(8, 9, cells).isBan = true;
        Assert.False(Placable(straight, 8, 9, Block.Direction.Agree0, cells));     // covers a flag

        // The full list of placements must not offer the one the flag just made illegal.
        var all = BoardUtility.PlacableCells(true, BlockType.BlockElements(straight, 0), BlockElementGroup.GetBlockElementGroup(straight, 0), cells, 0);
        Assert.NotEmpty(all);
        Assert.DoesNotContain(all, p => p.cell.x == 8 && p.cell.y == 9 && p.direction == Block.Direction.Agree0);

        // Tobix6's cells stand apart: one that touches only its sixth cell is a contact too.
        cells = EmptyBoard();
        var tobi = BlockType.ShapeType.Tobix6;
        // GetCalcPosition gives the six board positions the shape covers from (6,6).
        var at = BlockPlacableUtility.GetCalcPosition(BoardUtility.GetCell(6, 6, cells), BlockType.BlockElements(tobi, 0), Block.Direction.Agree0);
        // From the four edge neighbours of the sixth cell, takes the first whose Chebyshev
        // distance to each of the other five is more than one, so it does not touch them even
        // diagonally.
        var touch = new[] { (1, 0), (-1, 0), (0, 1), (0, -1) }.Select(d => (x: at[5].x + d.Item1, y: at[5].y + d.Item2))
            .First(p => at.Take(5).All(c => Math.Max(Math.Abs(c.x - p.x), Math.Abs(c.y - p.y)) > 1));
        Set(cells, Cell.State.Black, touch);
        Assert.True(Placable(tobi, 6, 6, Block.Direction.Agree0, cells));
    }

    [Fact]
    public void ClosingPlacementCapturesTheRegion()
    {
        var cells = EmptyBoard();
        // Black surrounds White (5,5) on three sides, and the Straight3 at (5,6) closes the
        // fourth.
        Set(cells, Cell.State.Black, (5, 4), (4, 5), (6, 5));
        Set(cells, Cell.State.White, (5, 5));
        var shape = BlockType.ShapeType.Straight3;
        var anchor = BoardUtility.GetCell(5, 6, cells);

        Assert.True(Placable(shape, 5, 6, Block.Direction.Agree0, cells));
        var after = BoardUtility.CreateBoardInfo(anchor, BlockType.BlockElements(shape, 0), Block.Direction.Agree0, true, cells, true);

        Assert.Equal(Cell.State.Black, after.GetCell(5, 5).state);
        // Seven black cells: the three set before, three from the block and the captured (5,5).
        Assert.Equal(7, after.BlackCellCount());
        Assert.Equal(0, after.WhiteCellCount());
    }

    [Fact]
    public void EachSkillGroupHitsItsTargetCells()
    {
        var cells = EmptyBoard();
        Set(cells, Cell.State.Black, (7, 8), (8, 8));
        Set(cells, Cell.State.White, (9, 8), (10, 8), (9, 9));
        // (9,8) is a white flagged cell and the target for both Fire and Clean.
        BoardUtility.GetCell(9, 8, cells).isBan = true;
        var target = BoardUtility.GetCell(9, 8, cells);

        // Fire: the white flag goes, the cell stays white.
        Assert.Contains(target, SkillPlacableUtility.PlacableCells(true, SkillType.Type.Fire1, cells));
        var fired = BoardUtility.CreateBoardInfo(SkillType.Type.Fire1, target, true, cells, false);
        Assert.False(fired.GetCell(9, 8).isBan);
        Assert.Equal(Cell.State.White, fired.GetCell(9, 8).state);

        // Flag: a line of five around (8,9) is flagged.
        var flagCells = DragDropSkillUtility.GetCellInfoes(SkillType.Type.FlagStraight2, BoardUtility.GetCell(8, 9, cells), cells);
        // Cells are listed centre first, then alternately left and right.
        Assert.Equal(new[] { 8, 7, 9, 6, 10 }, flagCells.Select(c => c.x));
        var flagged = BoardUtility.CreateBoardInfo(SkillType.Type.FlagStraight2, BoardUtility.GetCell(8, 9, cells), true, cells, false);
        Assert.True(flagged.GetCell(6, 9).isBan && flagged.GetCell(10, 9).isBan);

        // Paint: the diagonal through (9,9) turns black.
        Assert.Contains(BoardUtility.GetCell(9, 9, cells), SkillPlacableUtility.PlacableCells(true, SkillType.Type.PaintKosumi1, cells));
        var painted = BoardUtility.CreateBoardInfo(SkillType.Type.PaintKosumi1, BoardUtility.GetCell(9, 9, cells), true, cells, false);
        Assert.Equal(Cell.State.Black, painted.GetCell(9, 9).state);
        // (10,10) lies on the same diagonal.
        Assert.Equal(Cell.State.Black, painted.GetCell(10, 10).state);

        // Clean: the whole row 8 is emptied.
        Assert.Equal(16, DragDropSkillUtility.GetCellInfoes(SkillType.Type.CleanHorizontal, target, cells).Count);
        var cleaned = BoardUtility.CreateBoardInfo(SkillType.Type.CleanHorizontal, target, true, cells, false);
        // Row 8 held every black cell and two of the white ones; the white cell left is (9,9).
        Assert.Equal(0, cleaned.BlackCellCount());
        Assert.Equal(1, cleaned.WhiteCellCount());
    }

    [Fact]
    public void CpuReturnsLegalMoveAndTakesOpenCapture()
    {
        var cells = EmptyBoard();
        // White surrounds the empty (5,5) on three sides, one Straight3 short of enclosing it, and
        // the Black cell is far away.
        Set(cells, Cell.State.White, (5, 4), (4, 5), (6, 5));
        Set(cells, Cell.State.Black, (12, 12));
        var shape = BlockType.ShapeType.Straight3;
        var elements = BlockType.BlockElements(shape, 0);
        var group = BlockElementGroup.GetBlockElementGroup(shape, 0);
        var sets = new List<BlockSet> { new BlockSet(elements, group, Block.Direction.Agree0, 0) };
        var enemySets = new List<BlockSet> { new BlockSet(BlockType.BlockElements(shape, 0), group, Block.Direction.Agree0, 0) };
        var noSkill = new SkillBattleInfo(new Skill(SkillType.Type.Fire1, 1), 0);

        var job = new CPULogicJob(false, sets, enemySets, noSkill, noSkill, cells, CPULevel.Type.ThinkFirst, 5,
            CPULogic.TutorialState.NoTutorial, DateTime.Now, 5f);
        // The job's Result is read as soon as LoopCount returns.
        job.LoopCount();

        Assert.Equal(CPUAnswer.AnswerType.BLOCK, job.Result.answerType);
        var move = job.Result.placeInfo;
        // The move must be legal for the CPU's side, which is passed as false.
        Assert.True(BlockPlacableUtility.IsPlacable(move.cell, elements, group, move.direction, false, cells));
        var after = BoardUtility.CreateBoardInfo(move.cell, elements, move.direction, false, cells, true);
        // Placing it turns (5,5) White, so the CPU chose the enclosing move.
        Assert.Equal(Cell.State.White, after.GetCell(5, 5).state);
    }
}
