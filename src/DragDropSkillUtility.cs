/*
 * Turns a skill and the cell it is dropped on into the list of cells the skill covers.
 * GetCellInfoes looks up the skill's shape and then does one of three things: it walks the full
 * row or column through the target, walks diagonals outward from the target until the board edge,
 * or adds fixed offsets from SkillShapeType.SkillElements. Each coordinate is looked up in the
 * caller's cell list through BoardUtility.GetCell. The cells are returned in the order they were
 * walked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DragDropSkillUtility : MonoBehaviour
{
    /// <summary>
    /// Coordinates are 1-based. Row and column walks use the fixed range 1 through 16, and diagonal
    /// walks stop once x or y leaves the range 1 through Cell.CellColumnNumber.
    /// </summary>
    public static List<CellInfo> GetCellInfoes(SkillType.Type skillType, CellInfo target, List<CellInfo> cells)
    {
        List<CellInfo> cellInfoes = new List<CellInfo>();

        SkillShapeType.Type shapeType = SkillShapeType.GetShapeType(skillType);

        // The Cell shape covers only the target itself.
        if (shapeType == SkillShapeType.Type.Cell)
        {
            cellInfoes.Add(target);
        }
        else if (shapeType == SkillShapeType.Type.Vertical)
        {
            // Adds the target's whole column, including the target, from y = 1 upward.
            for (int y = 1; y < 17; y++)
            {
                CellInfo cell = BoardUtility.GetCell(target.x, y, cells);

                cellInfoes.Add(cell);
            }
        }
        else if (shapeType == SkillShapeType.Type.Horizontal)
        {
            for (int x = 1; x < 17; x++)
            {
                CellInfo cell = BoardUtility.GetCell(x, target.y, cells);

                cellInfoes.Add(cell);
            }
        }
        else if (shapeType == SkillShapeType.Type.VerticalHorizontal)
        {
            // Adds the row first, including the target.
            for (int x = 1; x < 17; x++)
            {
                CellInfo cell = BoardUtility.GetCell(x, target.y, cells);

                cellInfoes.Add(cell);
            }

            // Skipping the target row keeps the crossing cell from being added twice. For example,
            // any target yields 16 + 15 = 31 cells.
            for (int y = 1; y < 17; y++)
            {
                if (y == target.y)
                {
                    continue;
                }

                CellInfo cell = BoardUtility.GetCell(target.x, y, cells);

                cellInfoes.Add(cell);
            }
        }
        else if (shapeType == SkillShapeType.Type.Diagonal1)
        {
            // The walk starts at i = 0, so it includes the target, and moves x up and y down. The
            // second walk starts at i = 1 and goes the opposite way. Example: target (3,2) gives
            // (3,2) and (4,1), then stops when y reaches 0; the second walk adds (2,3) and (1,4),
            // then stops at x = 0.
            for (int i = 0; i < 17; i++)
            {
                int x = target.x + i;
                int y = target.y - i;

                // Breaking at the first out-of-range step is enough, because later steps in the
                // same direction only move further out.
                if (x > Cell.CellColumnNumber)
                {
                    break;
                }

                if (y <= 0)
                {
                    break;
                }

                CellInfo cell = BoardUtility.GetCell(x, y, cells);

                cellInfoes.Add(cell);
            }

            for (int i = 1; i <= Cell.CellColumnNumber; i++)
            {
                int x = target.x - i;
                int y = target.y + i;

                if (x <= 0)
                {
                    break;
                }

                if (y > Cell.CellColumnNumber)
                {
                    break;
                }

                CellInfo cell = BoardUtility.GetCell(x, y, cells);

                cellInfoes.Add(cell);
            }
        }
        else if (shapeType == SkillShapeType.Type.Diagonal2)
        {
            // Follows the same pattern along the other diagonal: x and y rise together from the
            // target, then fall together from i = 1.
            for (int i = 0; i <= Cell.CellColumnNumber; i++)
            {
                int x = target.x + i;
                int y = target.y + i;

                if (x > Cell.CellColumnNumber)
                {
                    break;
                }

                if (y > Cell.CellColumnNumber)
                {
                    break;
                }

                CellInfo cell = BoardUtility.GetCell(x, y, cells);

                cellInfoes.Add(cell);
            }

            for (int i = 1; i <= Cell.CellColumnNumber; i++)
            {
                int x = target.x - i;
                int y = target.y - i;

                if (x <= 0)
                {
                    break;
                }

                if (y <= 0)
                {
                    break;
                }

                CellInfo cell = BoardUtility.GetCell(x, y, cells);

                cellInfoes.Add(cell);
            }
        }
        else if (shapeType == SkillShapeType.Type.Diagonals)
        {
            // Covers both diagonals. Only this first walk includes the target, and the three later
            // walks start at i = 1, so the X holds the target once.
            for (int i = 0; i <= Cell.CellColumnNumber; i++)
            {
                int x = target.x + i;
                int y = target.y - i;

                if (x > Cell.CellColumnNumber)
                {
                    break;
                }

                if (y <= 0)
                {
                    break;
                }

                CellInfo cell = BoardUtility.GetCell(x, y, cells);

                cellInfoes.Add(cell);
            }

            for (int i = 1; i <= Cell.CellColumnNumber; i++)
            {
                int x = target.x - i;
                int y = target.y + i;

                if (x <= 0)
                {
                    break;
                }

                if (y > Cell.CellColumnNumber)
                {
                    break;
                }

                CellInfo cell = BoardUtility.GetCell(x, y, cells);

                cellInfoes.Add(cell);
            }

            for (int i = 1; i <= Cell.CellColumnNumber; i++)
            {
                int x = target.x + i;
                int y = target.y + i;

                if (x > Cell.CellColumnNumber)
                {
                    break;
                }

                if (y > Cell.CellColumnNumber)
                {
                    break;
                }

                CellInfo cell = BoardUtility.GetCell(x, y, cells);

                cellInfoes.Add(cell);
            }

            for (int i = 1; i <= Cell.CellColumnNumber; i++)
            {
                int x = target.x - i;
                int y = target.y - i;

                if (x <= 0)
                {
                    break;
                }

                if (y <= 0)
                {
                    break;
                }

                CellInfo cell = BoardUtility.GetCell(x, y, cells);

                cellInfoes.Add(cell);
            }
        }
        else
        {
            // Any other shape is a list of offsets added to the target. No edge check happens
            // here, so callers filter the results; FlagAnimation does this with
            // BoardUtility.IsOnBoard.
            List<SkillShapeType.SkillElement> elements = SkillShapeType.SkillElements(shapeType);

            foreach (var element in elements)
            {
                CellInfo cell = BoardUtility.GetCell(target.x + element.x, target.y + element.y, cells);
                cellInfoes.Add(cell);
            }
        }

        return cellInfoes;
    }
}
