/*
 * Describes the block card families: each family's rarity, maximum level, localised title, and the
 * cells of the piece shapes it grows through. Shapes are stored as small text drawings.
 * BlockElements parses a drawing into cell offsets around its centre, reading the original's
 * drawing and flipping it for mirrored shapes. It then flags the cells chosen by a ban bit set.
 * BanIndexes and CellCount read the same drawings, so bit i of a ban value always refers to
 * element i of the returned list. The rarity table drives MaxLevel and GetBlocks.
 */
using System;
using System.Collections.Generic;
using I2.Loc;

/// <summary>
/// The block card families, the piece shapes they grow through and the cells of each shape.
/// </summary>
public class BlockType
{
    /// <summary>
    /// Saved as ints, so new families go at the end.
    /// </summary>
    public enum CardType
    {
        Straight,
        Kosumi,
        Keima,
        Tobi,
        Akisankaku,
        Takefu,
        Mountain,
        ReverseZ,
        Z,
        L,
        ReverseL,
        Rect,
        T,
        W,
        Hole,
        Snake,
        ReverseSnake,
        J,
        ReverseJ,
        H,
        Plus,
        LargeL,
        ReverseLargeL
    }

    /// <summary>
    /// Decides a family's MaxLevel and which list GetBlocks puts it in; BlockRarity assigns it.
    /// </summary>
    public enum RarityType
    {
        Normal,
        Rare,
        SuperRare
    }

    /// <summary>
    /// The first 23 values are the level 1 shapes of the card families in CardType order, so a
    /// CardType cast to a ShapeType gives the family's first shape. Block indexes its group
    /// prefabs by this order.
    /// </summary>
    public enum ShapeType
    {
        Straight3,
        Kosumi2,
        Keima2,
        Tobi2,
        Deko3,
        Takefu3,
        Mountain4,
        Z4,
        RZ4,
        L4,
        RL4,
        O4,
        T5,
        W5,
        Boko5,
        Snake6,
        ReverseSnake6,
        J7,
        ReverseJ7,
        H7,
        Plus7,
        L7,
        RL7,
        Straight4,
        Straight5,
        Kosumi3,
        Kosumi4,
        Kosumi5,
        Triangle3,
        Keima4,
        Keima5,
        Keima6,
        Keima7,
        Tobi4,
        Tobix3,
        Tobix4,
        Tobix5,
        Tobix6,
        Deko4,
        Deko5,
        Takefu4,
        Takefu5,
        Takefu6,
        Takefux6,
        Hasami4,
        Ku3,
        Mountain5,
        Z5,
        Z6,
        Z7,
        Z8,
        Z9,
        RZ5,
        RZ6,
        RZ7,
        RZ8,
        RZ9,
        L5,
        L6,
        L8,
        LargeL9,
        L10,
        L11,
        RL5,
        RL6,
        RL8,
        LargeRL9,
        RL10,
        RL11,
        Rect6,
        Rect8,
        Rect10,
        Rect12,
        Rect14,
        T6,
        T7,
        T8,
        T9,
        W6,
        W7,
        U6,
        Hole7,
        Hole8,
        Hole9,
        Hole10,
        Snake7,
        Snake8,
        Snake9,
        Snake10,
        ReverseSnake7,
        ReverseSnake8,
        ReverseSnake9,
        ReverseSnake10,
        J8,
        J9,
        J10,
        J11,
        ReverseJ8,
        ReverseJ9,
        ReverseJ10,
        ReverseJ11,
        H8,
        H9,
        H10,
        H11,
        H12,
        Plus8,
        Plus9,
        Plus10,
        Plus11,
        Plus12
    }

