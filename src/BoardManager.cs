/*
 * Drives the game board built from the Cell components held by DDCellManager, addressed by 1-based
 * (x, y) and stored column by column at index (x - 1) * CellColumnNumber + (y - 1). SetBlockInfo
 * and SetSkillInfo precompute full-board CellInfo lists with placable flags, one per box slot in
 * cellLists and one in cellListForSkill. BoardReady and BoardSkillReady then copy those flags onto
 * the live cells and set each Image's raycastTarget, so drops reach only the chosen cells. OnPlace
 * paints a placed block, shows break effects, and calls SurroundImpl to fill enclosed areas for
 * both sides. Tutorial battle states bypass the precomputed lists and open one fixed cell.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class BoardManager : MonoBehaviour {
    private static BoardManager manager;
    /// <summary>
    /// One entry per box slot, each a full-board list in GetCells order, rebuilt by the list
    /// overload of SetBlockInfo.
    /// </summary>
    private List<List<CellInfo>> cellLists = new List<List<CellInfo>>();
    /// <summary>
    /// Same layout as a cellLists entry, holding the skill targets found by SetSkillInfo.
    /// </summary>
    public List<CellInfo> cellListForSkill = new List<CellInfo>();

    public static BoardManager Instance()
    {
        if (manager == null)
        {
            // Looked up under the object tagged "Board" on the first call, then cached.
            manager = GameObject.FindGameObjectWithTag("Board").GetComponentInChildren<BoardManager>();
        }
        return manager;
    }

    public List<CellInfo> PlacableCellList(int boxIndex)
    {
        // Valid only after SetBlockInfo(List<BlockSet>, bool) has created an entry for boxIndex.
        return cellLists[boxIndex];
    }

    public void Initialize()
    {
        // Resets each cell, then writes the starting layout with no ban flags and every cell
        // unselectable and unplacable; both lists use the same cell order, so index i matches.
        List<Cell> cells = GetCells();
        foreach (Cell cell in cells)
        {
            cell.Init();
        }

        List<CellInfo> cellInfoes = InitialCellInfoes();
        for (int i = 0; i < cellInfoes.Count; i++)
        {
            CellInfo info = cellInfoes[i];
            cells[i].SetState(info.state, false, false);
            cells[i].SelectableState(false);
            cells[i].cellInfo.isPlacable = false;
        }
    }

    public void ClearBoard()
    {
        LightOff();
        DragAndDropItem.DestroyIcon();
    }

    public void SelectStateReset()
    {
        List<Cell> cells = GetCells();
        foreach (Cell cell in cells)
        {
            cell.SelectableState(false);
        }
    }

    public void LightOff()
    {
        List<Cell> cells = GetCells();

        foreach (Cell cell in cells)
        {
            cell.LightOff();
        }
    }

    public void HighLightOff()
    {
        List<Cell> cells = GetCells();
        foreach (Cell cell in cells)
        {
            cell.HighLight(false, false);
            cell.ForbiddenLight(false);
        }
    }

    public void ForbiddenHighlightOff()
    {
        List<Cell> cells = GetCells();
        foreach (Cell cell in cells)
        {
            cell.ForbiddenLight(false);
        }
    }

    public void PlacableHighlightOff()
    {
        List<Cell> cells = GetCells();
        foreach (Cell cell in cells)
        {
            cell.HighLight(false, false);
        }
    }

    public void Show(List<CellInfo> cellInfoes)
    {
        List<Cell> cells = GetCells();
        // cellInfoes must follow GetCells order; entries beyond the board count throw, and a
        // shorter list leaves the remaining cells as they were.
        for (int i = 0; i < cellInfoes.Count; i++)
        {
            Cell cell = cells[i];
            CellInfo info = cellInfoes[i];

            cell.SetState(info.state, info.isBan, false);
            cell.cellInfo.isPlacable = false;
        }
    }

    public List<CellInfo> InitialCellInfoes()
    {
        List<CellInfo> cellInfoes = new List<CellInfo>();

        // x is the outer loop and y the inner one, so list order matches GetCell's index formula.
        for (int x = 0; x < Cell.CellColumnNumber; x++)
        {
            for (int y = 0; y < Cell.CellColumnNumber; y++)
            {
                CellInfo info = new CellInfo();
                info.x = x + 1;
                info.y = y + 1;
                info.state = Cell.State.Empty;
                info.isBan = false;
                info.isPlacable = false;
                cellInfoes.Add(info);
            }
        }

        // 中央の四角の対角に白を置いておく
        for (int i = 0; i < 2; i++)
        {
            for (int j = 0; j < 2; j++)
            {
                // With i and j in 0..1 this visits (8,8), (8,9), (9,8) and (9,9); cells where i +
                // j is even, (8,8) and (9,9), stay empty, while (8,9) and (9,8) become white.
                CellInfo info = cellInfoes[(8 + i - 1) * Cell.CellColumnNumber + (8 + j - 1)];
                if ((i + j) % 2 == 0)
                {
                    continue;
                }
                else
                {
                    info.state = Cell.State.White;
                }
            }
        }
        return cellInfoes;
    }

    public void OnPlace(int x, int y, List<Block.BlockElement> elements, Block.Direction direction, bool isBlack, Action onCompleteSurround = null)
    {
        // World-space width of one cell, measured from (1,1) to (2,1) and used to scale the break
        // effect.
        Cell originCell = GetCell(1, 1);
        Cell rightCell = GetCell(2, 1);

        float cellWidth;
        cellWidth = rightCell.transform.position.x - originCell.transform.position.x;
        Debug.Log("cell width : " + cellWidth);
        bool isBlockBroken = false;
        foreach (Block.BlockElement element in elements)
        {
            // CalcPosition must land on the board, since GetCell does no bounds check.
            IntVector2 pos = BoardUtility.CalcPosition(x, y, element, direction);
            Cell placedCell = GetCell(pos.x, pos.y);

            // もし、既に相手の色の場合はブロックが壊れる
            if ((placedCell.cellInfo.state == Cell.State.Black && !isBlack) ||
                (placedCell.cellInfo.state == Cell.State.White && isBlack) == true)
            {
                // Landing on the opponent's colour counts as a break; the effect uses a random
                // type from 0 to 3, because the int Random.Range excludes 4, shown in the
                // opponent's colour.
                isBlockBroken = true;

                BlockEffect.Instance().Create(placedCell.transform, Vector3.zero, (BlockEffect.BlockType)UnityEngine.Random.Range(0, 4), ColorUtility.PlayerColor(isBlack != true), 2.25f, cellWidth * 1.66f, 0);
            }

            // The cell takes the mover's colour either way, with the element's ban flag.
            placedCell.SetState(isBlack ? Cell.State.Black : Cell.State.White, element.isBan, false);
        }

        if (isBlockBroken == true)
        {
            // One sound per placement, however many cells broke.
            ZenneNixSoundManager.Instance().PlayID31_BrokenBlock();
        }

        SurroundImpl(isBlack, onCompleteSurround);
    }

    public void SurroundImpl(bool isBlack, Action onCompleteSurround = null)
    {
        // isOneTime stays true until the first cell of either pass changes; only that cell
        // receives onCompleteSurround.
        bool isOneTime = true;
        int surroundCount = 0;
        int banCount = 0;
        // The first pass gives the mover's enclosures the mover's colour. The second pass
        // computes the other side's enclosures and gives them that side's colour, using the
        // board as already updated.
        List<List<CellInfo>> surrounds = SurroundLogic.CalcSurround(GetCellInfoes(), isBlack);
        foreach (List<CellInfo> infoes in surrounds)
        {
            foreach (CellInfo info in infoes)
            {
                Cell cell = GetCell(info.x, info.y);

                if (isOneTime)
                {
                    isOneTime = false;
                    cell.SetState(isBlack ? Cell.State.Black : Cell.State.White, cell.cellInfo.isBan, true, onCompleteSurround);
                }
                else
                {
                    cell.SetState(isBlack ? Cell.State.Black : Cell.State.White, cell.cellInfo.isBan, true);
                }

                surroundCount++;

                if (cell.cellInfo.isBan)
                {
                    banCount++;
                }
            }
        }

        // The sound follows the mover's pass only: any ban cell plays the flag sound, otherwise
        // any enclosed cell plays the plain sound; the opponent pass plays none.
        if (banCount > 0)
        {
            ZenneNixSoundManager.Instance().PlayID19_Surround_WithFlag();
        }
        else
        {
            if (surroundCount > 0)
            {
                ZenneNixSoundManager.Instance().PlayID10_Surround_NoFlag();
            }
        }

        List<List<CellInfo>> opponentSurrounds = SurroundLogic.CalcSurround(GetCellInfoes(), !isBlack);
        foreach (List<CellInfo> infoes in opponentSurrounds)
        {
            foreach (CellInfo info in infoes)
            {
                Cell cell = GetCell(info.x, info.y);

                if (isOneTime)
                {
                    isOneTime = false;
                    cell.SetState(isBlack ? Cell.State.White : Cell.State.Black, cell.cellInfo.isBan, true, onCompleteSurround);
                }
                else
                {
                    cell.SetState(isBlack ? Cell.State.White : Cell.State.Black, cell.cellInfo.isBan, true);
                }
                surroundCount++;
            }
        }

        // When neither pass changed a cell, no cell received the callback, so it is run here after
        // a 0.4 second wait.
        if (isOneTime && onCompleteSurround != null)
        {

            StartCoroutine(CompleteSurroundImpl(onCompleteSurround));
        }
    }

    private IEnumerator CompleteSurroundImpl(Action completeSurround)
    {
        yield return new WaitForSeconds(0.4f);
        completeSurround();
    }

    public bool IsPlacable()
    {
        // Returns true as soon as any box slot has any placable cell; an empty cellLists gives
        // false.
        foreach (List<CellInfo> cellList in cellLists)
        {
            foreach (CellInfo info in cellList)
            {
                if (info.isPlacable)
                {
                    return true;
                }
            }
        }

        return false;
    }

    public List<CellInfo> GetCellInfoes()
    {
        List<Cell> cells = DDCellManager.Instance().cells;
        List<CellInfo> cellInfoes = new List<CellInfo>();
        foreach (Cell cell in cells)
        {
            cellInfoes.Add(cell.cellInfo);
        }

        return cellInfoes;
    }

    /// <summary>
    /// 左下を(1,1),右上を(16,16)とし,
    /// 左下から右上に順に並んだ256個の配列
    /// </summary>
    /// <returns></returns>
    public List<Cell> GetCells()
    {
        List<Cell> cells = DDCellManager.Instance().cells;
        // Returns a new list of the same Cell objects, so callers can iterate it without touching
        // DDCellManager's list.
        List<Cell> copiedCells = new List<Cell>();
        foreach (Cell cell in cells)
        {
            copiedCells.Add(cell);
        }

        return copiedCells;
    }

    public CellInfo GetCellInfo(int x, int y)
    {
        return GetCell(x, y).cellInfo;
    }

    public Cell GetCell(int x, int y)
    {
        List<Cell> cells = DDCellManager.Instance().cells;
        // No bounds check: x or y outside 1 to CellColumnNumber lands on a neighbouring column's
        // cell or throws. Example: GetCell(3, 5) reads index 2 * CellColumnNumber + 4.
        return cells[(x - 1) * Cell.CellColumnNumber + (y - 1)];
    }


    #region スキル使用時に使用する初期化
    public void BoardSkillReady()
    {

        // During a tutorial drag step the tutorial's single target cell takes precedence.
        if(TutorialBattleManager.Instance().IsDragState())
        {
            TutorialBoardReady();
            return;
        }

        List<Cell> cells = GetCells();
        foreach (Cell cell in cells)
        {
            // Needs SetSkillInfo to have filled cellListForSkill first. Unlike BoardReady, every
            // cell stays a raycast target here; only the placable flag varies.
            bool isPlacable = cellListForSkill[(cell.cellInfo.x - 1) * Cell.CellColumnNumber + (cell.cellInfo.y - 1)].isPlacable;
            cell.cellInfo.isPlacable = isPlacable;
            Image image = cell.GetComponent<Image>();
            image.raycastTarget = true;
        }
    }
    #endregion

    /// <summary>
    /// BlockManagerで作成した配置情報を設定する
    /// </summary>
    /// <param name="boxIndex"></param>
    public void BoardReady(int boxIndex)
    {

        if (TutorialBattleManager.Instance().IsDragState())
        {
            TutorialBoardReady();
            return;
        }

        List<Cell> cells = GetCells();
        foreach (Cell cell in cells)
        {
            // Needs cellLists to hold an entry for boxIndex; cells that entry marks unplacable
            // stop receiving raycasts.
            bool isPlacable = cellLists[boxIndex][(cell.cellInfo.x - 1) * Cell.CellColumnNumber + (cell.cellInfo.y - 1)].isPlacable;
            cell.cellInfo.isPlacable = isPlacable;
            Image image = cell.GetComponent<Image>();
            image.raycastTarget = isPlacable;
        }
    }

    public void TutorialBoardReady()
    {
        // Outside the battle tutorial this returns at once, leaving cells as they were.
        if (TutorialBattleManager.Instance().IsBattleTutorial() == false)
        {
            return;
        }

        List<Cell> cells = GetCells();

        foreach (Cell cell in cells)
        {
            // Every cell is closed first, so at most one cell is open afterwards; CannotPutState1
            // and any state not listed leave all cells closed.
            cell.cellInfo.isPlacable = false;
            Image image = cell.GetComponent<Image>();
            image.raycastTarget = false;
        }

        TutorialBattleManager.BattleTutorialState nowState = TutorialBattleManager.Instance().tutorialState;
        if (nowState == TutorialBattleManager.BattleTutorialState.CanPutState3)
        {
            IntVector2 canPutPos = TutorialBattleManager.canPutState3Pos;
            Cell targetCell = BoardUtility.GetCell(canPutPos.x, canPutPos.y, cells);
            targetCell.cellInfo.isPlacable = true;
            targetCell.GetComponent<Image>().raycastTarget = true;
        }
        else if (nowState == TutorialBattleManager.BattleTutorialState.SurroundState3)
        {
            IntVector2 surroundPos = TutorialBattleManager.surroundState3Pos;
            Cell targetCell = BoardUtility.GetCell(surroundPos.x, surroundPos.y, cells);
            targetCell.cellInfo.isPlacable = true;
            targetCell.GetComponent<Image>().raycastTarget = true;
        }
        else if (nowState == TutorialBattleManager.BattleTutorialState.CannotPutState1)
        {
            return;
        }
        else if (nowState == TutorialBattleManager.BattleTutorialState.CannotPutState3)
        {
            IntVector2 cannotPutPos = TutorialBattleManager.cannotPutState3Pos;
            Cell targetCell = BoardUtility.GetCell(cannotPutPos.x, cannotPutPos.y, cells);
            targetCell.cellInfo.isPlacable = true;
            targetCell.GetComponent<Image>().raycastTarget = true;
        }
        else if (nowState == TutorialBattleManager.BattleTutorialState.CannotPutState4)
        {
            // This step reopens the position stored for CannotPutState1.
            IntVector2 cannotPutPos = TutorialBattleManager.cannotPutState1Pos;
            Cell targetCell = BoardUtility.GetCell(cannotPutPos.x, cannotPutPos.y, cells);
            targetCell.cellInfo.isPlacable = true;
            targetCell.GetComponent<Image>().raycastTarget = true;
        }
        else if (nowState == TutorialBattleManager.BattleTutorialState.CannotPutState5)
        {
            IntVector2 cannotPutPos = TutorialBattleManager.cannotPutState5Pos;
            Cell targetCell = BoardUtility.GetCell(cannotPutPos.x, cannotPutPos.y, cells);
            targetCell.cellInfo.isPlacable = true;
            targetCell.GetComponent<Image>().raycastTarget = true;
        }
    }

    public void SetSkillInfo(Skill skill, bool isBlack)
    {
        // Rebuilt on each call: every cell is cloned with placable cleared, then the cells
        // SkillPlacableUtility returns are marked placable, so no earlier skill result remains.
        cellListForSkill.Clear();

        List<CellInfo> cellInfoes = GetCellInfoes();
        foreach (CellInfo info in cellInfoes)
        {
            CellInfo newInfo = info.Clone();
            newInfo.isPlacable = false;
            cellListForSkill.Add(newInfo);
        }

        List<CellInfo> placableInfoes = SkillPlacableUtility.PlacableCells(isBlack, skill.type, Instance().GetCellInfoes());
        foreach (CellInfo info in placableInfoes)
        {
            CellInfo cellInfo = BoardUtility.GetCell(info.x, info.y, cellListForSkill);
            cellInfo.isPlacable = true;
        }

    }

    public void SetBlockInfo(List<BlockSet> blockSets, bool isBlack)
    {
        int count = 0;
        // Rebuilt from scratch, so entry i corresponds to blockSets[i] and to the boxIndex later
        // passed to BoardReady.
        cellLists.Clear();

        CellBound bound = CellBound.Create(GetCellInfoes());
        foreach (BlockSet blockSet in blockSets)
        {
            IntVector2 blockSize = BlockSizeUtility.BlockSize(blockSet.element, blockSet.direction);
            // Cells outside reachBound, the bound from CellBound.Create widened by this block's
            // size, are marked unplacable without calling IsPlacable.
            CellBound reachBound = CellBound.AddBlockSize(blockSize, bound);
            List<CellInfo> infoes = new List<CellInfo>();
            List<CellInfo> cellInfoes = GetCellInfoes();

            foreach(CellInfo info in cellInfoes)
            {
                bool isOutOfReach = false;
                if (info.x < reachBound.minX)
                {
                    isOutOfReach = true;
                }
                if (info.y < reachBound.minY)
                {
                    isOutOfReach = true;
                }

                if (info.x > reachBound.maxX)
                {
                    isOutOfReach = true;
                }
                if (info.y > reachBound.maxY)
                {
                    isOutOfReach = true;
                }
                
                // isPlacable is set on the clone rather than on the live cell's CellInfo.
                CellInfo curInfo = info.Clone();
                if(isOutOfReach)
                {
                    curInfo.isPlacable = false;
                }
                else
                {
                    curInfo.isPlacable = BlockPlacableUtility.IsPlacable(curInfo, blockSet.element, blockSet.elementGroup, blockSet.direction, isBlack, cellInfoes);
                }

                if (curInfo.isPlacable) count++;
                
                infoes.Add(curInfo);
            }
            cellLists.Add(infoes);
        }
    }

    public void SetBlockInfo(BlockSet blockSet, bool isBlack)
    {
        List<CellInfo> infoes = new List<CellInfo>();
        List<Cell> cells = GetCells();

        CellBound bound = CellBound.Create(GetCellInfoes());

        IntVector2 blockSize = BlockSizeUtility.BlockSize(blockSet.element, blockSet.direction);
        CellBound reachBound = CellBound.AddBlockSize(blockSize, bound);

        foreach (Cell cell in cells)
        {
            bool isOutOfReach = false;
            if (cell.cellInfo.x < reachBound.minX)
            {
                isOutOfReach = true;
            }
            if (cell.cellInfo.y < reachBound.minY)
            {
                isOutOfReach = true;
            }

            if (cell.cellInfo.x > reachBound.maxX)
            {
                isOutOfReach = true;
            }
            if (cell.cellInfo.y > reachBound.maxY)
            {
                isOutOfReach = true;
            }


            CellInfo curInfo = new CellInfo(cell.cellInfo.x, cell.cellInfo.y, cell.cellInfo.state);
            if (isOutOfReach)
            {
                curInfo.isPlacable = false;
            }
            else
            {
                curInfo.isPlacable = BlockPlacableUtility.IsPlacable(curInfo, blockSet.element, blockSet.elementGroup, blockSet.direction, isBlack, GetCellInfoes());
            }
            infoes.Add(curInfo);
        }

        // Replaces a single slot's list; cellLists must already hold an entry at blockBoxIndex, so
        // the list overload has to run first.
        cellLists[blockSet.blockBoxIndex] = infoes;
    }

    public void SetBlockInfo(List<Block.BlockElement> elements, BlockElementGroup elementGroup, Block.Direction direction, bool isBlack)
    {
        // Unlike the other overloads, this writes placable flags and raycast targets straight onto
        // the live cells instead of into cellLists.
        List<Cell> cells = DDCellManager.Instance().cells;
        foreach (Cell cell in cells)
        {
            SetBlockInfo(cell, elements, elementGroup, direction, isBlack);
        }
    }

    private void SetBlockInfo(Cell targetCell, List<Block.BlockElement> elements, BlockElementGroup elementGroup, Block.Direction direction, bool isBlack)
    {
        // IsPlacable gets a fresh CellInfo with the target's coordinates and state, plus a new
        // board snapshot from GetCellInfoes for each cell.
        bool isPlacable =
            BlockPlacableUtility.IsPlacable(new CellInfo(targetCell.cellInfo.x, targetCell.cellInfo.y, targetCell.cellInfo.state), elements, elementGroup, direction, isBlack, GetCellInfoes());
        targetCell.cellInfo.isPlacable = isPlacable;
        Image image = targetCell.GetComponent<Image>();
        image.raycastTarget = isPlacable;
    }
}
