/*
 * Holds the skill and the remaining use count for each stone color during a match, and runs a
 * skill use from target selection to its board effect. Initialization fills both colors from
 * decks, with the count set to the skill's Level and one extra when the IncreaseSkillNumber item
 * is enabled. A use goes through UseSkill: the affected cells are worked out, the player's skill
 * box plays its animation, and the callback applies the effect, lowers the count, notifies the
 * replay or game manager and clears the in-use flag. isUsingSkill is set by StartSkill and cleared
 * only by EndSkill at the end of that callback.
 */
using System;
using SELibrary;
using UnityEngine;
using System.Collections.Generic;

public class SkillManager : MonoBehaviour
{
    #region static
    private static SkillManager manager;
	private bool isUsingSkill;
    #endregion

    [SerializeField]
    private SkillBox player1SkillBox;

    [SerializeField]
    private SkillBox player2SkillBox;

    #region members
    private Skill blackSkill = new Skill();
    private Skill whiteSkill = new Skill();

	private int blackSkillCount = 1;
	private int whiteSkillCount = 1;
    #endregion

    #region method
    public static SkillManager Instance()
    {
        if (manager == null)
        {
            manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<SkillManager>();
        }
        return manager;
    }

	/// <summary>
	/// Both branches assign the local deck's skill to both colors, each with its count from
	/// SetSkillOnlineSelfInitialize.
	/// </summary>
	public void OnlineInitialize()
    {
		Deck selfDeck = DeckManager.Instance().GetCurrentDeck();
		if (GameManager.Instance().playerSetting.Player1IsBlack())
		{
			SetSkillOnlineSelfInitialize (true, selfDeck.skill);
			SetSkillOnlineSelfInitialize (false, selfDeck.skill);

		}
		else
		{
			SetSkillOnlineSelfInitialize (true, selfDeck.skill);
			SetSkillOnlineSelfInitialize (false, selfDeck.skill);

		}
    }

	/// <summary>
	/// The local deck's skill goes to Player1's color and the CPU deck's skill to the other color.
	/// </summary>
	public void CPUInitialize()
	{
		Deck selfDeck = DeckManager.Instance().GetCurrentDeck();
		Deck cpuDeck = CPUDeckManager.Instance().GetCPUDeck ();
		if (GameManager.Instance().playerSetting.Player1IsBlack())
		{
			SetSkill (true, selfDeck.skill);
			SetSkill (false, cpuDeck.skill);
		}
		else
		{
			
			SetSkill (false, selfDeck.skill);
			SetSkill (true, cpuDeck.skill);
		}
	}

	public bool IsUsingSkill()
	{
		return isUsingSkill;
	}

	public void StartSkill()
	{
		isUsingSkill = true;
	}

	public void EndSkill()
	{
		isUsingSkill = false;
	}

	/// <summary>
	/// Sets the count directly, with no Level lookup and no item bonus.
	/// </summary>
	public void SetSkill(bool isBlack, Skill skill, int skillCount)
	{
		if (isBlack)
		{
			blackSkill = skill;
			blackSkillCount = skillCount;
		}
		else
		{
			whiteSkill = skill;
			whiteSkillCount = skillCount;
		}
	}

	private void SetSkillOnlineSelfInitialize(bool isBlack, Skill skill)
	{
		if (isBlack)
		{
			blackSkill = skill;
			blackSkillCount = skill.Level();
		}
		else
		{
			whiteSkill = skill;
			whiteSkillCount = skill.Level();
		}

		// Unlike SetSkill, the bonus applies to whichever color is being set.
		if(ItemManager.Instance().GetItemSet().IsItemEnable(ItemType.Type.IncreaseSkillNumber))
		{
			if (isBlack)
			{
				blackSkillCount = blackSkillCount + 1;
			}
			else
			{
				whiteSkillCount = whiteSkillCount + 1;
			}
		}
	}

    public void SetSkill(bool isBlack, Skill skill)
    {
        if (isBlack)
        {
            blackSkill = skill;
			blackSkillCount = skill.Level();
        }
        else
        {
            whiteSkill = skill;
			whiteSkillCount = skill.Level();
		}

		// The item's extra use goes only to Player1's color. For example, with a level 2 skill,
		// Player1 black and the item enabled, black gets 3 uses and white keeps its Level.
		if(ItemManager.Instance().GetItemSet().IsItemEnable(ItemType.Type.IncreaseSkillNumber))
		{
			if (GameManager.Instance().Player1.IsBlack && isBlack == true)
			{
				blackSkillCount = blackSkillCount + 1;
			}
			else if(!(GameManager.Instance().Player1.IsBlack) && isBlack == false)
			{
				whiteSkillCount = whiteSkillCount + 1;
			}
		}

		if(isBlack)
		{
			Debug.Log ("blackSkillCount : " + blackSkillCount);
		}
		else
		{
			Debug.Log ("whiteSkillCount : " + whiteSkillCount);
		}
    }

    /// <summary>
    /// 사용할 스킬을 가져옵니다.
    /// </summary>
    /// <param name="isBlack">블랙턴 인지 여부</param>
    /// <returns>Skill</returns>
    public Skill GetSkill(bool isBlack)
    {
        if (isBlack)
        {
            return blackSkill;
        }
        else
        {
            return whiteSkill;
        }
    }