    // Each shape drawn row by row ('/' between rows, y grows downward). 'X' cells are numbered in
    // reading order; where a shape's cells are split into groups (BlockElementGroup) the digits
    // and letters give each cell's index instead. The drop point is the centre of the drawing.
    private static readonly Dictionary<ShapeType, string> shapes = new Dictionary<ShapeType, string>
    {
        { ShapeType.Straight3, "XXX" },
        { ShapeType.Straight4, "XXXX" },
        { ShapeType.Straight5, "XXXXX" },
        { ShapeType.Kosumi2, "0./.1" },
        { ShapeType.Kosumi3, "0../.1./..2" },
        { ShapeType.Kosumi4, "0.../.1../..2./...3" },
        { ShapeType.Kosumi5, "0..../.1.../..2../...3./....4" },
        { ShapeType.Keima2, "0./../.1" },
        { ShapeType.Triangle3, "0.1/.../.2." },
        { ShapeType.Keima4, ".0../...1/2.../..3." },
        { ShapeType.Keima5, ".0.../...1./2..../..3../....4" },
        { ShapeType.Keima6, ".0..../...1../2....5/..3.../....4." },
        { ShapeType.Keima7, ".0...../...1.../2....5./..3..../....4.6" },
        { ShapeType.Tobi2, "0.1" },
        { ShapeType.Tobi4, "0.123" },
        { ShapeType.Tobix3, "0.1/.../2.." },
        { ShapeType.Tobix4, "0.1/.../2.3" },
        { ShapeType.Tobix5, "0.1.2/...../3.4.." },
        { ShapeType.Tobix6, "0.1.2/...../3.4.5" },
        { ShapeType.Deko3, "XX/X." },
        { ShapeType.Deko4, ".X./XXX" },
        { ShapeType.Deko5, ".X./XXX/.X." },
        { ShapeType.Takefu3, "0./../12" },
        { ShapeType.Takefu4, "01/../23" },
        { ShapeType.Takefu5, "01./.../234" },
        { ShapeType.Takefu6, "012/.../345" },
        { ShapeType.Takefux6, "01/../23/../45" },
        { ShapeType.Hasami4, "0..2/1..3" },
        { ShapeType.Ku3, "0./.1/2." },
        { ShapeType.Mountain4, ".1.2./0...3" },
        { ShapeType.Mountain5, "..2../.1.3./0...4" },
        { ShapeType.Z4, "XX./.XX" },
        { ShapeType.Z5, "XX./.X./.XX" },
        { ShapeType.Z6, "XXX./..X./..XX" },
        { ShapeType.Z7, "XXX../..X../..XXX" },
        { ShapeType.Z8, "XXX../..X../..X../..XXX" },
        { ShapeType.Z9, "XXX../..X../..X../..X../..XXX" },
        { ShapeType.L4, "X./X./XX" },
        { ShapeType.L5, "X../X../XXX" },
        { ShapeType.L6, "X../X../X../XXX" },
        { ShapeType.L7, "X.../X.../X.../XXXX" },
        { ShapeType.L8, "X.../X.../X.../X.../XXXX" },
        { ShapeType.LargeL9, "X..../X..../X..../X..../XXXXX" },
        { ShapeType.L10, "X..../X..../X..../X..../X..../XXXXX" },
        { ShapeType.L11, "X..../X..../X..../X..../X..../X..../XXXXX" },
        { ShapeType.O4, "XX/XX" },
        { ShapeType.Rect6, "XXX/XXX" },
        { ShapeType.Rect8, "XXXX/XXXX" },
        { ShapeType.Rect10, "XXXXX/XXXXX" },
        { ShapeType.Rect12, "XXXXXX/XXXXXX" },
        { ShapeType.Rect14, "XXXXXXX/XXXXXXX" },
        { ShapeType.T5, "XXX/.X./.X." },
        { ShapeType.T6, "XXX/.X./.X./.X." },
        { ShapeType.T7, "XXXXX/..X../..X.." },
        { ShapeType.T8, "XXXXX/..X../..X../..X.." },
        { ShapeType.T9, "XXXXX/..X../..X../..X../..X.." },
        { ShapeType.W5, "X../XX./.XX" },
        { ShapeType.W6, "X.../XX../.XX./..X." },
        { ShapeType.W7, "X.../XX../.XX./..XX" },
        { ShapeType.Boko5, "X.X/XXX" },
        { ShapeType.U6, "X..X/XXXX" },
        { ShapeType.Hole7, "XXX/X.X/XX." },
        { ShapeType.Hole8, "XXX/X.X/XXX" },
        { ShapeType.Hole9, "XXXX/X..X/XXX." },
        { ShapeType.Hole10, "XXXX/X..X/XXXX" },
        { ShapeType.Snake6, "XXX/..X/.XX" },
        { ShapeType.Snake7, "XXX/..X/XXX" },
        { ShapeType.Snake8, "XXX/..X/XXX/X.." },
        { ShapeType.Snake9, "XXX/..X/XXX/X../X.." },
        { ShapeType.Snake10, "XXX/..X/XXX/X../XX." },
        { ShapeType.J7, "...2/...3/...5/0..6/.14." },
        { ShapeType.J8, "...2/...3/...5/...6/0..7/.14." },
        { ShapeType.J9, "...2/...3/...5/...6/...7/0..8/.14." },
        { ShapeType.J10, "...2/...3/...5/...6/...7/...8/0..9/.14." },
        { ShapeType.J11, "...2/...3/...5/...6/...7/...8/...9/0..a/.14." },
        { ShapeType.H7, "X.X/XXX/X.X" },
        { ShapeType.H8, "X..X/XXXX/X..X" },
        { ShapeType.H9, "X.X/XXX/X.X/X.X" },
        { ShapeType.H10, "X..X/XXXX/X..X/X..X" },
        { ShapeType.H11, "X.X/X.X/XXX/X.X/X.X" },
        { ShapeType.H12, "X..X/X..X/XXXX/X..X/X..X" },
        { ShapeType.Plus7, "..X../XXXXX/..X.." },
        { ShapeType.Plus8, "..X../XXXXX/..X../..X.." },
        { ShapeType.Plus9, "..X../..X../XXXXX/..X../..X.." },
        { ShapeType.Plus10, "..X.../..X.../XXXXXX/..X.../..X..." },
        { ShapeType.Plus11, "..X.../..X.../XXXXXX/..X.../..X.../..X..." },
        { ShapeType.Plus12, "...X.../...X.../XXXXXXX/...X.../...X.../...X..." },
    };

