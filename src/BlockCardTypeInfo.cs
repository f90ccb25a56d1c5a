/// <summary>
/// Holds a card's family and total experience. From the experience it derives the card's level, the
/// experience earned within that level, and the amount the level table asks for next, which
/// GetLevelUpInfo bundles together. BlockCardToShape.Get reads the level to choose the card's
/// shape.
/// </summary>
public class BlockCardTypeInfo
{
	public BlockType.CardType cardType;
	public int cardExp;

	public BlockCardTypeInfo()
	{
	}

	public BlockCardTypeInfo(BlockType.CardType _cardType, int _cardExp)
	{
		cardType = _cardType;
		cardExp = _cardExp;
	}

	public BlockCardTypeInfo Clone()
	{
		return new BlockCardTypeInfo(cardType, cardExp);
	}

	public BlockShapeTypeInfo ShapeType()
	{
		return	BlockCardToShape.Get(this);
	}

	public int Level()
	{
		if (cardExp == 0)
		{
			// init
			return 0;
		}
		else
		{
			int exp = cardExp;
			int max = BlockType.MaxLevel(cardType);
			// For example, cardExp 7 gives 7−2=5, then 5−4=1, then 1−10<0, so the level is 3.
			for (int i = 1; i < max; i++)
			{
				int requireExp = LevelUpExp(i);
				exp -= requireExp;

				if (exp < 0)
				{
					// find level
					return i;
				}
			}

			return max;
		}
	}

	public static int LevelUpExp(int level)
	{
		switch (level)
		{
		case 0: return 1;
		case 1: return 2;
		case 2: return 4;
		case 3: return 10;
		case 4: return 25;
		case 5: return 50;
		case 6: return 100;
		default: return 0;
		}
	}

	public static int LevelExp(int level)
	{
		switch (level)
		{
		case 1: return 1;
		case 2: return 5;
		case 3: return 15;
		case 4: return 40;
		case 5: return 90;
		case 6: return 190;
		case 7: return 290;
		default:
			if (7 <= level)
			{
				return 300;
			}
			break;
		}
		return 0;
	}

	// 今のカードレベルにおける次のレベルまで一致する経験値
	public int CurrentLevelUpExp()
	{
		if (cardExp == 0)
		{
			return 0;
		}
		int returnExp = cardExp;

		int currentLevel = Level();
		// Removes the same amounts Level() subtracted before it stopped, so cardExp 7 at level 3
		// leaves 7−2−4=1.
		for (int i = 1; i < currentLevel; i++)
		{
			int requireExp = LevelUpExp(i);
			returnExp -= requireExp;
		}

		return returnExp;
	}

	public LevelUpInfo GetLevelUpInfo()
	{
		int currentLevel = Level();
		LevelUpInfo returnInfo = new LevelUpInfo();
		returnInfo.currentExp = CurrentLevelUpExp();
		returnInfo.levelupExp = LevelUpExp(currentLevel);

		if (BlockType.MaxLevel(cardType) <= currentLevel)
		{
			returnInfo.isMax = true;
		}
		else
		{
			returnInfo.isMax = false;
		}

		return returnInfo;
	}

	public class LevelUpInfo
	{
		public bool isMax;
		public int currentExp;
		public int levelupExp;
	}
}
