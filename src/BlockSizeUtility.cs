using System.Collections.Generic;
using UnityEngine;

public class BlockSizeUtility : MonoBehaviour
{
	private const float coef = 0.8f;

	private const float coef2 = 0.9f;

	public static float ScalingSize(BlockType.ShapeType _type, int _banType)
	{
		BlockShapeTypeInfo info = new BlockShapeTypeInfo(_type, _banType);
		return ScalingSize(info);
	}

	public static float ScalingSize(BlockCardTypeInfo info)
	{
		return ScalingSize(info.ShapeType());
	}

	/// <summary>
	/// Pieces up to 3 cells wide use 0.8; larger ones shrink in proportion, e.g. a 5-wide piece
	/// gives 3/5*0.9 = 0.54.
	/// </summary>
	public static float ScalingSize(BlockShapeTypeInfo info)
	{
		int num = 3;
		int num2 = MaxBlockSize(info);
		if (num2 <= num)
		{
			return coef;
		}
		return (float)num / (float)num2 * coef2;
	}

	/// <summary>
	/// Returns the longer side of the unrotated bounding box; the ±100 seeds assume element offsets
	/// stay inside that range.
	/// </summary>
	public static int MaxBlockSize(BlockShapeTypeInfo info)
	{
		List<Block.BlockElement> list = BlockType.BlockElements(info.blockType, info.banType);
		int num = -100;
		int num2 = -100;
		int num3 = 100;
		int num4 = 100;
		foreach (Block.BlockElement item in list)
		{
			if (item.x < num3)
			{
				num3 = item.x;
			}
			if (item.x > num)
			{
				num = item.x;
			}
			if (item.y < num4)
			{
				num4 = item.y;
			}
			if (item.y > num2)
			{
				num2 = item.y;
			}
		}
		return Mathf.Max(num - num3 + 1, num2 - num4 + 1);
	}

	/// <summary>
	/// Same span as MaxBlockSize but after rotation about the origin, so width and height swap for
	/// 90 and 270.
	/// </summary>
	public static IntVector2 BlockSize(List<Block.BlockElement> elements, Block.Direction direction)
	{
		int num = -100;
		int num2 = -100;
		int num3 = 100;
		int num4 = 100;
		foreach (Block.BlockElement element in elements)
		{
			IntVector2 intVector = BoardUtility.CalcPosition(element, direction);
			if (intVector.x < num3)
			{
				num3 = intVector.x;
			}
			if (intVector.x > num)
			{
				num = intVector.x;
			}
			if (intVector.y < num4)
			{
				num4 = intVector.y;
			}
			if (intVector.y > num2)
			{
				num2 = intVector.y;
			}
		}
		int num5 = num - num3 + 1;
		int num6 = num2 - num4 + 1;
		return new IntVector2(num5, num6);
	}
}