    // Mirror images (left and right swapped) keep the cell order of their originals.
    private static readonly Dictionary<ShapeType, ShapeType> mirrors = new Dictionary<ShapeType, ShapeType>
    {
        { ShapeType.RZ4, ShapeType.Z4 },
        { ShapeType.RZ5, ShapeType.Z5 },
        { ShapeType.RZ6, ShapeType.Z6 },
        { ShapeType.RZ7, ShapeType.Z7 },
        { ShapeType.RZ8, ShapeType.Z8 },
        { ShapeType.RZ9, ShapeType.Z9 },
        { ShapeType.RL4, ShapeType.L4 },
        { ShapeType.RL5, ShapeType.L5 },
        { ShapeType.RL6, ShapeType.L6 },
        { ShapeType.RL7, ShapeType.L7 },
        { ShapeType.RL8, ShapeType.L8 },
        { ShapeType.LargeRL9, ShapeType.LargeL9 },
        { ShapeType.RL10, ShapeType.L10 },
        { ShapeType.RL11, ShapeType.L11 },
        { ShapeType.ReverseSnake6, ShapeType.Snake6 },
        { ShapeType.ReverseSnake7, ShapeType.Snake7 },
        { ShapeType.ReverseSnake8, ShapeType.Snake8 },
        { ShapeType.ReverseSnake9, ShapeType.Snake9 },
        { ShapeType.ReverseSnake10, ShapeType.Snake10 },
        { ShapeType.ReverseJ7, ShapeType.J7 },
        { ShapeType.ReverseJ8, ShapeType.J8 },
        { ShapeType.ReverseJ9, ShapeType.J9 },
        { ShapeType.ReverseJ10, ShapeType.J10 },
        { ShapeType.ReverseJ11, ShapeType.J11 },
    };

