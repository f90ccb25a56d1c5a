using System.Collections.Generic;

/// <summary>
/// The area a skill covers around the cell it is dropped on.
/// </summary>
public class SkillShapeType
{
    /// <summary>
    /// Cell and Pixel cover the target alone (Pixel also shows every cell it may be dropped on
    /// while dragging). The line types run across the whole board. The patterns are short lines of
    /// Go steps centred on the target, reaching 1 or 2 steps each way: Straight to the next cell,
    /// Kosumi diagonally, Keima a knight's move, Tobi over one cell.
    /// </summary>
    public enum Type
    {
        Cell,
        Pixel,
        Vertical,
        Horizontal,
        VerticalHorizontal,
        Diagonal1,
        Diagonal2,
        Diagonals,
        Straight1,
        Kosumi1,
        Keima1,
        Tobi1,
        Straight2,
        Kosumi2,
        Keima2,
        Tobi2
    }

    public class SkillElement
    {
        public int x;
        public int y;

        public SkillElement(int xPos, int yPos)
        {
            x = xPos;
            y = yPos;
        }
    }

    public static Type GetShapeType(SkillType.Type skillType)
    {
        switch (skillType)
        {
        case SkillType.Type.Fire1: return Type.Pixel;
        case SkillType.Type.FireStraight1: return Type.Straight1;
        case SkillType.Type.FireKosumi1: return Type.Kosumi1;
        case SkillType.Type.FireKeima1: return Type.Keima1;
        case SkillType.Type.FireTobi1: return Type.Tobi1;
        case SkillType.Type.FireVertical: return Type.Vertical;
        case SkillType.Type.FireVerticalHorizontal: return Type.VerticalHorizontal;
        case SkillType.Type.FireDiagonal1: return Type.Diagonal1;
        case SkillType.Type.FlagStraight2: return Type.Straight2;
        case SkillType.Type.FlagKosumi2: return Type.Kosumi2;
        case SkillType.Type.FlagKeima2: return Type.Keima2;
        case SkillType.Type.FlagTobi2: return Type.Tobi2;
        case SkillType.Type.PaintStraight1: return Type.Straight1;
        case SkillType.Type.PaintKosumi1: return Type.Kosumi1;
        case SkillType.Type.PaintKeima1: return Type.Keima1;
        case SkillType.Type.PaintTobi1: return Type.Tobi1;
        case SkillType.Type.CleanStraight2: return Type.Straight2;
        case SkillType.Type.CleanKosumi2: return Type.Kosumi2;
        case SkillType.Type.CleanKeima2: return Type.Keima2;
        case SkillType.Type.CleanTobi2: return Type.Tobi2;
        case SkillType.Type.CleanHorizontal: return Type.Horizontal;
        case SkillType.Type.CleanDiagonal2: return Type.Diagonal2;
        case SkillType.Type.CleanDiagonals: return Type.Diagonals;
        default: return Type.Cell;
        }
    }

    /// <summary>
    /// Offsets from the target, the target (0,0) first. A line type gives only the target; its
    /// cells depend on the board (DragDropSkillUtility).
    /// </summary>
    public static List<SkillElement> SkillElements(Type type)
    {
        int stepX;
        int stepY;
        int reach;
        switch (type)
        {
        case Type.Straight1: stepX = 1; stepY = 0; reach = 1; break;
        case Type.Kosumi1: stepX = 1; stepY = 1; reach = 1; break;
        case Type.Keima1: stepX = 2; stepY = 1; reach = 1; break;
        case Type.Tobi1: stepX = 2; stepY = 0; reach = 1; break;
        case Type.Straight2: stepX = 1; stepY = 0; reach = 2; break;
        case Type.Kosumi2: stepX = 1; stepY = 1; reach = 2; break;
        case Type.Keima2: stepX = 2; stepY = 1; reach = 2; break;
        case Type.Tobi2: stepX = 2; stepY = 0; reach = 2; break;
        default: stepX = 0; stepY = 0; reach = 0; break;
        }
        var elements = new List<SkillElement> { new SkillElement(0, 0) };
        for (int i = 1; i <= reach; i++)
        {
            elements.Add(new SkillElement(-stepX * i, -stepY * i));
            elements.Add(new SkillElement(stepX * i, stepY * i));
        }
        return elements;
    }

    /// <summary>
    /// Line skills reach across the board, so their icon flies to every cell they hit.
    /// </summary>
    public static bool IsExpandType(SkillType.Type skillType)
    {
        switch (GetShapeType(skillType))
        {
        case Type.Vertical:
        case Type.Horizontal:
        case Type.VerticalHorizontal:
        case Type.Diagonal1:
        case Type.Diagonal2:
        case Type.Diagonals:
            return true;
        default:
            return false;
        }
    }

    /// <summary>
    /// The icon's scale in its box: like blocks, up to 3 cells wide use 0.8 and wider patterns
    /// shrink in proportion (5 wide gives 3/5*0.9 = 0.54).
    /// </summary>
    public static float ScalingSize(SkillType.Type skillType)
    {
        if (IsExpandType(skillType))
        {
            return 0.8f;
        }
        int minX = 0, maxX = 0, minY = 0, maxY = 0;
        foreach (SkillElement element in SkillElements(GetShapeType(skillType)))
        {
            minX = System.Math.Min(minX, element.x);
            maxX = System.Math.Max(maxX, element.x);
            minY = System.Math.Min(minY, element.y);
            maxY = System.Math.Max(maxY, element.y);
        }
        int size = System.Math.Max(maxX - minX + 1, maxY - minY + 1);
        return size <= 3 ? 0.8f : 3f / size * 0.9f;
    }

    /// <summary>
    /// Scale of the flying copy against the box icon: a line skill sends one small copy to each
    /// cell, any other skill one copy the size of its area.
    /// </summary>
    public static float DragDropScaleCoef(SkillType.Type skillType)
    {
        return IsExpandType(skillType) ? 0.5f : 1f;
    }
}
