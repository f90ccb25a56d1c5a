/*
 * Plays the ban animation on each banned board cell that a pending placement would touch. One
 * overload takes the current player's block box and projects that block's elements from a position
 * through OnPlace. The other overload expands a skill's shape through
 * DragDropSkillUtility.GetCellInfoes. Both skip off-board coordinates and animate only cells whose
 * cellInfo.isBan is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlagAnimationUtility : MonoBehaviour
{
    public static void FlagAnimation(IntVector2 pos, int boxIndex)
    {
        BlockBox box;
        // The box comes from whichever player's turn the game state names; in any other state
        // nothing is animated.
        if (GameManager.Instance().gameState == GameManager.GameState.OnPlayer1)
        {
            box = GameManager.Instance().Player1.BlockBoxes()[boxIndex];
        }
        else if (GameManager.Instance().gameState == GameManager.GameState.OnPlayer2)
        {
            box = GameManager.Instance().Player2.BlockBoxes()[boxIndex];
        }
        else
        {
            return;
        }

        OnPlace(pos.x, pos.y, box.currentBlock.elements, box.currentBlock.direction, box.currentBlock.isBlack);
    }

    public static void FlagAnimation(IntVector2 pos, SkillType.Type skillType)
    {
        // Skills in the Clean group return early and show no ban animation.
        if (SkillType.SkillGroup(skillType) == SkillType.Group.Clean)
        {
            return;
        }

        Cell cell = BoardManager.Instance().GetCell(pos.x, pos.y);

        // Shapes built from offsets can reach past the edge, which is why each result is checked
        // with IsOnBoard before the board lookup.
        List<CellInfo> cellInfoes = DragDropSkillUtility.GetCellInfoes(skillType, cell.cellInfo, BoardManager.Instance().GetCellInfoes());

        foreach (var cellInfo in cellInfoes)
        {
            if (!BoardUtility.IsOnBoard(cellInfo.x, cellInfo.y))
            {
                continue;
            }

            Cell boardCell = BoardManager.Instance().GetCell(cellInfo.x, cellInfo.y);

            if (boardCell.cellInfo.isBan)
            {
                boardCell.BanAnimation();
            }
        }
    }

    private static void OnPlace(int x, int y, List<Block.BlockElement> elements, Block.Direction direction, bool isBlack)
    {
        foreach (var element in elements)
        {
            // Maps each block element to a board position from the anchor and the block's
            // direction.
            IntVector2 pos = BoardUtility.CalcPosition(x, y, element, direction);

            if (!BoardUtility.IsOnBoard(pos.x, pos.y))
            {
                continue;
            }

            Cell cell = BoardManager.Instance().GetCell(pos.x, pos.y);

            if (cell.cellInfo.isBan)
            {
                cell.BanAnimation();
            }
        }
    }
}
