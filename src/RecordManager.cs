/*
 * Keeps the player's match record as saved counters: overall and per-color win streaks, wins,
 * losses, and flag and cell totals. Every property reads or writes ObscuredPrefs directly on each
 * access, and a missing key reads as zero. As a result the values survive restarts and there is no
 * in-memory copy to keep in sync. SetResult updates these counters and also passes results to the
 * mission managers. The getters at the end add the black and white totals together.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using CodeStage.AntiCheat.ObscuredTypes;

public class RecordManager : MonoBehaviour {
	private static RecordManager manager;

	public enum ResultType {
		Victory,
		Defeat,
	}

	// 連勝数
	private string StraightVictoryKey = "StraightVictoryKey";
	/// <summary>
	/// The ++ and += uses in SetResult each do one prefs read followed by one prefs write.
	/// </summary>
	public int StraightVictory {
		get {
			if (ObscuredPrefs.HasKey (StraightVictoryKey)) {
				return ObscuredPrefs.GetInt (StraightVictoryKey);
			} else {
				return 0;
			}
		}
		set {
			ObscuredPrefs.SetInt (StraightVictoryKey, value);
		}
	}
	// 黒としての連勝数
	private string BlackStraightVictoryKey = "BlackStraightVictoryKey";
	public int BlackStraightVictory {
		get {
			if (ObscuredPrefs.HasKey (BlackStraightVictoryKey)) {
				return ObscuredPrefs.GetInt (BlackStraightVictoryKey);
			} else {
				return 0;
			}
		}
		set {
			ObscuredPrefs.SetInt (BlackStraightVictoryKey, value);
		}
	}
	// 白としての連勝数
	private string WhiteStraightVictoryKey = "WhiteStraightVictoryKey";
	public int WhiteStraightVictory {
		get {
			if (ObscuredPrefs.HasKey (WhiteStraightVictoryKey)) {
				return ObscuredPrefs.GetInt (WhiteStraightVictoryKey);
			} else {
				return 0;
			}
		}
		set {
			ObscuredPrefs.SetInt (WhiteStraightVictoryKey, value);
		}
	}

	// 勝数
	private string BlackVictoryKey = "BlackVictoryKey";
	/// <summary>
	/// Private; read only through GetTotalResult and TotalVictoryNumber.
	/// </summary>
	private int BlackVictory {
		get {
			if (ObscuredPrefs.HasKey (BlackVictoryKey)) {
				return ObscuredPrefs.GetInt (BlackVictoryKey);
			} else {
				return 0;
			}
		}
		set {
			ObscuredPrefs.SetInt (BlackVictoryKey, value);
		}
	}

	// 勝数
	private string WhiteVictoryKey = "WhiteVictoryKey";
	private int WhiteVictory {
		get {
			if (ObscuredPrefs.HasKey (WhiteVictoryKey)) {
				return ObscuredPrefs.GetInt (WhiteVictoryKey);
			} else {
				return 0;
			}
		}
		set {
			ObscuredPrefs.SetInt (WhiteVictoryKey, value);
		}
	}

	// 負け数
	private string BlackDefeatKey = "BlackDefeatKey";
	private int BlackDefeat {
		get {
			if (ObscuredPrefs.HasKey (BlackDefeatKey)) {
				return ObscuredPrefs.GetInt (BlackDefeatKey);
			} else {
				return 0;
			}
		}
		set {
			ObscuredPrefs.SetInt (BlackDefeatKey, value);
		}
	}

	// 負け数
	private string WhiteDefeatKey = "WhiteDefeatKey";
	private int WhiteDefeat {
		get {
			if (ObscuredPrefs.HasKey (WhiteDefeatKey)) {
				return ObscuredPrefs.GetInt (WhiteDefeatKey);
			} else {
				return 0;
			}
		}
		set {
			ObscuredPrefs.SetInt (WhiteDefeatKey, value);
		}
	}

	private string BlackFlagNumberKey = "BlackFlagNumberKey";
	/// <summary>
	/// Running flag count over all games played as black; GetTotalFlag adds it to the white total.
	/// </summary>
	private int BlackFlagNumber {
		get {
			if (ObscuredPrefs.HasKey (BlackFlagNumberKey)) {
				return ObscuredPrefs.GetInt (BlackFlagNumberKey);
			} else {
				return 0;
			}
		}
		set {
			ObscuredPrefs.SetInt (BlackFlagNumberKey, value);
		}
	}

	private string WhiteFlagNumberKey = "WhiteFlagNumberKey";
	private int WhiteFlagNumber {
		get {
			if (ObscuredPrefs.HasKey (WhiteFlagNumberKey)) {
				return ObscuredPrefs.GetInt (WhiteFlagNumberKey);
			} else {
				return 0;
			}
		}
		set {
			ObscuredPrefs.SetInt (WhiteFlagNumberKey, value);
		}
	}


	private string BlackCellNumberKey = "BlackCellNumberKey";
	/// <summary>
	/// A float total, read and written with GetFloat and SetFloat, since cellNum is passed in as a
	/// float.
	/// </summary>
	private float BlackCellNumber {
		get {
			if (ObscuredPrefs.HasKey (BlackCellNumberKey)) {
				return ObscuredPrefs.GetFloat (BlackCellNumberKey);
			} else {
				return 0.0f;
			}
		}
		set {
			ObscuredPrefs.SetFloat (BlackCellNumberKey, value);
		}
	}

	private string WhiteCellNumberKey = "WhiteCellNumberKey";
	private float WhiteCellNumber {
		get {
			if (ObscuredPrefs.HasKey (WhiteCellNumberKey)) {
				return ObscuredPrefs.GetFloat (WhiteCellNumberKey);
			} else {
				return 0.0f;
			}
		}
		set {
			ObscuredPrefs.SetFloat (WhiteCellNumberKey, value);
		}
	}

	public static RecordManager Instance () {
		if (manager == null) {
			manager = GameObject.FindGameObjectWithTag ("Manager").GetComponentInChildren<RecordManager> ();
		}
		return manager;
	}

	/// <summary>
	/// Only victories are passed on to FriendRecordManager; a defeat changes nothing here.
	/// </summary>
	public void SetFriendBattleResult(ResultType resultType, string friendFirebaseId) {
		if (resultType == ResultType.Victory) {
			FriendRecordManager.Instance().Victory(friendFirebaseId);
		}
	}

	public void SetResult(bool isBlack, ResultType resultType, int flagNum, float cellNum) {

		// MissionManager receives the result before any counter below is updated.
		MissionManager.Instance().SetResult(isBlack, resultType, flagNum, cellNum);

		// A victory extends the overall streak and the streak for the color played. A defeat
		// resets both to zero and leaves the other color's streak unchanged.
		if (resultType == ResultType.Victory) {
			++StraightVictory;
			MissionStraightVictoryManager.Instance().Victory();
			if (isBlack) {
				++BlackStraightVictory;
			} else {
				++WhiteStraightVictory;
			}
		} else if (resultType == ResultType.Defeat) {
			StraightVictory = 0;
			MissionStraightVictoryManager.Instance().Defeat();
			if (isBlack) {
				BlackStraightVictory = 0;
			} else {
				WhiteStraightVictory = 0;
			}
		}
		// Example: a win as black with flagNum 2 and cellNum 10.5 adds one to BlackVictory, 2 to
		// BlackFlagNumber and 10.5 to BlackCellNumber. Cells and flags are added whatever the
		// result.
		if (isBlack) {
			if (resultType == ResultType.Defeat) {
				++BlackDefeat;
			} else if(resultType == ResultType.Victory){
				++BlackVictory;
			}
			BlackCellNumber += cellNum;
			BlackFlagNumber += flagNum;
		} else {
			if (resultType == ResultType.Defeat) {
				++WhiteDefeat;
			} else if(resultType == ResultType.Victory){
				++WhiteVictory;
			}
			WhiteCellNumber += cellNum;
			WhiteFlagNumber += flagNum;
		}
	}

	/// <summary>
	/// Adds the wins as black and as white; NoLimitTimeBattleManager compares this total with its
	/// threshold.
	/// </summary>
	public int TotalVictoryNumber() {
		return GetTotalResult (true, ResultType.Victory) + GetTotalResult (false, ResultType.Victory);
	}

	/// <summary>
	/// Any result other than Defeat returns the victory count.
	/// </summary>
	public int GetTotalResult(bool isBlack, ResultType resultType) {
		if (isBlack) {
			if (resultType == ResultType.Defeat) {
				return BlackDefeat;
			} else {
				return BlackVictory;
			}
		} else {
			if (resultType == ResultType.Defeat) {
				return WhiteDefeat;
			} else {
				return WhiteVictory;
			}
		}
	}

	public int GetTotalFlag() {
		return BlackFlagNumber + WhiteFlagNumber;
	}

	public float GetTotalCell() {
		return BlackCellNumber + WhiteCellNumber;
	}
}
