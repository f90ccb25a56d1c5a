/*
 * Decides, for one player colour and one skill, which board cells can serve as the skill's anchor.
 * PlacableCells picks a scan for the skill's group. Each scan walks every cell and drops anchors
 * whose shape leaves the board. It then gathers the affected cells through
 * DragDropSkillUtility.GetCellInfoes and applies that group's rules on ban cells, cell states and
 * neighbours. Several branches also call IsPlaceWhereYouCannotPlay, which simulates the board
 * after the skill and compares the opponent's surround count with a threshold. SkillUtility reuses
 * the public checks here.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillPlacableUtility
{
	/// <summary>
	/// Returns an empty list when the skill's group is none of Fire, Flag, Paint or Clean.
	/// Otherwise it returns the matching scan's result, in the order of cells.
	/// </summary>
	public static List<CellInfo> PlacableCells(bool isBlack,SkillType.Type skillType,List<CellInfo> cells)
	{
		List<CellInfo> result = new List<CellInfo>();
		Cell.State ownState = isBlack ? Cell.State.Black : Cell.State.White;
		Cell.State enemyState = isBlack ? Cell.State.White : Cell.State.Black;
		SkillType.Group skillGroup = SkillType.SkillGroup(skillType);
		
		if(skillGroup == SkillType.Group.Fire){
			result = PlacableCellsOnFireSkill(isBlack,skillType,cells);
		}else if(skillGroup == SkillType.Group.Flag){
			result = PlacableCellsOnFlagSkill(isBlack,skillType,cells);
		}else if(skillGroup == SkillType.Group.Paint){
			result = PlacableCellsOnPaintSkill(isBlack,skillType,cells);
			
		}else if(skillGroup == SkillType.Group.Clean){
			result = PlacableCellsOnCleanSkill(isBlack,skillType,cells);
		}
		return result;
	}
	
	/// <summary>
	/// True when, after the skill is applied at target, SurroundLogic.SurroundCellNumber reports at
	/// least thresholdCellNumber cells for the opposite colour. With threshold 1 any such cell
	/// rejects the anchor. Paint may pass 2 enemy targets + 1 losable flag = 3, so an opponent
	/// count of 2 still allows the placement while 3 rejects it.
	/// </summary>
	public static bool IsPlaceWhereYouCannotPlay(bool isBlack,SkillType.Type skillType, CellInfo target, List<CellInfo> cells,int thresholdCellNumber)
	{
		BoardInfo afterSkillBoardInfo = BoardUtility.CreateBoardInfo (skillType, target, isBlack, cells,true);
		int enemySurroundCellNumber = SurroundLogic.SurroundCellNumber(afterSkillBoardInfo,!isBlack);
		return enemySurroundCellNumber >= thresholdCellNumber;
	}
	/// <summary>
	/// The six shape types tested first return false without looking at the board. Any other shape
	/// is out of board as soon as one element offset from cell fails BoardUtility.IsOnBoard; for
	/// example, cell (0,0) with offset (-1,0) tests x = -1.
	/// </summary>
	public static bool IsOutOfBoardSkill(CellInfo cell,SkillType.Type skillType)
	{
		SkillShapeType.Type skillShapeType = SkillShapeType.GetShapeType(skillType);

		if(skillShapeType == SkillShapeType.Type.Diagonal1) {return false;} 
		else if(skillShapeType == SkillShapeType.Type.Diagonal2){return false;} 
		else if(skillShapeType == SkillShapeType.Type.Diagonals){return false;}
		else if(skillShapeType == SkillShapeType.Type.Horizontal){return false;}
		else if(skillShapeType == SkillShapeType.Type.Vertical) {return false;}
		else if(skillShapeType == SkillShapeType.Type.VerticalHorizontal) {return false;}
		
		List<SkillShapeType.SkillElement> dotEffectInfos = SkillShapeType.SkillElements(skillShapeType);
		foreach(SkillShapeType.SkillElement dotEffectInfo in dotEffectInfos)
		{
			if(!BoardUtility.IsOnBoard (cell.x + dotEffectInfo.x, cell.y + dotEffectInfo.y))
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// A Fire anchor is kept only when every target is on the board, at least one target is a ban
	/// cell, and the opponent would surround no cell afterwards (threshold 1).
	/// </summary>
	private static List<CellInfo> PlacableCellsOnFireSkill(bool isBlack,SkillType.Type skillType,List<CellInfo> cells)
	{
		List<CellInfo> result = new List<CellInfo>();
		Cell.State ownState = isBlack ? Cell.State.Black : Cell.State.White;
		Cell.State enemyState = isBlack ? Cell.State.White : Cell.State.Black;
		
		foreach(CellInfo cell in cells)
		{
			//範囲外チェック
			if(IsOutOfBoardSkill(cell,skillType))
			{
				continue;
			}
			List<CellInfo> targets = DragDropSkillUtility.GetCellInfoes(skillType,cell,cells);
			
			bool isOutOfBoard = false;
			bool containsBanCell = false;
			
			foreach(CellInfo target in targets)
			{
				// An off-board target ends the scan at once and drops the anchor.
				if(!BoardUtility.IsOnBoard(target.x,target.y))
				{
					isOutOfBoard = true;
					break;
				}
				// No break here, so a later off-board target can still reject the anchor.
				if(target.isBan)
				{
					containsBanCell = true;
				}
			}
			//範囲外を含む場合 → 無視
			if(isOutOfBoard)
			{
				continue;
			}
			if(containsBanCell)
			{
				
				
				if(!IsPlaceWhereYouCannotPlay(isBlack,skillType,cell,cells,1))
				{
					result.Add(cell);
				}
			}
		}
		return result;
	}
	/// <summary>
	/// True only when every element is Empty and BoardUtility.ExistAroundWhiteOrBlack finds no
	/// white or black stone next to it. An empty list gives true. The Flag scans treat true as an
	/// isolated placement and skip it.
	/// </summary>
	public static bool IsAllAroundEmpty(List<CellInfo> elements,List<CellInfo> cells)
	{
		foreach(CellInfo element in elements)
		{
			bool isExistAroundWhiteOrBlack = BoardUtility.ExistAroundWhiteOrBlack(element.x,element.y,cells);
			
			if(isExistAroundWhiteOrBlack)
			{
				return false;
			}

			if(element.state != Cell.State.Empty)
			{
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// A Flag anchor needs at least one target that is non-empty or next to a stone, every target
	/// on the board, no ban cell among the targets, and no opponent surround afterwards.
	/// </summary>
	private static List<CellInfo> PlacableCellsOnFlagSkill(bool isBlack,SkillType.Type skillType,List<CellInfo> cells)
	{
		List<CellInfo> result = new List<CellInfo>();
		Cell.State ownState = isBlack ? Cell.State.Black : Cell.State.White;
		Cell.State enemyState = isBlack ? Cell.State.White : Cell.State.Black;
		
		foreach(CellInfo cell in cells)
		{
			//範囲外チェック
			if(IsOutOfBoardSkill(cell,skillType))
			{
				continue;
			}
			List<CellInfo> targets = DragDropSkillUtility.GetCellInfoes(skillType,cell,cells);
			
			bool isAllAroundEmpty = IsAllAroundEmpty(targets,cells);
			
			// Isolated placements are skipped before the bounds scan.
			if(isAllAroundEmpty)
			{
				continue;
			}

			
			bool isOutOfBoard = false;
			bool containsEnemyState = false;
			bool containsOwnState = false;
			bool containsBanCell = false;
			
			foreach(CellInfo target in targets)
			{
				if(!BoardUtility.IsOnBoard(target.x,target.y))
				{
					//範囲外を含む場合 → 無視
					isOutOfBoard = true;
					break;
				}
				if(target.isBan)
				{
					containsBanCell = true;
				}
				
				// Empty targets also land in this branch, since only own state is excluded.
				if(!target.isBan && target.state != ownState)
				{
					//禁断ではない && 自分のフラッグではない　→　相手のフラッグ
					containsEnemyState = true;
				}else if(!target.isBan && target.state == ownState)
				{
					//禁断ではない && 自分のフラッグ
					containsOwnState = true;
				}
			}
			
			if(isOutOfBoard)
			{
				continue;
			}
			
			
			// A single ban target rejects the anchor whatever the other targets hold.
			if(!containsBanCell)
			{
				if(!IsPlaceWhereYouCannotPlay(isBlack,skillType,cell,cells,1))
				{
					

					result.Add(cell);
				}
			}
		}
		return result;
	}
	
	
	/// <summary>
	/// A Paint anchor needs every target on the board and none banned. Enemy targets are counted.
	/// An empty target is losable when ExistAroundWhiteOrBlackOrEmptyFlag holds, and otherwise
	/// unlosable when Exist4CornerWhiteOrBlack holds. Own targets and empty targets passing neither
	/// test add nothing.
	/// </summary>
	private static List<CellInfo> PlacableCellsOnPaintSkill(bool isBlack,SkillType.Type skillType,List<CellInfo> cells)
	{
		List<CellInfo> result = new List<CellInfo>();
		Cell.State ownState = isBlack ? Cell.State.Black : Cell.State.White;
		Cell.State enemyState = isBlack ? Cell.State.White : Cell.State.Black;
		
		//敵の石を1枚以上裏返す

		foreach(CellInfo cell in cells)
		{
			//範囲外チェック
			if(IsOutOfBoardSkill(cell,skillType))
			{
				continue;
			}
			List<CellInfo> targets = DragDropSkillUtility.GetCellInfoes(skillType,cell,cells);
			
			
			bool isOutOfBoard = false;
			bool containsBanCell = false;
			bool containsOwnFlag = false;
			int enemyCellCount = 0;
			int mutableFlagCount = 0;
			int immutableFlagCount = 0;
			foreach(CellInfo target in targets)
			{
				if(!BoardUtility.IsOnBoard(target.x,target.y))
				{
					//範囲外を含む場合 → 無視
					isOutOfBoard = true;
					break;
				}
				if(target.isBan)
				{
					//禁断を含む場合 → 無視
					containsBanCell = true;
					// Breaking leaves the counts partial, which does not matter because the anchor
					// is dropped below.
					break;
				}
				if(target.state == ownState)
				{
					containsOwnFlag =true;
				}else if(target.state == Cell.State.Empty)
				{
					// The losable test runs first, so an empty target meeting both tests counts
					// only as losable.
					bool isExistOtherWhiteOrBlackOrEmptyFlag = BoardUtility.ExistAroundWhiteOrBlackOrEmptyFlag(target.x,target.y,cells);
					if(isExistOtherWhiteOrBlackOrEmptyFlag)
					{
						//失えるフラグ
						mutableFlagCount++;
					}else if(BoardUtility.Exist4CornerWhiteOrBlack(target.x,target.y,cells))
					{
						//失えないフラグ
						immutableFlagCount++;
					}
				}else if(target.state == enemyState)
				{
					enemyCellCount++;
				}
			}
			if(isOutOfBoard)
			{
				continue;
			}
			if(containsBanCell)
			{
				continue;
			}
						
			// The threshold equals the number of enemy and losable targets, so the opponent must
			// surround fewer cells than that after the skill. Anchors with only own targets or
			// unclassified empty ones fall through both branches and are never added.
			if(enemyCellCount > 0 || mutableFlagCount > 0)
			{
				//敵のフラグあり or 失えるフラグあり
				if(!IsPlaceWhereYouCannotPlay(isBlack,skillType,cell,cells,enemyCellCount + mutableFlagCount))
				{
					result.Add(cell);
				}
			}else if(immutableFlagCount > 0)
			{
				//失えないフラグあり
				//味方の陣地に侵食できるか？
				
				BoardInfo boardInfo = BoardUtility.CreateBoardInfo (skillType, cell, isBlack, cells,false);
				// With only unlosable flags, the board is rebuilt with false as the last
				// CreateBoardInfo argument. The anchor is kept when the player's own surround
				// count is above zero.
				int amount = SurroundLogic.SurroundCellNumber(boardInfo,isBlack);
				if(amount > 0)
				{
					result.Add(cell);
				}
			}
		}
		return result;
	}
	
	
	/// <summary>
	/// True when every non-Empty cell of the board shares its coordinates with some target, that
	/// is, when the skill covers every stone. An all-empty board also gives true.
	/// </summary>
	public static bool IsAllCleanSkill(bool isBlack,List<CellInfo> targets,List<CellInfo> cells)
	{
		foreach(CellInfo cell in cells)
		{
			if(cell.state == Cell.State.Empty)
			{
				continue;
			}
			bool isContainsTarget = false;
			foreach(CellInfo target in targets)
			{
				if(cell.x == target.x && cell.y == target.y)
				{
					isContainsTarget = true;
				}
			}
			if(isContainsTarget)
			{
				continue;
			}
			if(cell.state != Cell.State.Empty)
			{
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// A Clean anchor is skipped when its targets cover every occupied cell or when any target is
	/// off the board; ban cells are not checked. With enemy targets it must pass the surround test
	/// at threshold enemyCellCount. With own targets but no enemy ones it is kept without that
	/// test. With only empty targets it is never kept.
	/// </summary>
	private static List<CellInfo> PlacableCellsOnCleanSkill(bool isBlack,SkillType.Type skillType,List<CellInfo> cells)
	{
		List<CellInfo> result = new List<CellInfo>();
		Cell.State ownState = isBlack ? Cell.State.Black : Cell.State.White;
		Cell.State enemyState = isBlack ? Cell.State.White : Cell.State.Black;
		
		
		//味方、または敵の石を1枚以上裏返す
		foreach(CellInfo cell in cells)
		{
			//範囲外チェック
			if(IsOutOfBoardSkill(cell,skillType))
			{
				continue;
			}
			List<CellInfo> targets = DragDropSkillUtility.GetCellInfoes(skillType,cell,cells);

			if(IsAllCleanSkill(isBlack,targets,cells))
			{
				continue;
			}
			bool isOutOfBoard = false;
			bool containsOwnFlag = false;
			int enemyCellCount = 0;
			bool isMutableFlag = false;
			foreach(CellInfo target in targets)
			{
				if(!BoardUtility.IsOnBoard(target.x,target.y))
				{
					//範囲外を含む場合 → 無視
					isOutOfBoard = true;
					break;
				}
				if(target.state == ownState)
				{
					containsOwnFlag = true;
				}else if(target.state == Cell.State.Empty)
				{
					bool isExistOtherWhiteOrBlackOrEmptyFlag = BoardUtility.ExistAroundWhiteOrBlackOrEmptyFlag(target.x,target.y,cells);
					if(isExistOtherWhiteOrBlackOrEmptyFlag)
					{
						isMutableFlag = true;
					}
				}else
				{
					// Any state other than own and Empty counts as enemy.
					enemyCellCount++;
				}
			}
			if(isOutOfBoard)
			{
				continue;
			}
			
			// For example, 2 enemy targets give threshold 2, so an opponent surround count of 1
			// still keeps the anchor.
			if(enemyCellCount > 0)
			{
				if(!IsPlaceWhereYouCannotPlay(isBlack,skillType,cell,cells,enemyCellCount))
				{
					result.Add(cell);
				}
			}else if(containsOwnFlag)
			{
				//味方のフラグあり
				result.Add(cell);
			}
		}
		return result;
	}
}
