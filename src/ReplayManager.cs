/*
 * Steps through a recorded match for replay or watching. SetRecord turns a GameRecord into a list
 * of GameState snapshots and jumps to the first one, and UpdateRecord appends states as the record
 * grows. The navigation methods move currentStateIndex within 0 to Count-1 and call Ready to set
 * whose turn it is and the player colors. Most of them then redraw through Show, which pushes
 * times, board, blocks, skills and scores into the game managers and refreshes the replay panel
 * buttons. Each IsPossible method uses the same guard as its action.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReplayManager : MonoBehaviour {
	private static ReplayManager manager;

	[SerializeField] private ReplayPanel replayPanel;

	public List<GameState> gameStates = new List<GameState>();
	/// <summary>
	/// -1 until SetRecord runs; after that it indexes gameStates.
	/// </summary>
	public int currentStateIndex = -1;
	private GameRecord gameRecord;

	public static ReplayManager Instance () {
		if (manager == null) {
			manager = GameObject.FindGameObjectWithTag ("Manager").GetComponentInChildren<ReplayManager> ();
		}
		return manager;
	}

	public void SetRecord(GameRecord record) {
		this.gameRecord = record;
		this.gameStates = GameStateCreator.Create(record);
		// 初回

		Debug.Log("gameStates : " + this.gameStates.Count);
		currentStateIndex = 0;
		// The first argument tells whether the local user played black in this record.
		GameManager.Instance().gameSetting.ReplayModeInitialize(record.blackPlayerInfo.id == UserInfoManager.Instance().GetUserId(), record);
		this.ReplayStart();
	}

	public void UpdateRecord(GameRecord record) {
		// Taken before new states are added, so a viewer already at the newest state moves on to
		// the new last state; a viewer on an earlier state stays there.
		bool isLatest = currentStateIndex == gameStates.Count - 1;
		while (true) {
			// NextState builds on the last state and returns null when the record has no further
			// moves.
			GameState gameState = GameStateCreator.NextState(record, gameStates[gameStates.Count - 1]);
			if (gameState == null) {
				break;
			}
			gameStates.Add(gameState);
		}
		if (isLatest) {
			this.ReplayFinish();
		}
	}

	/// <summary>
	/// Play1 means the current turn belongs to the local user's color. For example, if the user is
	/// black and isOnBlack is true, the state is Play1. Player 1 always gets the user's color.
	/// </summary>
	private void Ready() {
		GameState gameState = gameStates[currentStateIndex];

		bool isMeBlack = gameRecord.blackPlayerInfo.id == UserInfoManager.Instance().GetUserId();
		if (isMeBlack) {
			GameManager.Instance().SetGameState(gameState.isOnBlack ? GameManager.GameState.Play1  : GameManager.GameState.Play2);
		} else {
			GameManager.Instance().SetGameState(!gameState.isOnBlack ? GameManager.GameState.Play1  : GameManager.GameState.Play2);
		}
		GameManager.Instance().playerSetting.GetPlayer(true).ResetColor(isMeBlack);
		GameManager.Instance().playerSetting.GetPlayer(false).ResetColor(!isMeBlack);
	}

	public void Show() {
		Debug.Log("show : " + currentStateIndex);
		GameState gameState = gameStates[currentStateIndex];
		BattleTimeManager.Instance().SetLeftTimeByColor(true, gameState.recordTime.blackTime);
		BattleTimeManager.Instance().SetLeftTimeByColor(false, gameState.recordTime.whiteTime);
		List<CellInfo> cellInfoes = gameState.cellInfoes;

		BoardManager.Instance().Show(gameState.cellInfoes);
		// Player 1 is shown the black side's blocks and skill when Player1IsBlack is true, and the
		// white side's otherwise.
		if (GameManager.Instance().playerSetting.Player1IsBlack()) {
			GameManager.Instance().playerSetting.GetPlayer(true).ShowBlock(gameState.blackInfoes);
			GameManager.Instance().playerSetting.GetPlayer(false).ShowBlock(gameState.whiteInfoes);
			GameManager.Instance().playerSetting.GetPlayer(true).ShowSkill(gameState.blackSkillInfo);
			GameManager.Instance().playerSetting.GetPlayer(false).ShowSkill(gameState.whiteSkillInfo);
		} else {
			GameManager.Instance().playerSetting.GetPlayer(true).ShowBlock(gameState.whiteInfoes);
			GameManager.Instance().playerSetting.GetPlayer(false).ShowBlock(gameState.blackInfoes);
			GameManager.Instance().playerSetting.GetPlayer(true).ShowSkill(gameState.whiteSkillInfo);
			GameManager.Instance().playerSetting.GetPlayer(false).ShowSkill(gameState.blackSkillInfo);
		}
		this.CalcMetaInfo();

		replayPanel.UpdateButton();
	}

	/// <summary>
	/// Scores are counts of cells in each state. For example, 5 black and 3 white cells with player
	/// 1 as black give player1Score 5 and player2Score 3.
	/// </summary>
	private void CalcMetaInfo() {
		int blackScore = 0;
		int whiteScore = 0;
		GameState gameState = gameStates[currentStateIndex];
		List<CellInfo> cellInfoes = gameStates[currentStateIndex].cellInfoes;
		int leftWhiteBlockNumber = gameStates[currentStateIndex].leftWhiteBlockNumber;
		int leftBlackBlockNumber = gameStates[currentStateIndex].leftBlackBlockNumber;
		foreach (CellInfo cellInfo in cellInfoes) {
			if (cellInfo.state == Cell.State.Black) {
				++blackScore;
			}
			if (cellInfo.state == Cell.State.White) {
				++whiteScore;
			}
		}
		if (GameManager.Instance().playerSetting.Player1IsBlack()) {
			GameManager.Instance().player1Score = blackScore;
			GameManager.Instance().player2Score = whiteScore;
			GameManager.Instance().playerSetting.GetPlayer(true).leftBlockNumber = leftBlackBlockNumber;
			GameManager.Instance().playerSetting.GetPlayer(false).leftBlockNumber = leftWhiteBlockNumber;
		} else {
			GameManager.Instance().player1Score = whiteScore;
			GameManager.Instance().player2Score = blackScore;
			GameManager.Instance().playerSetting.GetPlayer(true).leftBlockNumber = leftWhiteBlockNumber;
			GameManager.Instance().playerSetting.GetPlayer(false).leftBlockNumber = leftBlackBlockNumber;
		}
	}
	public bool IsPossibleReplayNext() {
		if (currentStateIndex + 1 >= gameStates.Count) {
			return false;
		}
		return true;
	}
	/// <summary>
	/// Unlike ReplayPrev, this re-performs the recorded move through the skill or block-placement
	/// path instead of calling Show directly.
	/// </summary>
	public void ReplayNext() {
		if (currentStateIndex + 1 >= gameStates.Count) {
			return;
		}
		currentStateIndex++;
		Ready();
		GameState gameState = gameStates[currentStateIndex];
		Debug.Log("ReplayNext : " + currentStateIndex + ", isUseSkill :" + gameState.isUseSkill);
		if (gameState.isUseSkill) {
			List<IntVector2> points = new List<IntVector2>();
			// Only the first recorded skill point is passed to UseSkill.
			points.Add(gameState.skillInfo.points[0]);

			SkillManager.Instance().UseSkill(points);
		} else {
			GameManager.Instance().AutoBlockPlace(gameState.recordBlock.x, gameState.recordBlock.y,  gameState.recordBlock.direction, gameState.recordBlock.boxIndex);
		}
	}
	public void OnPlace() {
		this.Show();
	}
	public void OnUseSkill() {
		this.Show();
	}
	public bool IsPossibleReplayPrev() {
		if (currentStateIndex <= 0) {
			return false;
		}
		return true;
	}
	/// <summary>
	/// Stepping back redraws the earlier snapshot directly with Show, without replaying any move.
	/// </summary>
	public void ReplayPrev() {
		Debug.Log ("ReplayPrev : " + (currentStateIndex - 1) );
		if (currentStateIndex <= 0) {
			return;
		}
		currentStateIndex--;
		Ready();
		this.Show();
	}
	/// <summary>
	/// Same condition as IsPossibleReplayNext: false once the last state is shown.
	/// </summary>
	public bool IsPossibleReplayFinish() {
		if (currentStateIndex + 1 >= gameStates.Count) {
			return false;
		}
		return true;
	}
	public void ReplayFinish() {
		Debug.Log ("ReplayFinish");
		// UpdateRecord also calls this so a viewer at the newest state follows newly added states.
		currentStateIndex = gameStates.Count - 1;
		Ready();
		this.Show();
	}
	public bool IsPossibleReplayStart() {
		if (currentStateIndex <= 0) {
			return false;
		}
		return true;
	}
	public void ReplayStart() {
		Debug.Log ("ReplayStart");
		currentStateIndex = 0;
		Ready();
		this.Show();
	}
}
