/*
 * Switches the app between screen modes by turning UI panels on and off, and when entering Connect
 * it starts either an online Photon match or a CPU battle. SetMode is the single entry point. It
 * sets header and footer visibility, passes the mode to the footer, hides the main panels, then
 * activates the panel for the new mode, and only then records it in currentMode. How panels are
 * hidden depends on the previous mode. Instance finds the component under the object tagged
 * "Manager" on first use and caches it in a static field.
 */
using UnityEngine;
public class ModeManager : MonoBehaviour {

	/// <summary>
	/// Cached result of Instance; null until the first call finds the component.
	/// </summary>
	private static ModeManager manager;

	public enum Mode {
		TopBattle,
		Deck,
		Shop,
		Connect,
		Game,
		Result,
		Replay,
		Watching,
		Mission,
		Friend,
	}

	[SerializeField] private HeaderPanel headerPanel;
	[SerializeField] private TopPanel topPanel;
	[SerializeField] private ResultPanel resultPanel;
	[SerializeField] private ConnectPanel connectPanel;
	[SerializeField] private GamePanel gamePanel;
	[SerializeField] private DeckPanel deckPanel;
	[SerializeField] private ShopPanel shopPanel;
	[SerializeField] private MissionPanel missionPanel;
	[SerializeField] private FriendPanel friendPanel;
	[SerializeField] private FooterPanel fotterPanel;
	[SerializeField] private MyPagePanel myPagePanel;

	public const float ConnectToGameIntervalTime = 2.0f;

	/// <summary>
	/// Before any SetMode call this is the enum default, TopBattle, so Start opens the top panel.
	/// </summary>
	private Mode currentMode;



	public static ModeManager Instance () {
		if (manager == null) {
			manager = GameObject.FindGameObjectWithTag ("Manager").GetComponentInChildren<ModeManager> ();
		}
		return manager;
	}

	private void Start() {
		SetMode(currentMode);

	}


