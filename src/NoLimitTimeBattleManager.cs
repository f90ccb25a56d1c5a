/*
 * Decides whether the player is still in the no-limit-time battle phase. Once the tutorial is
 * done, the phase lasts while total victories stay below Threshold. A one-time notice that the
 * phase has ended is tracked through an ObscuredPrefs key.
 */
using UnityEngine;
public class NoLimitTimeBattleManager : MonoBehaviour {
	private static NoLimitTimeBattleManager manager;
	public const int Threshold = 4;
	private const string key = "NoLimitTimeBattleKey";

	public static NoLimitTimeBattleManager Instance () {
		if (manager == null) {
			manager = GameObject.FindGameObjectWithTag ("Manager").GetComponentInChildren<NoLimitTimeBattleManager> ();
		}
		return manager;
	}

	public bool IsNoLimitTimeBattle(bool isOnResultPanel = false) {
		int threshold = Threshold;
		// リザルト画面では1足す
		if (isOnResultPanel) {
			// On the result panel the limit becomes 5, so a player with 4 recorded victories still
			// counts as in the phase there but not elsewhere.
			threshold += 1;
		}

		if (!TutorialManager.Instance ().IsTutorialFinish ()) {
			return false;
		}
		if (RecordManager.Instance ().TotalVictoryNumber () < threshold) {
			return true;
		}
		return false;
	}

	// ショップの画面開く度にで呼ぶやつ
	// もう既に呼んだかどうかみんなで共有して呼び出せるやつ
	public bool ShouldNotifyToUserAboutEndNoLimitTimeBattle() {
		if (!TutorialManager.Instance ().IsTutorialFinish ()) {
			return false;
		}
		if (IsNoLimitTimeBattle (false)) {
			return false;
		}
		return !CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey(key);
	}
	// 一度だけしか呼び出さない
	public void NotifyToUserAboutEndNoLimitTimeBattle() {
		// After this call ShouldNotifyToUserAboutEndNoLimitTimeBattle returns false, because it
		// only checks whether the key exists.
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt (key, 1);
	}
}