    /// <summary>
    /// The cells of a shape as offsets from the drop point, in the order the shape's groups and
    /// its cell images use. banType chooses which of them carry a flag (see BanIndexes). A new
    /// list is made on every call.
    /// </summary>
    public static List<Block.BlockElement> BlockElements(ShapeType shape, int banType)
    {
        // A mirrored shape has no drawing of its own: the original's drawing is read and each x
        // offset negated, keeping the cell numbering. Example: RZ4 reads Z4 "XX./.XX", whose
        // offsets (-1,0), (0,0), (0,1), (1,1) become (1,0), (0,0), (0,1), (-1,1).
        bool mirror = mirrors.ContainsKey(shape);
        // A shape with no drawing, either directly or through its mirror, makes this lookup throw.
        string[] rows = shapes[mirror ? mirrors[shape] : shape].Split('/');
        // Width comes from the first row, so every row must be as long as it, or the character
        // lookup below goes out of range.
        int width = rows[0].Length;
        // The centre rounds down on even sizes: a width of 4 gives centerX 1. Example: Kosumi2
        // "0./.1" has width 2 and two rows, so its centre is (0,0) and its cells lie at (0,0) and
        // (1,1).
        int centerX = (width - 1) / 2;
        int centerY = (rows.Length - 1) / 2;
        // The cells are keyed by index so the list comes out in group order, not reading order.
        // For example, Mountain4 ".1.2./0...3" lists its bottom-left cell first.
        var indexed = new SortedDictionary<int, Block.BlockElement>();
        int next = 0;
        // Rows are read top to bottom, so negative y offsets lie above the drop point.
        for (int y = 0; y < rows.Length; y++)
        {
            for (int x = 0; x < width; x++)
            {
                char c = rows[y][x];
                // A '.' is an empty square; it takes no index but still counts towards width and
                // centre.
                if (c == '.')
                {
                    continue;
                }
                // 'X' cells are numbered as they are met; any other character is read as one hex
                // digit, so J11's 'a' is cell 10. A drawing must use only X or only digits, since
                // both count from 0 and a repeated index makes Add throw. A character that is not
                // a hex digit makes Convert throw.
                int index = c == 'X' ? next++ : Convert.ToInt32(c.ToString(), 16);
                int offsetX = x - centerX;
                indexed.Add(index, new Block.BlockElement(mirror ? -offsetX : offsetX, y - centerY));
            }
        }
        // The values come out in key order, so element i is cell i only while the indexes run from
        // 0 without gaps; ban bits address list positions.
        var elements = new List<Block.BlockElement>(indexed.Values);
        // BanIndexes counts cells from the same drawing, so every index it yields is within this
        // list.
        foreach (int banIndex in BanIndexes(shape, banType))
        {
            elements[banIndex].isBan = true;
        }
        return elements;
    }

    /// <summary>
    /// banType is a bit set over the shape's cells: bit i puts a flag on cell i. Example: banType
    /// 5 flags cells 0 and 2. Bits past the last cell are ignored.
    /// </summary>
    public static List<int> BanIndexes(ShapeType shape, int banType)
    {
        // Only as many bits as the shape has cells are tested, so higher bits are ignored, and a
        // negative value such as -1 flags every cell. Example: banType 6 on Straight3 (3 cells)
        // flags cells 1 and 2.
        int count = CellCount(shape);
        var indexes = new List<int>();
        for (int i = 0; i < count; i++)
        {
            // No drawing has more than 14 cells (Rect14 is the largest), so 1 << i stays well
            // inside an int.
            if ((banType & (1 << i)) != 0)
            {
                indexes.Add(i);
            }
        }
        return indexes;
    }

