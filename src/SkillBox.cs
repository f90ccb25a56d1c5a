/*
 * Shows one player's current skill as an icon group, keeps its count label and drag state in step
 * with SkillManager, lights board cells while the skill is dragged, and animates the skill's use.
 * Init or Show destroys and rebuilds currentGroup from the skillShape prefab, and ButtonSetting
 * then enables or disables dragging. PlaySkillAnimation clones currentGroup into temporary icons
 * and hands them to BlockAutoMoveManager through MoveToImpl. It waits, runs the caller's finish
 * callback, then destroys the clones, so it expects Init or Show to have run first. OnBoardDrag
 * keeps the last hovered coordinates in preX and preY so repeated events on the same row, column
 * or cell skip relighting.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

using SkillElement = SkillShapeType.SkillElement;

public class SkillBox : MonoBehaviour
{
	[SerializeField]
	private Button button;

	[SerializeField]
	private SkillShape skillShape;

	[SerializeField]
	private Text skillNumberText;

	[SerializeField]
	private Player player;

	[SerializeField]
	private DragAndDropItem ddItem;

	[SerializeField]
	private LeftNumberPanel leftNumberPanel;

	private Image currentImage;
	/// <summary>
	/// The live icon group under skillShape; Init and Show destroy and replace it, and
	/// PlaySkillAnimation copies it for the flying icons.
	/// </summary>
	private SkillGroup currentGroup;

	/// <summary>
	/// Default flight time in seconds; PlaySkillAnimation waits this plus one second before
	/// finishing, so 2 s in the usual case.
	/// </summary>
	public const float SkillIconMoveTime = 1f;
	public const float SkillFinishIntervalTime = 0.5f;

	/// <summary>
	/// Last board coordinates seen by OnBoardDrag, compared before being overwritten. They start at
	/// 0 while board loops begin at 1, so the first drag event never counts as unchanged.
	/// </summary>
	private int preX;
	private int preY;

	public Player GetPlayer()
	{
		return player;
	}

	/// <summary>
	/// Does nothing until Init or Show has created currentGroup.
	/// </summary>
	public void SetColor(Color target, float alpha)
	{
		var skill = SkillManager.Instance().GetSkill(player.IsBlack);
		if (currentGroup != null)
		{
			currentGroup.SetColor(skill.type, target, alpha);
		}
	}

	public void SkillButtonClicked()
	{
	}

	/// <summary>
	/// Coroutine with two paths. A non-expand skill with a chosen target sends one clone to that
	/// cell, carrying a flag for every entry in cellInfoes. Otherwise one clone goes to each cell,
	/// all batched in one multi move.
	/// </summary>
	public IEnumerator PlaySkillAnimation(CellInfo userTargetCellInfo, List<CellInfo> cellInfoes, System.Action finishAction)
	{
		// Paired with OnUseSkillEnd below, which runs only after the wait and the finish callback.
		BattleTimeManager.Instance().OnUseSkillStart();

		var skill = SkillManager.Instance().GetSkill(player.IsBlack);

		List<GameObject> dummyImages = new List<GameObject>();

		bool isGameMode = ModeManager.Instance().GetMode() == ModeManager.Mode.Game;

		float moveTime = SkillBox.SkillIconMoveTime;

		if (!SkillShapeType.IsExpandType(skill.type) && userTargetCellInfo != null)
		{
			var target = userTargetCellInfo;
			var dummyImage = Object.Instantiate(currentGroup, currentGroup.transform.parent);
			dummyImage.transform.position = currentGroup.transform.position;
			// The clone is scaled by the drag/drop factor, then moved to the grandparent so it is
			// no longer inside the skill box. The Transform.parent setter keeps its world
			// position, and SetAsLastSibling draws it above its new siblings.
			dummyImage.transform.localScale = SkillShapeType.DragDropScaleCoef(skill.type) * currentGroup.transform.localScale;
			dummyImage.transform.parent = dummyImage.transform.parent.parent;
			dummyImage.transform.SetAsLastSibling();

			dummyImage.SetImage(SkillIcon.Instance().GetAnimationTexture(skill.type));
			dummyImage.SetColor(player.IsBlack);
			// A paused game only zeroes moveTime on this single-target path: MoveToImpl then
			// starts the animation at once, and the final wait shrinks to 1 s.
			if (isGameMode)
			{
				if (GameManager.Instance().manageState == GameManager.ManageState.PauseState)
				{
					moveTime = 0;
				}
			}
			// One flag per cell in cellInfoes, true when that cell already has this player's
			// color. SkillAnimation receives it for the effect it plays.
			List<bool> sameColorCellList = new List<bool>();
			foreach(var info in cellInfoes)
			{
				bool isSameColor = false;
				if(player.IsBlack && (info.state == Cell.State.Black))
				{
					isSameColor= true;
				}
				else if(!player.IsBlack && (info.state == Cell.State.White))
				{
					isSameColor = true;
				}
				sameColorCellList.Add(isSameColor);
			}
			MoveToImpl(BoardManager.Instance().GetCell(target.x, target.y), dummyImage.gameObject, skill.type, moveTime, true, true, sameColorCellList);

			dummyImages.Add(dummyImage.gameObject);

			BattleDestroyObjectManager.Instance().AddDestroyObject(dummyImage.gameObject);
		}
		else
		{



			GameObject lastObj = null;
			bool isFirst = true;

			// Opens the batch that each AddMoveMulti call in MoveToImpl (isSingle false) joins, so
			// it must come before the loop.
			BlockAutoMoveManager.Instance().StartMoveMulti(moveTime); // 선택을 돌에 가져가는것
			foreach (var info in cellInfoes)
			{
				var dummyImage = Object.Instantiate(currentGroup, currentGroup.transform.parent);
				dummyImage.transform.position = currentGroup.transform.position;
				dummyImage.transform.localScale = SkillShapeType.DragDropScaleCoef(skill.type) * currentGroup.transform.localScale;
				dummyImage.transform.parent = dummyImage.transform.parent.parent;
				dummyImage.transform.SetAsLastSibling();

				dummyImage.SetImage(SkillIcon.Instance().GetAnimationTexture(skill.type));
				dummyImage.SetColor(player.IsBlack);

				// On this path each clone gets a one-element list describing only its own target
				// cell.
				List<bool> sameColorCellList = new List<bool>();
				bool isSameColor = false;
				if (player.IsBlack && (info.state == Cell.State.Black))
				{
					isSameColor = true;
				}
				else if (!player.IsBlack && (info.state == Cell.State.White))
				{
					isSameColor = true;
				}
				sameColorCellList.Add(isSameColor);

				MoveToImpl(BoardManager.Instance().GetCell(info.x, info.y), dummyImage.gameObject, skill.type, moveTime, isFirst, false, sameColorCellList);

				dummyImages.Add(dummyImage.gameObject);

				BattleDestroyObjectManager.Instance().AddDestroyObject(dummyImage.gameObject);

				// isFirst is true only on the first iteration, so only the first clone is passed
				// isSoundPlay true and the sound is not repeated per cell.
				if (isFirst)
				{
					lastObj = dummyImage.gameObject;
					isFirst = false;
				}
			}
		}

		// Covers the flight plus one second for the effect; the 1 s is not tied to the effect's
		// real length.
		yield return new WaitForSeconds(moveTime + 1f);

		finishAction();

		BattleTimeManager.Instance().OnUseSkillEnd();

		// Each clone was registered with AddDestroyObject when it was made; it is reported through
		// AlreadyDestroyed before being destroyed here.
		foreach (var dummyObject in dummyImages)
		{
			BattleDestroyObjectManager.Instance().AlreadyDestroyed(dummyObject);
			Object.DestroyImmediate(dummyObject);
		}

		yield return null;
	}

	/// <summary>
	/// Adds a SkillAnimation if the image lacks one and fills in its fields. With a positive time
	/// the image is moved to the cell and "StartAnimation" is invoked on it on arrival. With zero
	/// time the animation starts in place and gets the skill type as an argument instead of through
	/// currentSkillType.
	/// </summary>
	private void MoveToImpl(Cell target, GameObject image, SkillType.Type skillType, float moveTime, bool isSoundPlay, bool isSingle, List<bool> sameColorCellList)
	{
		// 빈블럭, 상대 블럭 각각 이펙트 재생을 위함
		if (image.GetComponent<SkillAnimation>() == null)
			image.AddComponent<SkillAnimation>();

		if (moveTime > 0)
		{
			Vector3 dir = target.transform.position - image.transform.position;
			bool isGameMode = ModeManager.Instance().GetMode() == ModeManager.Mode.Game;

			SkillAnimation skillAnimation = image.GetComponent<SkillAnimation>();
			skillAnimation.currentSkillType = skillType;
			skillAnimation.isSoundPlay = isSoundPlay;
			skillAnimation.sameColorCellList = sameColorCellList;

			if (isSingle)
			{
				// isSingle picks a standalone move; the multi call relies on StartMoveMulti having
				// opened a batch.
				BlockAutoMoveManager.Instance().StartMove(image.transform, target, moveTime, "StartAnimation", image.gameObject); // 블록 선택을 가져가는
			}
			else
			{
				BlockAutoMoveManager.Instance().AddMoveMulti(image.transform, target, moveTime, "StartAnimation", image.gameObject);
			}
		}
		else
		{
			SkillAnimation skillAnimation = image.GetComponent<SkillAnimation>();
			skillAnimation.isSoundPlay = isSoundPlay;
			skillAnimation.sameColorCellList = sameColorCellList;
			skillAnimation.StartAnimation(skillType);
		}
	}

	// change skill
	public void Init()
	{
		// Rebuilds the icon for the current skill. Expand types get two textures. The scale is
		// ScalingSize times 0.8, the same factor for either player type, so a size of 1 becomes
		// 0.8. Then ddItem, the count text and the drag state are refreshed.
		var skill = SkillManager.Instance().GetSkill(player.IsBlack);

		// destroy image
		if (currentGroup != null)
		{
			Object.DestroyImmediate(currentGroup.gameObject);
			currentGroup = null;
		}

		// make image
		var group = skillShape.GetSkillGroup(skill.type);

		currentGroup = Instantiate(group, skillShape.transform);
		if(SkillShapeType.IsExpandType(skill.type))
		{
			currentGroup.SetImage(SkillIcon.Instance().GetTexture(skill.type, player.IsBlack), SkillIcon.Instance().GetTexture(skill.type));
		}
		else
		{
			currentGroup.SetImage(SkillIcon.Instance().GetTexture(skill.type, player.IsBlack));
		}

		currentGroup.SetColor(player.IsBlack, skill.type);

		currentGroup.transform.localScale = SkillShapeType.ScalingSize(skill.type) * Vector3.one;
		if (player.playerType == Player.PlayerType.Computer)
		{
			currentGroup.transform.localScale *= 0.8f;
		}
		else
		{
			currentGroup.transform.localScale *= 0.8f;
		}


		currentGroup.gameObject.SetActive(true);

		// ddItem is repointed at the new group's DragAndDropItem, so ButtonSetting below toggles
		// the icon that is now shown.
		ddItem = currentGroup.GetComponent<DragAndDropItem>();

		int skillNumber = SkillManager.Instance().SkillCount(player.IsBlack);

		skillNumberText.text = skillNumber.ToString();

		ButtonSetting();
	}

	/// <summary>
	/// The button is made non-interactable in both branches; only dragging differs. For the
	/// Computer player type: during the battle tutorial dragging is on only in CannotPutState3,
	/// otherwise it is on while the count is above 0. Any other player type has dragging off.
	/// </summary>
	public void ButtonSetting()
	{
		var skill = SkillManager.Instance().GetSkill(player.IsBlack);
		int skillCount = SkillManager.Instance().SkillCount(player.IsBlack);
		Debug.Log("ButtonSettting : " + skillCount + ", " + player.playerType);

		if (player.playerType == Player.PlayerType.Computer)
		{
			button.interactable = false;

			// Unity's bool conversion makes this false for a missing or destroyed component, so
			// the toggle is skipped.
			if (ddItem)
			{
				if (TutorialBattleManager.Instance().IsBattleTutorial())
				{
					var tutorialState = TutorialBattleManager.Instance().tutorialState;
					if (tutorialState == TutorialBattleManager.BattleTutorialState.CannotPutState3)
					{
						ddItem.enabled = true;
					}
					else
					{
						ddItem.enabled = false;
					}
				}
				else
				{
					ddItem.enabled = skillCount > 0;
				}
			}
		}
		else
		{
			button.interactable = false;

			if (ddItem)
			{
				ddItem.enabled = false;
			}
		}
	}

	// 조각 치명 
	public void Show(SkillBattleInfo skillBattleInfo)
	{
		// destroy image
		if (currentGroup != null)
		{
			// Builds the icon like Init, but from the given SkillBattleInfo and its count. It uses
			// no 0.8 factor and leaves ddItem and its enabled state untouched.
			Object.DestroyImmediate(currentGroup.gameObject);
			currentGroup = null;
		}

		// make image
		var group = skillShape.GetSkillGroup(skillBattleInfo.skill.type);

		currentGroup = Instantiate(group, skillShape.transform);
		if (SkillShapeType.IsExpandType(skillBattleInfo.skill.type))
		{
			currentGroup.SetImage(SkillIcon.Instance().GetTexture(skillBattleInfo.skill.type, player.IsBlack), SkillIcon.Instance().GetTexture(skillBattleInfo.skill.type));
		}
		else
		{
			currentGroup.SetImage(SkillIcon.Instance().GetTexture(skillBattleInfo.skill.type, player.IsBlack));
		}

		currentGroup.SetColor(player.IsBlack, skillBattleInfo.skill.type);

		currentGroup.transform.localScale = SkillShapeType.ScalingSize(skillBattleInfo.skill.type) * Vector3.one;

		currentGroup.gameObject.SetActive(true);

		skillNumberText.text = skillBattleInfo.skillCount.ToString();

		button.interactable = false;
	}

	public void OnUseSkill()
	{
		// Re-reading the count and calling ButtonSetting turns dragging off once a Computer
		// player's count reaches 0 outside the tutorial.
		int skillNumber = SkillManager.Instance().SkillCount(player.IsBlack);

		skillNumberText.text = skillNumber.ToString();

		leftNumberPanel.Animation(false);

		ButtonSetting();
	}


	public void OnBeginDrag()
	{

	}
	/// <summary>
	/// Placable cells get the player-colored highlight, the others the forbidden light.
	/// </summary>
	private void LightOnTargetCell(bool isPlacable, Cell cell)
	{
		if (isPlacable)
		{
			cell.HighLight(true, player.IsBlack);
		}
		else
		{
			cell.ForbiddenLight(true);
		}
	}

	public void OnBoardDrag(int x, int y)
	{
		// Computed before preX and preY are updated, so each shape can return early when the
		// coordinates it depends on are unchanged.
		bool isSameX = preX == x;
		bool isSameY = preY == y;
		if (preX != x)
			preX = x;
		if (preY != y)
			preY = y;

		Cell currentPosCell = BoardManager.Instance().GetCell(x, y);

		// In the tutorial drag step only cannotPutState3Pos is valid. The hovered cell shows red
		// elsewhere, while the goal cell stays lit wherever the finger is.
		if (TutorialBattleManager.Instance().IsDragState())
		{
			if (isSameX && isSameY)
				return;

			BoardManager.Instance().ForbiddenHighlightOff();

			var pos = TutorialBattleManager.cannotPutState3Pos;
			if (x == pos.x && y == pos.y)
			{
				// 목표 셀 선택 되었을 때
				LightOnTargetCell(true, currentPosCell);
			}
			else
			{
				LightOnTargetCell(false, currentPosCell);
			}

			// 터치 좌표에 상관 없이 목표 좌표는 런칭이 됩니다.
			LightOnTargetCell(true, BoardManager.Instance().GetCell(pos.x, pos.y));
			ZenneNixSoundManager.Instance().PlayID21_CellMove();
			return;
		}

		List<CellInfo> cellInfoes = BoardManager.Instance().cellListForSkill;

		CellInfo cellInfo = BoardUtility.GetCell(x, y, cellInfoes);
		// The hovered cell's placability colors the whole pattern, not each cell separately.
		bool isPlacable = cellInfo.isPlacable;

		var skill = SkillManager.Instance().GetSkill(player.IsBlack);
		SkillShapeType.Type skillShapeType = SkillShapeType.GetShapeType(skill.type);
		if (skillShapeType == SkillShapeType.Type.Pixel)
		{
			// Every placable cell gets the placable light, and then the hovered cell gets the
			// placable or forbidden light.
			if (isSameX && isSameY)
				return;

			BoardManager.Instance().HighLightOff();

			foreach (var info in cellInfoes)
			{
				if (!info.isPlacable)
					continue;

				var cell = BoardManager.Instance().GetCell(info.x, info.y);
				cell.PlacableLight(true);
			}

			LightOnTargetCell(isPlacable, currentPosCell);
		}
		else if (skillShapeType == SkillShapeType.Type.Horizontal)
		{
			// Only the row matters, so a move from (3,5) to (4,5) returns without relighting or
			// sound.
			if (isSameY)
				return;

			BoardManager.Instance().HighLightOff();

			for (int i = 1; i <= Cell.CellColumnNumber; i++)
			{
				Cell cell = BoardManager.Instance().GetCell(i, y);
				LightOnTargetCell(isPlacable, cell);
			}
		}
		else if (skillShapeType == SkillShapeType.Type.Vertical)
		{
			if (isSameX)
				return;

			BoardManager.Instance().HighLightOff();

			// Rows also run from 1 to CellColumnNumber, so the board is handled as square and
			// 1-based.
			for (int i = 1; i <= Cell.CellColumnNumber; i++)
			{
				Cell cell = BoardManager.Instance().GetCell(x, i);
				LightOnTargetCell(isPlacable, cell);
			}
		}
		else if (skillShapeType == SkillShapeType.Type.VerticalHorizontal)
		{
			if (isSameX && isSameY)
				return;

			BoardManager.Instance().HighLightOff();

			for (int i = 1; i <= Cell.CellColumnNumber; i++)
			{
				// Skips the crossing cell in the row pass; the column pass lights it once.
				if (i == x)
					continue;
				Cell cell = BoardManager.Instance().GetCell(i, y);
				LightOnTargetCell(isPlacable, cell);
			}

			for (int i = 1; i <= Cell.CellColumnNumber; i++)
			{
				Cell cell = BoardManager.Instance().GetCell(x, i);
				LightOnTargetCell(isPlacable, cell);
			}
		}
		else if (skillShapeType == SkillShapeType.Type.Diagonal1)
		{
			if (isSameX && isSameY)
				return;

			BoardManager.Instance().HighLightOff();

			// The first pass starts at i = 0 and includes the hovered cell; the second starts at 1
			// so it is not lit twice. From (3,2) the first pass lights (3,2) and (4,1) and stops
			// at py = 0; the second lights (2,3) and (1,4) and stops at px = 0.
			for (int i = 0; i <= Cell.CellColumnNumber; i++)
			{
				int px = x + i;
				int py = y - i;

				if (px > Cell.CellColumnNumber)
					break;
				if (py <= 0)
					break;

				Cell cell = BoardManager.Instance().GetCell(px, py);
				LightOnTargetCell(isPlacable, cell);
			}
			for (int i = 1; i <= Cell.CellColumnNumber; i++)
			{
				int px = x - i;
				int py = y + i;

				if (px <= 0)
					break;
				if (py > Cell.CellColumnNumber)
					break;

				Cell cell = BoardManager.Instance().GetCell(px, py);
				LightOnTargetCell(isPlacable, cell);
			}

		}
		else if (skillShapeType == SkillShapeType.Type.Diagonal2)
		{
			if (isSameX && isSameY)
				return;

			BoardManager.Instance().HighLightOff();

			// This diagonal runs through (x+i, y+i) and (x-i, y-i).
			for (int i = 0; i <= Cell.CellColumnNumber; i++)
			{
				int px = x + i;
				int py = y + i;

				if (px > Cell.CellColumnNumber)
					break;
				if (py > Cell.CellColumnNumber)
					break;

				Cell cell = BoardManager.Instance().GetCell(px, py);
				LightOnTargetCell(isPlacable, cell);
			}
			for (int i = 1; i <= Cell.CellColumnNumber; i++)
			{
				int px = x - i;
				int py = y - i;

				if (px <= 0)
					break;
				if (py <= 0)
					break;

				Cell cell = BoardManager.Instance().GetCell(px, py);
				LightOnTargetCell(isPlacable, cell);
			}
		}
		else if (skillShapeType == SkillShapeType.Type.Diagonals)
		{
			if (isSameX && isSameY)
				return;

			BoardManager.Instance().HighLightOff();

			// Both diagonals; only the first of the four passes includes the hovered cell.
			for (int i = 0; i <= Cell.CellColumnNumber; i++)
			{
				int px = x + i;
				int py = y + i;

				if (px > Cell.CellColumnNumber)
					break;
				if (py > Cell.CellColumnNumber)
					break;

				Cell cell = BoardManager.Instance().GetCell(px, py);
				LightOnTargetCell(isPlacable, cell);
			}
			for (int i = 1; i <= Cell.CellColumnNumber; i++)
			{
				int px = x - i;
				int py = y - i;

				if (px <= 0)
					break;
				if (py <= 0)
					break;

				Cell cell = BoardManager.Instance().GetCell(px, py);
				LightOnTargetCell(isPlacable, cell);
			}

			for (int i = 1; i <= Cell.CellColumnNumber; i++)
			{
				int px = x + i;
				int py = y - i;

				if (px > Cell.CellColumnNumber)
					break;
				if (py <= 0)
					break;

				Cell cell = BoardManager.Instance().GetCell(px, py);
				LightOnTargetCell(isPlacable, cell);
			}
			for (int i = 1; i <= Cell.CellColumnNumber; i++)
			{
				int px = x - i;
				int py = y + i;

				if (px <= 0)
					break;
				if (py > Cell.CellColumnNumber)
					break;

				Cell cell = BoardManager.Instance().GetCell(px, py);
				LightOnTargetCell(isPlacable, cell);
			}
		}
		else
		{
			if (isSameX && isSameY)
				return;

			BoardManager.Instance().HighLightOff();

			// Element offsets are added to the hovered cell, so the pattern is anchored at (x, y).
			List<SkillElement> skillElements = SkillShapeType.SkillElements(SkillShapeType.GetShapeType(skill.type));
			foreach (var elem in skillElements)
			{
				Cell cell = BoardManager.Instance().GetCell(x + elem.x, y + elem.y);
				LightOnTargetCell(isPlacable, cell);
			}
		}

		// Reached only when something was relit; every early return above skips the sound.
		ZenneNixSoundManager.Instance().PlayID21_CellMove();
        
	}

}
