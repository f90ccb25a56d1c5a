/// <summary>
/// Maps a card's family and level to the shape the card places and its ban type, as one static
/// method with no state of its own. Get reads the level from BlockCardTypeInfo.Level() and compares
/// the card type against each family in turn, returning from the first branch that matches. Each
/// family's switch ends in a default. A family with no branch is converted straight to a shape type
/// by its enum value.
/// </summary>
public class BlockCardToShape
{
	/// <summary>
	/// Picks the piece shape and flag pattern for a card from its family and its current level. Levels
	/// 0 and 1 always share the same entry, because a card with any experience is already level 1.
	/// In most families, levels above the last listed case fall into the default, so the top entry
	/// covers every level from there up.
	/// </summary>
	public static BlockShapeTypeInfo Get(BlockCardTypeInfo cardInfo)
	{
		// Level() gives 0 only for zero experience. Otherwise it subtracts LevelUpExp(1),
		// LevelUpExp(2) and so on until the balance drops below zero. When the family's cap
		// allows, cardExp 1 gives level 1 and cardExp 2 gives level 2: 2−2=0 is not below zero,
		// but 0−4 is. The result never exceeds BlockType.MaxLevel for the card type, so the higher
		// case labels and the default are reached only as far as that cap goes.
		int level = cardInfo.Level();
		// The second constructor argument is the ban type: which of the shape's cells carry a flag
		// (BlockType.BanIndexes), so the same shape at a new level can come back flagged differently.
		if (cardInfo.cardType == BlockType.CardType.Straight)
		{
			// Straight holds each shape for more than one level. Straight3 covers levels 0–1 and
			// Straight4 covers 2–3. From level 4 the shape is Straight5 and only the ban type
			// moves 0, 1, 2, with the default holding 2 for level 6 and above.
			switch (level)
			{
				case 0:
				case 1:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Straight3, 3);
				case 2:
					// Level 2 and level 3 both give Straight4, with ban type 5 and then 4. Only
					// the flagged cells change between these two levels.
					return new BlockShapeTypeInfo(BlockType.ShapeType.Straight4, 5);
				case 3:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Straight4, 4);
				case 4:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Straight5, 0);
				case 5:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Straight5, 1);
				default:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Straight5, 2);
			}
		}
		// Kosumi has case labels through level 6, so its default starts at level 7. Kosumi4
		// appears only at level 4, and Kosumi5 then runs ban types 0, 1, 2.
		if (cardInfo.cardType == BlockType.CardType.Kosumi)
		{
			switch (level)
			{
				case 0:
				case 1:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Kosumi2, 1);
				case 2:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Kosumi3, 2);
				case 3:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Kosumi3, 4);
				case 4:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Kosumi4, 0);
				case 5:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Kosumi5, 0);
				case 6:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Kosumi5, 1);
				default:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Kosumi5, 2);
			}
		}
		// Levels 2 and 3 return Triangle3 rather than a Keima shape, with ban type 4 and then 6.
		// From level 4 the ban type stays 0 and each level returns a new shape, ending in Keima7
		// for level 7 and above.
		if (cardInfo.cardType == BlockType.CardType.Keima)
		{
			switch (level)
			{
				case 0:
				case 1:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Keima2, 1);
				case 2:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Triangle3, 4);
				case 3:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Triangle3, 6);
				case 4:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Keima4, 0);
				case 5:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Keima5, 0);
				case 6:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Keima6, 0);
				default:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Keima7, 0);
			}
		}
		// After Tobi2, shapes come in pairs of levels: Tobix3 at 2–3 and Tobix4 at 4–5, each with
		// ban type 0 and then 1. Tobix5 at level 6 and Tobix6 from level 7 both keep ban type 0.
		if (cardInfo.cardType == BlockType.CardType.Tobi)
		{
			switch (level)
			{
				case 0:
				case 1:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Tobi2, 1);
				case 2:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Tobix3, 0);
				case 3:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Tobix3, 1);
				case 4:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Tobix4, 0);
				case 5:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Tobix4, 1);
				case 6:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Tobix5, 0);
				default:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Tobix6, 0);
			}
		}
		// Only Deko shapes are returned here: Deko3 through level 2, Deko4 at levels 3–4, and
		// Deko5 from level 5. The ban types are 1, 3, then 4, 5, then 2, 3, 4, so they restart
		// with each shape rather than forming one running count.
		if (cardInfo.cardType == BlockType.CardType.Akisankaku)
		{
			switch (level)
			{
				case 0:
				case 1:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Deko3, 1);
				case 2:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Deko3, 3);
				case 3:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Deko4, 4);
				case 4:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Deko4, 5);
				case 5:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Deko5, 2);
				case 6:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Deko5, 3);
				default:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Deko5, 4);
			}
		}
		// Takefu3 covers levels 0–2 with ban type 0 and then 1, and Takefu4 covers levels 3–5 with
		// ban types 0, 1, 2. Level 6 switches to Takefux6, and the default gives Takefux6 with ban
		// type 1 for level 7 and above.
		if (cardInfo.cardType == BlockType.CardType.Takefu)
		{
			switch (level)
			{
				case 0:
				case 1:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Takefu3, 0);
				case 2:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Takefu3, 1);
				case 3:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Takefu4, 0);
				case 4:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Takefu4, 1);
				case 5:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Takefu4, 2);
				case 6:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Takefux6, 0);
				default:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Takefux6, 1);
			}
		}
		// Every earlier branch returns from its switch, so the else-if chain that starts after
		// this branch does not change which branch runs. Here the shape is Mountain5 from level 2
		// on, and only the ban type counts 0 to 4, with 4 held for level 6 and above.
		if (cardInfo.cardType == BlockType.CardType.Mountain)
		{
			switch (level)
			{
				case 0:
				case 1:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Mountain4, 0);
				case 2:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Mountain5, 0);
				case 3:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Mountain5, 1);
				case 4:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Mountain5, 2);
				case 5:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Mountain5, 3);
				default:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Mountain5, 4);
			}
		}
		else if (cardInfo.cardType == BlockType.CardType.ReverseZ)
		{
			// The ReverseZ card returns Z shapes, while the Z card below returns RZ shapes, so an
			// edit aimed at one set of shapes belongs in the other branch. Both start with ban
			// type 4 at levels 0–1. After that, ban type 1 appears only at level 4, as Z6's second
			// entry.
			switch (level)
			{
				case 0:
				case 1:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Z4, 4);
				case 2:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Z5, 0);
				case 3:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Z6, 0);
				case 4:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Z6, 1);
				case 5:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Z7, 0);
				case 6:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Z8, 0);
				default:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Z9, 0);
			}
		}
		else if (cardInfo.cardType == BlockType.CardType.Z)
		{
			// Matches the ReverseZ layout entry for entry but with RZ shapes; a change to either
			// branch leaves the other with its old values.
			switch (level)
			{
				case 0:
				case 1:
					return new BlockShapeTypeInfo(BlockType.ShapeType.RZ4, 4);
				case 2:
					return new BlockShapeTypeInfo(BlockType.ShapeType.RZ5, 0);
				case 3:
					return new BlockShapeTypeInfo(BlockType.ShapeType.RZ6, 0);
				case 4:
					return new BlockShapeTypeInfo(BlockType.ShapeType.RZ6, 1);
				case 5:
					return new BlockShapeTypeInfo(BlockType.ShapeType.RZ7, 0);
				case 6:
					return new BlockShapeTypeInfo(BlockType.ShapeType.RZ8, 0);
				default:
					return new BlockShapeTypeInfo(BlockType.ShapeType.RZ9, 0);
			}
		}
		else if (cardInfo.cardType == BlockType.CardType.L)
		{
			// Each new shape from level 2 starts at ban type 0, except L8, which starts at 1 at
			// level 6 and takes 2 in the default for level 7 and above.
			switch (level)
			{
				case 0:
				case 1:
					return new BlockShapeTypeInfo(BlockType.ShapeType.L4, 2);
				case 2:
					return new BlockShapeTypeInfo(BlockType.ShapeType.L5, 0);
				case 3:
					return new BlockShapeTypeInfo(BlockType.ShapeType.L6, 0);
				case 4:
					return new BlockShapeTypeInfo(BlockType.ShapeType.L6, 1);
				case 5:
					return new BlockShapeTypeInfo(BlockType.ShapeType.L7, 0);
				case 6:
					return new BlockShapeTypeInfo(BlockType.ShapeType.L8, 1);
				default:
					return new BlockShapeTypeInfo(BlockType.ShapeType.L8, 2);
			}
		}
		else if (cardInfo.cardType == BlockType.CardType.ReverseL)
		{
			// Matches the L branch case for case with RL shapes, including RL8 starting at ban
			// type 1.
			switch (level)
			{
				case 0:
				case 1:
					return new BlockShapeTypeInfo(BlockType.ShapeType.RL4, 2);
				case 2:
					return new BlockShapeTypeInfo(BlockType.ShapeType.RL5, 0);
				case 3:
					return new BlockShapeTypeInfo(BlockType.ShapeType.RL6, 0);
				case 4:
					return new BlockShapeTypeInfo(BlockType.ShapeType.RL6, 1);
				case 5:
					return new BlockShapeTypeInfo(BlockType.ShapeType.RL7, 0);
				case 6:
					return new BlockShapeTypeInfo(BlockType.ShapeType.RL8, 1);
				default:
					return new BlockShapeTypeInfo(BlockType.ShapeType.RL8, 2);
			}
		}
		else if (cardInfo.cardType == BlockType.CardType.Rect)
		{
			// Levels 0–1 return O4 with ban type 2. Only Rect6 has a second entry, with ban type 1
			// at level 3; each later level moves to the next Rect shape with ban type 0.
			switch (level)
			{
				case 0:
				case 1:
					return new BlockShapeTypeInfo(BlockType.ShapeType.O4, 2);
				case 2:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Rect6, 0);
				case 3:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Rect6, 1);
				case 4:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Rect8, 0);
				case 5:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Rect10, 0);
				case 6:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Rect12, 0);
				default:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Rect14, 0);
			}
		}
		else if (cardInfo.cardType == BlockType.CardType.T)
		{
			// Case labels stop at level 5, so level 6 and above reach the default and T9. T8 is
			// the one shape used twice, at levels 4 and 5.
			switch (level)
			{
				case 0:
				case 1:
					return new BlockShapeTypeInfo(BlockType.ShapeType.T5, 0);
				case 2:
					return new BlockShapeTypeInfo(BlockType.ShapeType.T6, 0);
				case 3:
					return new BlockShapeTypeInfo(BlockType.ShapeType.T7, 0);
				case 4:
					return new BlockShapeTypeInfo(BlockType.ShapeType.T8, 0);
				case 5:
					return new BlockShapeTypeInfo(BlockType.ShapeType.T8, 1);
				default:
					return new BlockShapeTypeInfo(BlockType.ShapeType.T9, 0);
			}
		}
		else if (cardInfo.cardType == BlockType.CardType.W)
		{
			// After W6 at level 2, W7 covers level 3 and up, with its ban type rising 0, 1, 2 and
			// then holding 3 from level 6.
			switch (level)
			{
				case 0:
				case 1:
					return new BlockShapeTypeInfo(BlockType.ShapeType.W5, 2);
				case 2:
					return new BlockShapeTypeInfo(BlockType.ShapeType.W6, 0);
				case 3:
					return new BlockShapeTypeInfo(BlockType.ShapeType.W7, 0);
				case 4:
					return new BlockShapeTypeInfo(BlockType.ShapeType.W7, 1);
				case 5:
					return new BlockShapeTypeInfo(BlockType.ShapeType.W7, 2);
				default:
					return new BlockShapeTypeInfo(BlockType.ShapeType.W7, 3);
			}
		}
		else if (cardInfo.cardType == BlockType.CardType.Hole)
		{
			// Ban type 1 appears only with Boko5 at levels 0–1. Each later level returns a
			// different shape with ban type 0, ending in Hole10 for level 6 and above.
			switch (level)
			{
				case 0:
				case 1:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Boko5, 1);
				case 2:
					return new BlockShapeTypeInfo(BlockType.ShapeType.U6, 0);
				case 3:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Hole7, 0);
				case 4:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Hole8, 0);
				case 5:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Hole9, 0);
				default:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Hole10, 0);
			}
		}
		else if (cardInfo.cardType == BlockType.CardType.Snake)
		{
			// Each level up to 5 moves to the next shape with ban type 0. Level 6 and above keep
			// Snake10 and change only the ban type, to 1.
			switch (level)
			{
				case 0:
				case 1:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Snake6, 0);
				case 2:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Snake7, 0);
				case 3:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Snake8, 0);
				case 4:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Snake9, 0);
				case 5:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Snake10, 0);
				default:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Snake10, 1);
			}
		}
		else if (cardInfo.cardType == BlockType.CardType.ReverseSnake)
		{
			// Same layout as Snake with ReverseSnake shapes; the two branches are separate, so a
			// change in one is not picked up by the other.
			switch (level)
			{
				case 0:
				case 1:
					return new BlockShapeTypeInfo(BlockType.ShapeType.ReverseSnake6, 0);
				case 2:
					return new BlockShapeTypeInfo(BlockType.ShapeType.ReverseSnake7, 0);
				case 3:
					return new BlockShapeTypeInfo(BlockType.ShapeType.ReverseSnake8, 0);
				case 4:
					return new BlockShapeTypeInfo(BlockType.ShapeType.ReverseSnake9, 0);
				case 5:
					return new BlockShapeTypeInfo(BlockType.ShapeType.ReverseSnake10, 0);
				default:
					return new BlockShapeTypeInfo(BlockType.ShapeType.ReverseSnake10, 1);
			}
		}
		else if (cardInfo.cardType == BlockType.CardType.J)
		{
			// Case labels stop at level 4, so every level of 5 or more returns J11. Only the
			// starting entry uses ban type 1.
			switch (level)
			{
				case 0:
				case 1:
					return new BlockShapeTypeInfo(BlockType.ShapeType.J7, 1);
				case 2:
					return new BlockShapeTypeInfo(BlockType.ShapeType.J8, 0);
				case 3:
					return new BlockShapeTypeInfo(BlockType.ShapeType.J9, 0);
				case 4:
					return new BlockShapeTypeInfo(BlockType.ShapeType.J10, 0);
				default:
					return new BlockShapeTypeInfo(BlockType.ShapeType.J11, 0);
			}
		}
		else if (cardInfo.cardType == BlockType.CardType.ReverseJ)
		{
			// Mirrors the J layout with ReverseJ shapes, including the default from level 5.
			switch (level)
			{
				case 0:
				case 1:
					return new BlockShapeTypeInfo(BlockType.ShapeType.ReverseJ7, 1);
				case 2:
					return new BlockShapeTypeInfo(BlockType.ShapeType.ReverseJ8, 0);
				case 3:
					return new BlockShapeTypeInfo(BlockType.ShapeType.ReverseJ9, 0);
				case 4:
					return new BlockShapeTypeInfo(BlockType.ShapeType.ReverseJ10, 0);
				default:
					return new BlockShapeTypeInfo(BlockType.ShapeType.ReverseJ11, 0);
			}
		}
		else if (cardInfo.cardType == BlockType.CardType.H)
		{
			// This branch and the Plus branch below keep ban type 0 at every level, so here a
			// level change always means a new shape, up to H12 from level 6.
			switch (level)
			{
				case 0:
				case 1:
					return new BlockShapeTypeInfo(BlockType.ShapeType.H7, 0);
				case 2:
					return new BlockShapeTypeInfo(BlockType.ShapeType.H8, 0);
				case 3:
					return new BlockShapeTypeInfo(BlockType.ShapeType.H9, 0);
				case 4:
					return new BlockShapeTypeInfo(BlockType.ShapeType.H10, 0);
				case 5:
					return new BlockShapeTypeInfo(BlockType.ShapeType.H11, 0);
				default:
					return new BlockShapeTypeInfo(BlockType.ShapeType.H12, 0);
			}
		}
		else if (cardInfo.cardType == BlockType.CardType.Plus)
		{
			// Same layout as H: one new Plus shape per level, with Plus12 from level 6 on.
			switch (level)
			{
				case 0:
				case 1:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Plus7, 0);
				case 2:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Plus8, 0);
				case 3:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Plus9, 0);
				case 4:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Plus10, 0);
				case 5:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Plus11, 0);
				default:
					return new BlockShapeTypeInfo(BlockType.ShapeType.Plus12, 0);
			}
		}
		else if (cardInfo.cardType == BlockType.CardType.LargeL)
		{
			// Case labels end at level 4, so level 5 and above return L11. Every entry after
			// levels 0–1 uses ban type 0.
			switch (level)
			{
				case 0:
				case 1:
					// LargeL shares L7 and L8 with the L family, but with different ban types and
					// levels. Changing an entry in one family does not change the other.
					return new BlockShapeTypeInfo(BlockType.ShapeType.L7, 1);
				case 2:
					return new BlockShapeTypeInfo(BlockType.ShapeType.L8, 0);
				case 3:
					return new BlockShapeTypeInfo(BlockType.ShapeType.LargeL9, 0);
				case 4:
					return new BlockShapeTypeInfo(BlockType.ShapeType.L10, 0);
				default:
					return new BlockShapeTypeInfo(BlockType.ShapeType.L11, 0);
			}
		}
		else if (cardInfo.cardType == BlockType.CardType.ReverseLargeL)
		{
			// Mirrors LargeL with RL shapes, reusing RL7 and RL8 from the ReverseL branch with its
			// own ban types, while LargeRL9 takes level 3.
			switch (level)
			{
				case 0:
				case 1:
					return new BlockShapeTypeInfo(BlockType.ShapeType.RL7, 1);
				case 2:
					return new BlockShapeTypeInfo(BlockType.ShapeType.RL8, 0);
				case 3:
					return new BlockShapeTypeInfo(BlockType.ShapeType.LargeRL9, 0);
				case 4:
					return new BlockShapeTypeInfo(BlockType.ShapeType.RL10, 0);
				default:
					return new BlockShapeTypeInfo(BlockType.ShapeType.RL11, 0);
			}
		}

		// Any card type not matched above is cast to a shape type by its numeric value, with
		// ban type 0 (no flags). This relies on the two enums lining up for those values.
		return new BlockShapeTypeInfo((BlockType.ShapeType) cardInfo.cardType, 0);
	}
}
