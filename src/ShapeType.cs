/*
 * Plain data for placing and comparing block shapes. BlockSet bundles an element list with its
 * BlockElementGroup, a direction and a box index. BlockShapeTypeInfo pairs a shape type with a
 * banType and compares two instances by those two values.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlockSet
{
    /// <summary>
    /// Stores the given references as they are; the element list and the group are shared with the
    /// caller, not copied.
    /// </summary>
    public BlockSet(List<Block.BlockElement> elements, BlockElementGroup elementGroup, Block.Direction direction, int boxIndex)
    {
        this.element = elements;
        this.elementGroup = elementGroup;
        this.direction = direction;
        this.blockBoxIndex = boxIndex;
    }

    public List<Block.BlockElement> element;

    public BlockElementGroup elementGroup;

    public Block.Direction direction;

    /// <summary>
    /// The -1 default is always overwritten, since the only constructor assigns boxIndex.
    /// </summary>
    public int blockBoxIndex = -1;
}

public class BlockShapeTypeInfo
{
    public BlockShapeTypeInfo()
    {
    }

    public BlockShapeTypeInfo(BlockType.ShapeType _blockType, int _banType)
    {
        this.banType = _banType;
        this.blockType = _blockType;
    }

    /// <summary>
    /// Returns a new instance with the same two fields, so == is true between the copy and the
    /// original.
    /// </summary>
    public BlockShapeTypeInfo Clone()
    {
        return new BlockShapeTypeInfo(this.blockType, this.banType);
    }

    /// <summary>
    /// Value equality on blockType and banType. Two nulls are equal, and one null with one non-null
    /// is unequal. Two separate (Tobi2, 1) instances compare equal.
    /// </summary>
    public static bool operator ==(BlockShapeTypeInfo a, BlockShapeTypeInfo b)
    {
        if (object.ReferenceEquals(a, null) && object.ReferenceEquals(b, null))
        {
            return true;
        }
        if (!object.ReferenceEquals(a, null) && object.ReferenceEquals(b, null))
        {
            return false;
        }
        if (object.ReferenceEquals(a, null) && !object.ReferenceEquals(b, null))
        {
            return false;
        }
        return (a.blockType == b.blockType) && (a.banType == b.banType);
    }

    /// <summary>
    /// The exact negation of ==, with the same null cases reversed.
    /// </summary>
    public static bool operator !=(BlockShapeTypeInfo a, BlockShapeTypeInfo b)
    {
        if (object.ReferenceEquals(a, null) && object.ReferenceEquals(b, null))
        {
            return false;
        }
        if (!object.ReferenceEquals(a, null) && object.ReferenceEquals(b, null))
        {
            return true;
        }
        if (object.ReferenceEquals(a, null) && !object.ReferenceEquals(b, null))
        {
            return true;
        }
        return !(a.blockType == b.blockType) || !(a.banType == b.banType);
    }

    public BlockType.ShapeType blockType;

    public int banType;
}