	public SkillBattleInfo GetSkillBattleInfo(bool isBlack)
	{
		SkillBattleInfo skillBattleInfo = new SkillBattleInfo ();
		if (isBlack) {
			skillBattleInfo.skill = blackSkill;
			skillBattleInfo.skillCount = blackSkillCount;
		} else {
			skillBattleInfo.skill = whiteSkill;
			skillBattleInfo.skillCount = whiteSkillCount;
		}

		return skillBattleInfo;
	}

    /// <summary>
    /// Only the first point's cell is used. The cells actually affected are derived from it in the
    /// private overload, and an empty list throws on the index.
    /// </summary>
    public void UseSkill(List<IntVector2> userTargetPoints)
    {
        List<CellInfo> userTargetCellInfos = new List<CellInfo>();

        foreach (IntVector2 point in userTargetPoints)
        {
            userTargetCellInfos.Add(BoardManager.Instance().GetCellInfo(point.x, point.y));
        }
		UseSkill (userTargetCellInfos [0]);
    }

    // 스킬을 사용합니다.
    private void UseSkill(CellInfo userTargetCellInfo)
    {
		bool isBlack = GameManager.Instance().IsBlackTurn();
        // Reads the skill for the side whose turn it is now, so this must run before the turn
        // changes.
        Skill skill = Instance().GetSkill(isBlack);

		List<CellInfo> userTargetCellInfos = DragDropSkillUtility.GetCellInfoes(skill.type, userTargetCellInfo, BoardManager.Instance().GetCellInfoes());
		UseSkill (userTargetCellInfo, userTargetCellInfos);
    }

	public void UseSkill(CellInfo userTargetCellInfo, List<CellInfo> cellInfoes)
	{
		SkillBox skillbox;

		// The color is captured before the animation starts, so the callback applies to the side
		// that began the skill even if the turn changes during playback.
		bool isBlack = GameManager.Instance().IsBlackTurn();
		// The OnPlayer1 state picks Player1's skill box; every other state picks Player2's.
		if(GameManager.Instance().gameState == GameManager.GameState.OnPlayer1)
		{
			skillbox = player1SkillBox;
		}
		else
		{
			skillbox = player2SkillBox;
		}

		StartCoroutine(skillbox.PlaySkillAnimation(userTargetCellInfo, cellInfoes, ()=> 
			{
				UseSkillImpl(isBlack, cellInfoes);

				if(isBlack)
				{
					// The count stops at 0 and never goes negative.
					if(blackSkillCount > 0)
					{
						blackSkillCount = blackSkillCount - 1;
					}
				}
				else
				{
					if(whiteSkillCount > 0)
					{
						whiteSkillCount = whiteSkillCount - 1;
					}
				}

				// Replay and Watching modes report only to the replay manager; all other modes
				// pass the full target data to the game manager.
				if(ModeManager.Instance().GetMode() == ModeManager.Mode.Replay || ModeManager.Instance().GetMode() == ModeManager.Mode.Watching)
				{
					ReplayManager.Instance().OnUseSkill();
				}
				else
				{
					GameManager.Instance().OnUseSkill(isBlack, userTargetCellInfo, cellInfoes);
				}

				skillbox.Init();
				// Clearing the flag last means IsUsingSkill stays true for the whole animation and
				// effect.
				EndSkill();
			}));
	}

	private void UseSkillImpl (bool isBlack, List<CellInfo> cellInfoes)
	{
		Skill skill;
		if(isBlack)
			skill = blackSkill;
		else
			skill = whiteSkill;
		// Fire cells take the state carried in each cell info. Flag reserves a ban. Paint turns
		// cells to the user's color, and Clean empties them; both keep each cell's ban flag. Other
		// groups leave the cells unchanged.
		SkillType.Group skillGroup = SkillType.SkillGroup(skill.type);

		if (skillGroup == SkillType.Group.Fire)
		{
			foreach (CellInfo cellInfo in cellInfoes)
			{
				Cell cell = BoardManager.Instance().GetCell(cellInfo.x, cellInfo.y);
				cell.SetState(cellInfo.state, false, false);
			}
		}
		else if (skillGroup == SkillType.Group.Flag)
		{
			foreach (CellInfo cellInfo in cellInfoes)
			{
				Cell cell = BoardManager.Instance().GetCell(cellInfo.x, cellInfo.y);
				cell.SetReserveBan();
			}
		}
		else if (skillGroup == SkillType.Group.Paint)
		{
			foreach (CellInfo cellInfo in cellInfoes)
			{
				Cell cell = BoardManager.Instance().GetCell(cellInfo.x, cellInfo.y);
				cell.SetState(isBlack ? Cell.State.Black : Cell.State.White, cellInfo.isBan, false);
			}
		}
		else if (skillGroup == SkillType.Group.Clean)
		{
			foreach (CellInfo cellInfo in cellInfoes)
			{
				Cell cell = BoardManager.Instance().GetCell(cellInfo.x, cellInfo.y);
				cell.SetState(Cell.State.Empty, cellInfo.isBan, false);
			}
		}

		// Runs for every group once the cells have been updated.
		BoardManager.Instance().SurroundImpl(isBlack);
	}

	public int SkillCount(bool isBlack)
	{
		if(isBlack)
			return blackSkillCount;
		else
			return whiteSkillCount;
	}
    #endregion
}
