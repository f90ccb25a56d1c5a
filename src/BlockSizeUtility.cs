/*
 * Measures block shapes by the bounding box of their element offsets and turns the longest side
 * into a display scale. The ScalingSize overloads funnel card and shape/ban inputs into one
 * BlockShapeTypeInfo, whose unrotated elements MaxBlockSize measures. BlockSize measures a rotated
 * element list for PlacableCells' reach test.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlockSizeUtility : MonoBehaviour
{
	private const float smallBlockScale = 0.8f;

	private const float largeBlockScale = 0.9f;

	public static float ScalingSize(BlockType.ShapeType shapeType, int banType)
	{
		BlockShapeTypeInfo info = new BlockShapeTypeInfo(shapeType, banType);
		return ScalingSize(info);
	}

	public static float ScalingSize(BlockCardTypeInfo info)
	{
		return ScalingSize(info.ShapeType());
	}

	/// <summary>
	/// Shapes up to 3 cells across share scale 0.8. Larger ones shrink by 3 / size * 0.9, so size 4
	/// gives 0.675 and size 5 gives 0.54.
	/// </summary>
	public static float ScalingSize(BlockShapeTypeInfo info)
	{
		int maxUnscaledSize = 3;
		int maxSize = MaxBlockSize(info);
		if (maxSize <= maxUnscaledSize)
		{
			return smallBlockScale;
		}
		return (float)maxUnscaledSize / maxSize * largeBlockScale;
	}

	public static int MaxBlockSize(BlockShapeTypeInfo info)
	{
		List<Block.BlockElement> elements = BlockType.BlockElements(info.blockType, info.banType);
		// The ±100 start values assume offsets within that range. An empty element list leaves
		// them in place and yields -199, which ScalingSize treats as small.
		int maxX = -100;
		int maxY = -100;
		int minX = 100;
		int minY = 100;
		foreach (Block.BlockElement element in elements)
		{
			if (element.x < minX)
			{
				minX = element.x;
			}
			if (element.x > maxX)
			{
				maxX = element.x;
			}
			if (element.y < minY)
			{
				minY = element.y;
			}
			if (element.y > maxY)
			{
				maxY = element.y;
			}
		}
		return Mathf.Max(maxX - minX + 1, maxY - minY + 1);
	}

	/// <summary>
	/// Rotates each element about the origin with the placement math, so Agree90 and the default
	/// case swap width and height. Elements (0,0), (1,0), (2,0) measure 3x1 at Agree0 and 1x3 at
	/// Agree90.
	/// </summary>
	public static IntVector2 BlockSize(List<Block.BlockElement> elements, Block.Direction direction)
	{
		int maxX = -100;
		int maxY = -100;
		int minX = 100;
		int minY = 100;
		foreach (Block.BlockElement element in elements)
		{
			IntVector2 position = BoardUtility.CalcPosition(element, direction);
			if (position.x < minX)
			{
				minX = position.x;
			}
			if (position.x > maxX)
			{
				maxX = position.x;
			}
			if (position.y < minY)
			{
				minY = position.y;
			}
			if (position.y > maxY)
			{
				maxY = position.y;
			}
		}
		return new IntVector2(maxX - minX + 1, maxY - minY + 1);
	}
}
