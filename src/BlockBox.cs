/*
 * Hosts one Block in a player's box slot, identified by boxIndex, and rebuilds it from the type
 * BlockManager gives for that slot and the player's side. While a block is dragged over the board,
 * it highlights the cells its shape would cover as placable or forbidden, with tutorial rules
 * overriding the board's answer. Placing a block reports it to BlockManager and BoardManager and
 * destroys it. The next box's block then animates into this slot, and both blocks are recreated
 * when the animation ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BlockBox : MonoBehaviour {
    public Block currentBlock;

    [SerializeField]
    private Block blockPrefab;

    [SerializeField]
    private Player player;

    [SerializeField]
    private PlayerColorPanel playerColorPanel;

    /// <summary>
    /// Slot index used in every manager query; the default -1 equals NextBoxIndex, the preview box
    /// for the upcoming block.
    /// </summary>
    public int boxIndex = -1;
    public const int NextBoxIndex = -1;
    /// <summary>
    /// Last cell handled by OnBoardDrag, used to skip repeated calls for the same cell; both start
    /// at zero.
    /// </summary>
    private int preX, preY;

    public Player GetPlayer()
    {
        return player;
    }

    public void Init(int index)
    {
        // Must be set before RecreateBlock, because the block type is looked up by index.
        boxIndex = index;
        RecreateBlock();
    }

    /// <summary>
    /// The old block is destroyed immediately rather than at frame end, so it is gone before its
    /// replacement is created under the same parent.
    /// </summary>
    public void RecreateBlock(Block.Direction direction = Block.Direction.Agree0)
    {
        if (currentBlock)
        {
            BattleDestroyObjectManager.Instance().AlreadyDestroyed(currentBlock.gameObject);
            DestroyImmediate(currentBlock.gameObject);
            currentBlock = null;
        }
        var type = BlockManager.Instance().BoxBlockType(boxIndex, player.IsBlack);
        CreateBlock(type, direction);
    }

    public bool IsChangingColor()
    {
        return playerColorPanel.isChangingColor;
    }

    /// <summary>
    /// Shows a given card type instead of the one BlockManager assigns to the slot, always facing
    /// Agree0.
    /// </summary>
    public void Show(BlockCardTypeInfo info)
    {
        if (currentBlock)
        {
            BattleDestroyObjectManager.Instance().AlreadyDestroyed(currentBlock.gameObject);
            DestroyImmediate(currentBlock.gameObject);
            currentBlock = null;
        }
        CreateBlock(info, Block.Direction.Agree0);
    }

    private void LightOnTargetCell(bool isPlacable, Cell cell)
    {
        if (isPlacable)
        {
            cell.HighLight(true, player.IsBlack);
        }
        else
        {
            cell.ForbiddenLight(true);
        }
    }

    public void OnBeginDrag()
    {
        if (TutorialBattleManager.Instance().IsDragState())
        {
            TutorialBattleManager.Instance().HighlightCell();
        }
    }

    /// <summary>
    /// Lights every cell covered by the current block's shape at (x, y) in its present direction as
    /// placable, whatever the board says.
    /// </summary>
    public void TargetHighlight(int x, int y)
    {
        Cell currentCell = BoardManager.Instance().GetCell(x, y);
        var calcPosition = BlockPlacableUtility.GetCalcPosition(currentCell.cellInfo, currentBlock.elements, currentBlock.direction);
        foreach (var position in calcPosition)
        {
            Cell target = BoardManager.Instance().GetCell(position.x, position.y);
            LightOnTargetCell(true, target);
        }
    }

    /// <summary>
    /// Called during a drag. It returns early when the cell equals the previous one, so highlights
    /// and the cell-move sound only change on entering a new cell.
    /// </summary>
    public void OnBoardDrag(int x, int y)
    {
        bool xEqual = preX == x;
        bool yEqual = preY == y;
        if (preX != x)
        {
            preX = x;
        }
        if (preY != y)
        {
            preY = y;
        }
        if (xEqual && yEqual)
        {
            return;
        }
        Cell currentCell = BoardManager.Instance().GetCell(x, y);
        var totalCellInfoList = BoardManager.Instance().PlacableCellList(boxIndex);
        // The placable list is flat and row-major with one-based coordinates; e.g. x 2 and y 3
        // give index CellColumnNumber + 2. The single flag of the hovered cell decides the color
        // of the whole footprint.
        var sameCellInfo = totalCellInfoList[(currentCell.cellInfo.x - 1) * Cell.CellColumnNumber + (currentCell.cellInfo.y - 1)];
        bool isPlacable = sameCellInfo.isPlacable;

        var dragTargetCell = TutorialBattleManager.Instance().DragTargetCell();
        // In the tutorial's drag step, forbidden highlights are always cleared but placable ones
        // stay while over the target cell; otherwise every highlight is reset.
        if (TutorialBattleManager.Instance().IsDragState())
        {
            BoardManager.Instance().ForbiddenHighlightOff();
            if (currentCell.cellInfo.x == dragTargetCell.x && currentCell.cellInfo.y == dragTargetCell.y )
            {

            }
            else
            {
                BoardManager.Instance().PlacableHighlightOff();
            }
        }
        else
        {
            BoardManager.Instance().HighLightOff();
        }
        // The tutorial target's footprint is relit on every move so it stays visible as a guide.
        if (TutorialBattleManager.Instance().IsBattleTutorial())
        {
            TargetHighlight(dragTargetCell.x, dragTargetCell.y);

        }

        var calcPosition = BlockPlacableUtility.GetCalcPosition(currentCell.cellInfo, currentBlock.elements, currentBlock.direction);
        foreach (var position in calcPosition)
        {
            // Footprint cells that fall off the board are skipped.
            if (!BoardUtility.IsOnBoard(position.x, position.y))
            {
                continue;
            }
            Cell target = BoardManager.Instance().GetCell(position.x, position.y);
            // In the tutorial drag step only the target cell counts as placable.
            if (TutorialBattleManager.Instance().IsDragState())
            {
                if (currentCell.cellInfo.x == dragTargetCell.x && currentCell.cellInfo.y == dragTargetCell.y)
                {
                    LightOnTargetCell(true, target);
                }
                else
                {
                    LightOnTargetCell(false, target);
                }
            }
            else
            {
                LightOnTargetCell(isPlacable, target);
            }
        }
        ZenneNixSoundManager.Instance().PlayID21_CellMove();
    }

    /// <summary>
    /// Builds the block at local position zero with unit scale, first in sibling order, and wires
    /// it to this box before SetType so the color check can reach the panel. The group starts
    /// hidden when the player does not show this box's block. The direction is reached by one, two
    /// or three Rotate calls so the transform and the group stay in step.
    /// </summary>
    private void CreateBlock(BlockCardTypeInfo type, Block.Direction direction = Block.Direction.Agree0)
    {
        currentBlock = Instantiate(blockPrefab, transform);
        currentBlock.transform.localPosition = Vector3.zero;
        currentBlock.transform.localScale = Vector3.one;
        currentBlock.transform.SetAsFirstSibling();
        currentBlock.parentBox = this;
        currentBlock.SetType(type, player.IsBlack);
        currentBlock.SetDragType(DragAndDropItem.DragType.GameBlock);
        currentBlock.GetCurrentGroup().gameObject.SetActive(player.IsBlockShown(this));
        if (direction == Block.Direction.Agree90)
        {
            currentBlock.Rotate();
        }
        else if (direction == Block.Direction.Agree180)
        {
            currentBlock.Rotate();
            currentBlock.Rotate();
        }
        else if (direction == Block.Direction.Agree270)
        {
            currentBlock.Rotate();
            currentBlock.Rotate();
            currentBlock.Rotate();
        }
    }

    /// <summary>
    /// In the battle tutorial, rotation is allowed only in FinishState or in CannotPutState5 on its
    /// own box. There, turning from one step before the required direction tells the tutorial the
    /// step is done, and turns at the required direction are ignored.
    /// </summary>
    public void RotateButtonClicked()
    {
        if (TutorialBattleManager.Instance().IsBattleTutorial())
        {
            if (TutorialBattleManager.Instance().tutorialState == TutorialBattleManager.BattleTutorialState.CannotPutState5
                && boxIndex == TutorialBattleManager.cannotPutState5BoxIndex)
            {
                if (currentBlock.direction == TutorialBattleManager.cannotPutState5Direction - 1)
                {
                    TutorialBattleManager.Instance().FinishRotate();
                }
                else if(currentBlock.direction == TutorialBattleManager.cannotPutState5Direction)
                {
                    return;
                }
            }
            else if (TutorialBattleManager.Instance().tutorialState != TutorialBattleManager.BattleTutorialState.FinishState)
            {
                return;
            }
        }
        // The sound plays before the CanRotate check, so it is heard even when the turn is
        // refused.
        ZenneNixSoundManager.Instance().PlayID17_RotateBlock();
        if (GetPlayer().CanRotate() == false)
        {
            return;
        }
        currentBlock.Rotate();
        // The board receives the rotated shape so its placement data matches the new direction.
        BoardManager.Instance().SetBlockInfo(
            new BlockSet(
                currentBlock.elements, currentBlock.blockElementGroup, 
                currentBlock.direction, boxIndex), 
                currentBlock.isBlack);
    }

    /// <summary>
    /// Stops the timer, records the placement with BlockManager and the board, and destroys the
    /// placed block. The next box's block then slides into this slot. In the callback that animated
    /// block is discarded: the next box is rebuilt at Agree0, and this box gets a fresh block of
    /// BlockManager's type, turned to the animated block's direction, before onComplete runs.
    /// </summary>
    public void OnPlace(int x, int y, System.Action onComplete = null, System.Action onCompleteSurround = null)
    {
        BattleTimeManager.Instance().TimerStop();
        BlockManager.Instance().OnPlace(boxIndex, player.IsBlack);
        BoardManager.Instance().OnPlace(x, y, 
            currentBlock.elements, 
            currentBlock.direction, 
            currentBlock.isBlack,
            onCompleteSurround);
        currentBlock.DestroyBlock();
        currentBlock = null;

        // Read before the animation, because RecreateBlock in the callback replaces that block.
        var nextDirection = player.NextBlockBox().currentBlock.direction;
        StartCoroutine(player.NextBlockBox().currentBlock.MoveFromNextBlockBoxToBlockBox(
            player.NextBlockBox(), this, 
            ()=> {
                player.NextBlockBox().RecreateBlock(Block.Direction.Agree0);
                var type = BlockManager.Instance().BoxBlockType(boxIndex, player.IsBlack);
                CreateBlock(type, nextDirection);
                if( onComplete != null )
                {
                    onComplete();
                }
            })
        );
    }

    public void OnPlace(int x, int y, Block.Direction direction, System.Action onComplete = null, System.Action onCompleteSurround = null)
    {
        // The chosen direction is applied first so the board receives the placed orientation.
        currentBlock.direction = direction;
        OnPlace(x, y, onComplete, onCompleteSurround);
    }

    /// <summary>
    /// Stops the timer and lets the block animate to the cell. MoveToImpl then restarts the timer
    /// and reports the move to the game or replay manager.
    /// </summary>
    public void AutoPlace( PlaceInfo placeInfo )
    {
        BattleTimeManager.Instance().TimerStop();
        Cell cell = BoardManager.Instance().GetCell(placeInfo.cell.x, placeInfo.cell.y);
        currentBlock.MoveTo(cell, placeInfo.direction, placeInfo.boxIndex);
    }
}
