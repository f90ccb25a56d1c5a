/*
 * Lists the anchor cells where a skill could be used and, for each, an estimate of how both sides'
 * flag and cell counts would change. TargetCells dispatches by skill group, like
 * SkillPlacableUtility.PlacableCells. Each scan repeats that class's shape, bounds, ban and
 * surround checks while accumulating signed deltas into a TargetInfo. The acceptance rules differ
 * in places: Fire and Clean here require a positive net gain, and Paint requires at least one
 * empty or enemy target. Groups other than the four handled yield an empty list.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillUtility
{
	/// <summary>
	/// Per-anchor estimate: target is the anchor cell and the four ints are signed deltas. A scan
	/// leaves any delta it does not compute at 0; Fire and Flag never set the two cell deltas.
	/// </summary>
	public class TargetInfo{
		public CellInfo target;
		public int enemyFlagDecreaseNum;
		public int selfFlagIncreaseNum;
		public int enemyCellDecreaseNum;
		public int selfCellIncreaseNum;
	}
	public static List<TargetInfo> TargetCells(bool isBlack,SkillType.Type skillType,List<CellInfo> cells)
	{
		List<TargetInfo> result = new List<TargetInfo>();
		Cell.State ownState = isBlack ? Cell.State.Black : Cell.State.White;
		Cell.State enemyState = isBlack ? Cell.State.White : Cell.State.Black;
		
		
		
		SkillType.Group skillGroup = SkillType.SkillGroup(skillType);
		
		if(skillGroup == SkillType.Group.Fire){
			result = TargetCellsOnFireSkill(isBlack,skillType,cells);
		}else if(skillGroup == SkillType.Group.Flag){
			result = TargetCellsOnFlagSkill(isBlack,skillType,cells);
		}else if(skillGroup == SkillType.Group.Paint){
			result = TargetCellsOnPaintSkill(isBlack,skillType,cells);
			
		}else if(skillGroup == SkillType.Group.Clean){
			result = TargetCellsOnCleanSkill(isBlack,skillType,cells);
		}
		return result;
	}
	
	/// <summary>
	/// Only ban targets count. Each enemy one adds 1 to enemyFlagDecreaseNum and each own one
	/// subtracts 1 from selfFlagIncreaseNum. The anchor is kept when the sum is positive and the
	/// threshold-1 surround test passes. For example, 2 enemy and 1 own ban target give 2 + (-1) =
	/// 1, so the anchor is kept with 2 and -1.
	/// </summary>
	private static List<TargetInfo> TargetCellsOnFireSkill(bool isBlack,SkillType.Type skillType,List<CellInfo> cells)
	{
		List<TargetInfo> result = new List<TargetInfo>();
		Cell.State ownState = isBlack ? Cell.State.Black : Cell.State.White;
		Cell.State enemyState = isBlack ? Cell.State.White : Cell.State.Black;
		
		
		foreach(CellInfo cell in cells)
		{
			//範囲外チェック
			if(SkillPlacableUtility.IsOutOfBoardSkill(cell,skillType))
			{
				continue;
			}
			List<CellInfo> targets = DragDropSkillUtility.GetCellInfoes(skillType,cell,cells);
			
			bool isOutOfBoard = false;
			int enemyFlagDecreaseNum = 0;
			int selfFlagIncreaseNum = 0;
			
			foreach(CellInfo target in targets)
			{
				if(!BoardUtility.IsOnBoard(target.x,target.y))
				{
					isOutOfBoard = true;
					break;
				}
				// Non-ban targets, and ban targets in the Empty state, contribute nothing.
				if(target.isBan && target.state == enemyState)
				{
					enemyFlagDecreaseNum++;
				}else if(target.isBan && target.state == ownState){
					selfFlagIncreaseNum--;
				}
			}
			
			//範囲外を含む場合 → 無視
			if(isOutOfBoard)
			{
				continue;
			}
			if(enemyFlagDecreaseNum + selfFlagIncreaseNum > 0)
			{
				if(!SkillPlacableUtility.IsPlaceWhereYouCannotPlay(isBlack,skillType,cell,cells,1))
				{
					TargetInfo targetInfo = new TargetInfo();
					targetInfo.target = cell;
					targetInfo.enemyFlagDecreaseNum = enemyFlagDecreaseNum;
					targetInfo.selfFlagIncreaseNum = selfFlagIncreaseNum;
					result.Add(targetInfo);
				}
			}
		}
		
		return result;
	}
	
	
	/// <summary>
	/// Applies the same skip rules as the Flag placement scan. Each non-ban target that is not own,
	/// Empty included, lowers enemyFlagDecreaseNum by 1, and each own one raises
	/// selfFlagIncreaseNum by 1. Three non-ban targets with one own therefore give -2 and 1. No
	/// minimum gain is required.
	/// </summary>
	private static List<TargetInfo> TargetCellsOnFlagSkill(bool isBlack,SkillType.Type skillType,List<CellInfo> cells)
	{
		List<TargetInfo> result = new List<TargetInfo>();
		Cell.State ownState = isBlack ? Cell.State.Black : Cell.State.White;
		Cell.State enemyState = isBlack ? Cell.State.White : Cell.State.Black;
		
		foreach(CellInfo cell in cells)
		{
			//範囲外チェック
			if(SkillPlacableUtility.IsOutOfBoardSkill(cell,skillType))
			{
				continue;
			}
			List<CellInfo> targets = DragDropSkillUtility.GetCellInfoes(skillType,cell,cells);
			
			bool isAllAroundEmpty = SkillPlacableUtility.IsAllAroundEmpty(targets,cells);
			
			
			if(isAllAroundEmpty)
			{
				continue;
			}
			
			bool isOutOfBoard = false;
			int enemyFlagDecreaseNum = 0;
			int selfFlagIncreaseNum = 0;
			bool containsBanCell = false;
			
			foreach(CellInfo target in targets)
			{
				if(!BoardUtility.IsOnBoard(target.x,target.y))
				{
					isOutOfBoard = true;
					break;
				}
				if(target.isBan)
				{
					containsBanCell =true;
				}
				if(!target.isBan && target.state != ownState)
				{
					//禁断ではない && 自分のセルではない　→　相手のセル
					enemyFlagDecreaseNum--;
				}else if(!target.isBan && target.state == ownState)
				{
					//禁断ではない && 自分のセル
					selfFlagIncreaseNum++;
				}
			}
			
			//範囲外を含む場合 → 無視
			if(isOutOfBoard)
			{
				continue;
			}

			// Any ban target drops the anchor, even though the counts were already gathered.
			if(!containsBanCell)
			{
				if(!SkillPlacableUtility.IsPlaceWhereYouCannotPlay(isBlack,skillType,cell,cells,1))
				{
					TargetInfo targetInfo = new TargetInfo();
					targetInfo.target = cell;
					targetInfo.enemyFlagDecreaseNum = enemyFlagDecreaseNum;
					targetInfo.selfFlagIncreaseNum = selfFlagIncreaseNum;
					result.Add(targetInfo);
				}
			}
		}
		return result;
	}
	
	
	/// <summary>
	/// Sorts targets like the Paint placement scan and also sums cellSum, the number of empty and
	/// enemy targets, which is reported as selfCellIncreaseNum. enemyCellDecreaseNum counts the
	/// enemy targets alone.
	/// </summary>
	private static List<TargetInfo> TargetCellsOnPaintSkill(bool isBlack,SkillType.Type skillType,List<CellInfo> cells)
	{
		List<TargetInfo> result = new List<TargetInfo>();
		Cell.State ownState = isBlack ? Cell.State.Black : Cell.State.White;
		Cell.State enemyState = isBlack ? Cell.State.White : Cell.State.Black;
		
		

		foreach(CellInfo cell in cells)
		{
			//範囲外チェック
			if(SkillPlacableUtility.IsOutOfBoardSkill(cell,skillType))
			{
				continue;
			}
			List<CellInfo> targets = DragDropSkillUtility.GetCellInfoes(skillType,cell,cells);
			
			bool isOutOfBoard = false;
			bool containsBanCell = false;
			int enemyCellCount = 0;
			int mutableFlagCount = 0;
			int immutableFlagCount = 0;
			int enemyFlagDecreaseNum = 0;
			int selfFlagIncreaseNum = 0;
			int enemyCellDecreaseNum = 0;
			int cellSum = 0;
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
					break;
				}
				if(target.state == ownState)
				{
				}else if(target.state == Cell.State.Empty)
				{
					bool isExistOtherWhiteOrBlackOrEmptyFlag = BoardUtility.ExistAroundWhiteOrBlackOrEmptyFlag(target.x,target.y,cells);
					if(isExistOtherWhiteOrBlackOrEmptyFlag)
					{
						mutableFlagCount++;
					}else if(BoardUtility.Exist4CornerWhiteOrBlack(target.x,target.y,cells))
					{
						immutableFlagCount++;
					}
					cellSum++;
					if(target.isBan)
					{
						selfFlagIncreaseNum++;
					}
				}else if(target.state == enemyState)
				{
					enemyCellCount++;
					enemyCellDecreaseNum++;
					cellSum++;
					if(target.isBan)
					{
						enemyFlagDecreaseNum++;
						selfFlagIncreaseNum++;
					}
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
			// An anchor whose targets are all own stones has cellSum 0 and is dropped here.
			if(cellSum > 0 )
			{
				if(enemyCellCount > 0 || mutableFlagCount > 0)
				{
					//敵のフラグあり or 失えるフラグあり
					if(!SkillPlacableUtility.IsPlaceWhereYouCannotPlay(isBlack,skillType,cell,cells,enemyCellCount + mutableFlagCount))
					{
						TargetInfo targetInfo = new TargetInfo();
						targetInfo.target = cell;
						targetInfo.enemyFlagDecreaseNum = enemyFlagDecreaseNum;
						targetInfo.selfFlagIncreaseNum = selfFlagIncreaseNum;
						targetInfo.selfCellIncreaseNum = cellSum;
						targetInfo.enemyCellDecreaseNum = enemyCellDecreaseNum;
						result.Add(targetInfo);
					}
				}else if(immutableFlagCount > 0)
				{
					//失えないフラグあり
					//味方の陣地に侵食できるか？
					
					BoardInfo boardInfo = BoardUtility.CreateBoardInfo (skillType, cell, isBlack, cells,false);
					// The surrounded amount is added to the painted cells. For example, one
					// unlosable empty target and a surround count of 4 report selfCellIncreaseNum
					// 5.
					int amount = SurroundLogic.SurroundCellNumber(boardInfo,isBlack);
					if(amount > 0)
					{
						TargetInfo targetInfo = new TargetInfo();
						targetInfo.target = cell;
						targetInfo.enemyFlagDecreaseNum = enemyFlagDecreaseNum;
						targetInfo.selfFlagIncreaseNum = selfFlagIncreaseNum;
						targetInfo.selfCellIncreaseNum = cellSum + amount;
						targetInfo.enemyCellDecreaseNum = enemyCellDecreaseNum;
						result.Add(targetInfo);
					}
				}
			}
		}
		return result;
	}
	
	
	/// <summary>
	/// Each own target subtracts 1 from selfCellIncreaseNum, and also from selfFlagIncreaseNum when
	/// banned. Each enemy target adds 1 to enemyCellDecreaseNum, and also to enemyFlagDecreaseNum
	/// when banned. Ban targets never reject the anchor here.
	/// </summary>
	private static List<TargetInfo> TargetCellsOnCleanSkill(bool isBlack,SkillType.Type skillType,List<CellInfo> cells)
	{
		List<TargetInfo> result = new List<TargetInfo>();
		Cell.State ownState = isBlack ? Cell.State.Black : Cell.State.White;
		Cell.State enemyState = isBlack ? Cell.State.White : Cell.State.Black;
		
		foreach(CellInfo cell in cells)
		{
			//範囲外チェック
			if(SkillPlacableUtility.IsOutOfBoardSkill(cell,skillType))
			{
				continue;
			}
			List<CellInfo> targets = DragDropSkillUtility.GetCellInfoes(skillType,cell,cells);
			
			if(SkillPlacableUtility.IsAllCleanSkill(isBlack,targets,cells))
			{
				continue;
			}
			bool isOutOfBoard = false;
			bool containsOwnFlag = false;
			int enemyCellCount = 0;
			bool isMutableFlag = false;
			int enemyFlagDecreaseNum = 0;
			int selfFlagIncreaseNum = 0;
			int selfCellIncreaseNum = 0;
			int enemyCellDecreaseNum = 0;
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
					selfCellIncreaseNum--;
					if(target.isBan)
					{
						selfFlagIncreaseNum--;
					}
				}else if(target.state == Cell.State.Empty)
				{
					bool isExistOtherWhiteOrBlackOrEmptyFlag = BoardUtility.ExistAroundWhiteOrBlackOrEmptyFlag(target.x,target.y,cells);
					if(isExistOtherWhiteOrBlackOrEmptyFlag)
					{
						isMutableFlag = true;
					}
				}else
				{
					// Any state other than own and Empty is treated as enemy, as in the Clean
					// placement scan.
					enemyCellCount++;
					enemyCellDecreaseNum++;
					if(target.isBan)
					{
						enemyFlagDecreaseNum++;
					}
				}
			}
			if(isOutOfBoard)
			{
				continue;
			}
			
			// The anchor is kept only when enemy targets outnumber own ones. For example, 3 enemy
			// and 1 own target give 3 + (-1) = 2, kept if the opponent's surround count after the
			// skill is below 3.
			if(enemyCellDecreaseNum + selfCellIncreaseNum > 0)
			{
				if(!SkillPlacableUtility.IsPlaceWhereYouCannotPlay(isBlack,skillType,cell,cells,enemyCellCount))
				{
					TargetInfo targetInfo = new TargetInfo();
					targetInfo.target = cell;
					targetInfo.enemyFlagDecreaseNum = enemyFlagDecreaseNum;
					targetInfo.selfFlagIncreaseNum = selfFlagIncreaseNum;
					targetInfo.selfCellIncreaseNum = selfCellIncreaseNum;
					targetInfo.enemyCellDecreaseNum = enemyCellDecreaseNum;
					result.Add(targetInfo);
				}
			}
		}
		return result;
	}
}