    private static int CellCount(ShapeType shape)
    {
        // Counts every character that is not '.' or '/', matching the cells BlockElements makes; a
        // mirror shares its original's count.
        string art = shapes[mirrors.ContainsKey(shape) ? mirrors[shape] : shape];
        int count = 0;
        foreach (char c in art)
        {
            if (c != '.' && c != '/')
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// The number of distinct steps in the family's growth table (BlockCardToShape): Normal
    /// families reach level 7, Rare 6 and SuperRare 5.
    /// </summary>
    public static int MaxLevel(CardType type)
    {
        // Any rarity that is neither Normal nor Rare, which leaves SuperRare, falls to the default
        // of 5.
        switch (BlockRarity(type))
        {
        case RarityType.Normal: return 7;
        case RarityType.Rare: return 6;
        default: return 5;
        }
    }

    public static RarityType BlockRarity(CardType type)
    {
        switch (type)
        {
        // Ten families are Normal and four SuperRare. The other nine, Straight among them, are
        // Rare through the default, as is any CardType value without a case here.
        case CardType.Kosumi:
        case CardType.Keima:
        case CardType.Tobi:
        case CardType.Akisankaku:
        case CardType.Takefu:
        case CardType.ReverseZ:
        case CardType.Z:
        case CardType.L:
        case CardType.ReverseL:
        case CardType.Rect:
            return RarityType.Normal;
        case CardType.J:
        case CardType.ReverseJ:
        case CardType.LargeL:
        case CardType.ReverseLargeL:
            return RarityType.SuperRare;
        default:
            return RarityType.Rare;
        }
    }

    public static string BlockTitle(CardType type)
    {
        switch (type)
        {
        // Each family maps to its localised title. The default serves ReverseLargeL, so any value
        // without a case here also gets that title.
        case CardType.Straight: return ScriptLocalization.BLOCK_TYPE_STRAIGHT;
        case CardType.Kosumi: return ScriptLocalization.BLOCK_TYPE_KOSUMI;
        case CardType.Keima: return ScriptLocalization.BLOCK_TYPE_KEIMA;
        case CardType.Tobi: return ScriptLocalization.BLOCK_TYPE_TOBI;
        case CardType.Akisankaku: return ScriptLocalization.BLOCK_TYPE_AKISANKAKU;
        case CardType.Takefu: return ScriptLocalization.BLOCK_TYPE_TAKEFU;
        case CardType.Mountain: return ScriptLocalization.BLOCK_TYPE_MOUNTAIN;
        case CardType.ReverseZ: return ScriptLocalization.BLOCK_TYPE_REVERSEZ;
        case CardType.Z: return ScriptLocalization.BLOCK_TYPE_Z;
        case CardType.L: return ScriptLocalization.BLOCK_TYPE_L;
        case CardType.ReverseL: return ScriptLocalization.BLOCK_TYPE_REVERSE_L;
        case CardType.Rect: return ScriptLocalization.BLOCK_TYPE_RECT;
        case CardType.T: return ScriptLocalization.BLOCK_TYPE_T;
        case CardType.W: return ScriptLocalization.BLOCK_TYPE_W;
        case CardType.Hole: return ScriptLocalization.BLOCK_TYPE_HOLE;
        case CardType.Snake: return ScriptLocalization.BLOCK_TYPE_SNAKE;
        case CardType.ReverseSnake: return ScriptLocalization.BLOCK_TYPE_REVERSE_SNAKE;
        case CardType.J: return ScriptLocalization.BLOCK_TYPE_J;
        case CardType.ReverseJ: return ScriptLocalization.BLOCK_TYPE_REVERSE_J;
        case CardType.H: return ScriptLocalization.BLOCK_TYPE_H;
        case CardType.Plus: return ScriptLocalization.BLOCK_TYPE_PLUS;
        case CardType.LargeL: return ScriptLocalization.BLOCK_TYPE_LARGE_L;
        default: return ScriptLocalization.BLOCK_TYPE_REVERSE_LARGE_L;
        }
    }

    public static int CardTypeNumber()
    {
        // Counts the enum's values, 23 here; valid CardType ints run from 0 to one less than this.
        return Enum.GetValues(typeof(CardType)).Length;
    }

    public static List<CardType> GetBlocks(RarityType rarity)
    {
        var blocks = new List<CardType>();
        // Enum.GetValues yields values in ascending order, so the list follows CardType order; for
        // example, SuperRare gives J, ReverseJ, LargeL and ReverseLargeL.
        foreach (CardType type in Enum.GetValues(typeof(CardType)))
        {
            if (BlockRarity(type) == rarity)
            {
                blocks.Add(type);
            }
        }
        return blocks;
    }
}