	public Mode GetMode () {
		return currentMode;
	}
	public void SetMode (Mode mode) {
		
		// Game hides the header and footer, and Replay and Watching also hide the my-page panel.
		// Connect and Result leave all of them as they were, and every other mode shows the header
		// and footer.
		if (mode == Mode.Game) {
			fotterPanel.gameObject.SetActive(false);
			headerPanel.gameObject.SetActive(false);
		} else if (mode == Mode.Replay || mode == Mode.Watching) {
			myPagePanel.gameObject.SetActive(false);
			fotterPanel.gameObject.SetActive(false);
			headerPanel.gameObject.SetActive(false);
		} else if (mode != Mode.Connect && mode != Mode.Result) {
			fotterPanel.gameObject.SetActive(true);
			headerPanel.gameObject.SetActive(true);

		}

		fotterPanel.SetMode (mode);

		// Going from Connect to Game keeps the game panel that Connect activated and hides the
		// rest. Otherwise Connect and Result hide nothing, so the result panel opens over whatever
		// panel is still active.
		if (currentMode == Mode.Connect && mode == Mode.Game) {
			NonShowPanel (gamePanel.gameObject);
			connectPanel.gameObject.SetActive(false);
		} else if (mode != Mode.Connect && mode != Mode.Result) {
			NonShowPanel ();
		}

		if (mode == Mode.Connect) {
			BlockManager.Instance().Init();
			SkillManager.Instance().OnlineInitialize();

			// This chain only decides whether to join a Photon room. It joins only when the
			// tutorial is finished, the no-limit-time phase is over and
			// CanBattleButCannotUsePhoton is false. For the other three cases the CPU battle
			// starts at the end of this branch, after the connect and game panels are active.
			if (!TutorialManager.Instance().IsTutorialFinish()) {
				// CPUBattleManager
			} else if (NoLimitTimeBattleManager.Instance().IsNoLimitTimeBattle()) {
				// CPUBattleManager
			} else if (PhotonConnectManager.Instance().CanBattleButCannotUsePhoton()) {
				// CPUBattleManager
			} else {
				// CPUではないのでPhotonMatchingManager
				if (GameManager.Instance().isFriendBattle) {
					PhotonMatchingManager.Instance().JoinRoomOnFriendBattle (GameManager.Instance().friendBattleIds);
				} else {
					PhotonMatchingManager.Instance().JoinRoom();
				}
			}
			connectPanel.StartConnect(GameManager.Instance().isFriendBattle);
			connectPanel.gameObject.SetActive(true);
			gamePanel.gameObject.SetActive(true);
			DragAndDropItem.isOnPlacing = false;

			if (!TutorialManager.Instance().IsTutorialFinish()) {
				CPUBattleManager.Instance().TutorialBattleStart();
			} else if (NoLimitTimeBattleManager.Instance().IsNoLimitTimeBattle()) {
				CPUBattleManager.Instance().NoTimeBattleStart();
			} else if (PhotonConnectManager.Instance().CanBattleButCannotUsePhoton()) {
				CPUBattleManager.Instance().CPUBattleStart();
			}
		} else if (mode == Mode.TopBattle) {
			topPanel.Show();
			topPanel.gameObject.SetActive(true);
		} else if (mode == Mode.Result) {
			resultPanel.gameObject.SetActive(true);
			ShopSkillBlockManager.Instance().Check();
		} else if (mode == Mode.Deck) {
			deckPanel.gameObject.SetActive(true);
			deckPanel.Show();
		} else if (mode == Mode.Mission) {
			missionPanel.gameObject.SetActive(true);
			missionPanel.Show();
		} else if (mode == Mode.Friend) {
			friendPanel.gameObject.SetActive(true);
			friendPanel.Show();
		} else if (mode == Mode.Shop) {
			shopPanel.gameObject.SetActive(true);
			shopPanel.Show();
		} else if (mode == Mode.Game) {
			gamePanel.gameObject.SetActive(true);
			// Game calls gamePanel.SetMode with true, while Replay and Watching use the same panel
			// with false.
			gamePanel.SetMode(true);
		} else if (mode == Mode.Replay || mode == Mode.Watching) {
			gamePanel.gameObject.SetActive(true);
			gamePanel.SetMode(false);
		}
		// This is set last because the Connect-to-Game check above compares against the previous
		// mode.
		currentMode = mode;
	}
	/// <summary>
	/// Hides every main panel except showPanel and skips any that are already inactive; the header,
	/// footer and my-page panels are left alone.
	/// </summary>
	private void NonShowPanel(GameObject showPanel) {
		if (showPanel != topPanel.gameObject && topPanel.gameObject.activeSelf) {
			topPanel.gameObject.SetActive(false);
		}
		if (showPanel != resultPanel.gameObject && resultPanel.gameObject.activeSelf) {
			resultPanel.gameObject.SetActive(false);
		}
		if (showPanel != connectPanel.gameObject && connectPanel.gameObject.activeSelf) {
			connectPanel.gameObject.SetActive(false);
		}
		if (showPanel != missionPanel.gameObject && missionPanel.gameObject.activeSelf) {
			missionPanel.gameObject.SetActive(false);
		}
		if (showPanel != friendPanel.gameObject && friendPanel.gameObject.activeSelf) {
			friendPanel.gameObject.SetActive(false);
		}
		if (showPanel != deckPanel.gameObject && deckPanel.gameObject.activeSelf) {
			deckPanel.gameObject.SetActive(false);
		}
		if (showPanel != shopPanel.gameObject && shopPanel.gameObject.activeSelf) {
			shopPanel.gameObject.SetActive(false);
		}
		if (showPanel != gamePanel.gameObject && gamePanel.gameObject.activeSelf) {
			gamePanel.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Works like the overload above, with no panel exempted.
	/// </summary>
	private void NonShowPanel() {
		if (topPanel.gameObject.activeSelf) {
			topPanel.gameObject.SetActive(false);
		}
		if (resultPanel.gameObject.activeSelf) {
			resultPanel.gameObject.SetActive(false);
		}
		if (connectPanel.gameObject.activeSelf) {
			connectPanel.gameObject.SetActive(false);
		}
		if (missionPanel.gameObject.activeSelf) {
			missionPanel.gameObject.SetActive(false);
		}
		if (friendPanel.gameObject.activeSelf) {
			friendPanel.gameObject.SetActive(false);
		}
		if (deckPanel.gameObject.activeSelf) {
			deckPanel.gameObject.SetActive(false);
		}
		if (shopPanel.gameObject.activeSelf) {
			shopPanel.gameObject.SetActive(false);
		}
		if (gamePanel.gameObject.activeSelf) {
			gamePanel.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Passes the player's side and whether the opponent is a CPU on to the connect panel.
	/// </summary>
	public void ConnectedMasterOnConnect(bool isBlack, bool isCPU) {
		connectPanel.OnConnectedMaster(isBlack, isCPU);
	}
}
