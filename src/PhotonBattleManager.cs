/*
 * Drives an online match over Photon's PunTurnManager, using turn numbers as a handshake before
 * play. The master client sends its initialize message at turn 0, the other client answers at turn
 * 1, their profile images follow at turns 2 and 3, and at turn 4 both sides start the game after a
 * two-second wait. Every Make method sends a JSON message built by OnlineDataUtility and then
 * advances the turn, and OnPlayerMove and OnPlayerFinished decode incoming messages by turn number
 * and sender. When a player is alone in a room, a five-second timer held in timerCoroutine falls
 * back to a CPU battle, and each path that matches, cancels or switches to CPU stops that timer.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

[Serializable]
public class PhotonBattleManager : Photon.PunBehaviour, IPunTurnManagerCallbacks
{
    static private PhotonBattleManager manager;
    private PunTurnManager turnManager;
    private Coroutine timerCoroutine;
    /// <summary>
    /// Finds the component under the object tagged Manager on first use and caches it in the static
    /// field.
    /// </summary>
    static public PhotonBattleManager Instance()
    {
        if (manager == null)
        {
            manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<PhotonBattleManager>();
        }
        return manager;
    }

    public void Start()
    {
        this.turnManager = this.gameObject.AddComponent<PunTurnManager>();
        this.turnManager.TurnManagerListener = this;
        // Turn length handed to PunTurnManager, in seconds (five minutes).
        this.turnManager.TurnDuration = 300f;
    }

    /// <summary>
    /// Only the master client sends the opening initialize message, always as black; the other
    /// client just marks its own player as not black and waits for OnTurnBegins(1).
    /// </summary>
    public void StartTurn(bool isBlack)
    {
        if (PhotonNetwork.isMasterClient)
        {
            GameManager.Instance().gameSetting.OnlineInitialize(true);
            this.MakeInitialize(true);
        }
        else
        {
            GameManager.Instance().playerSetting.SetPlayerColor(false);
        }
    }

    public void MakeIcon(bool isBlack)
    {
        Texture2D userImageTexture = UserInfoManager.Instance().profileSmallImageTexture;
        Debug.Log("MakeIcon : " + userImageTexture.GetRawTextureData().Length);
        string jsonImage = OnlineDataUtility.CreateSendMessageImage(userImageTexture);

        // The move is sent before BeginTurn so it carries the current turn number; the master
        // sends its image at turn 2 and the other client at turn 3, which is how OnPlayerMove
        // tells the two images apart.
        this.turnManager.SendMove(jsonImage, false);
        this.turnManager.BeginTurn();
    }

    public void MakeInitialize(bool isBlack)
    {
        string jsonInitialize = OnlineDataUtility.CreateSendMessageInitialize(isBlack);

        this.turnManager.SendMove(jsonInitialize, false);
        this.turnManager.BeginTurn();
    }

    public void MakeTurnGiveup()
    {
        string jsonTurnGiveup = OnlineDataUtility.CreateSendMessageTurnGiveup();

        // The true flag marks this as the sender's final move, so the other side receives it
        // through OnPlayerFinished rather than OnPlayerMove.
        this.turnManager.SendMove(jsonTurnGiveup, true);
        this.turnManager.BeginTurn();
    }

    public void MakeTurnTimeup()
    {
        string jsonTurnTimeup = OnlineDataUtility.CreateSendMessageTurnTimeup();
        this.turnManager.SendMove(jsonTurnTimeup, true);
        this.turnManager.BeginTurn();
    }

    public void MakeTurnSkill(SkillInfo skillInfo)
    {
        string jsonTurnSkill = OnlineDataUtility.CreateSendMessageTurnSkill(skillInfo);
        this.turnManager.SendMove(jsonTurnSkill, false);
        this.turnManager.BeginTurn();
    }

    public void MakeTurnBlock(int index, int x, int y, Block.Direction direction, BlockCardTypeInfo nextType, int leftBlockNumber)
    {
        string jsonTurnBlock = OnlineDataUtility.CreateSendMessageTurnBlock(index, x, y, direction, nextType);
        // The placement is sent as final only when the sender has no blocks left; for example,
        // leftBlockNumber 0 makes it final, while 2 keeps it a normal move.
        this.turnManager.SendMove(jsonTurnBlock, leftBlockNumber <= 0);
        this.turnManager.BeginTurn();
    }

    public void FinishTurn(int index, int x, int y, Block.Direction direction, BlockShapeTypeInfo nextType)
    {
        Debug.Log("FinishTurn");
    }

    public void OnEndTurn()
    {
        Debug.Log("OnEndTurn");
    }

    public void OnTurnBegins(int turn)
    {
        ClipboardManager.Instance().AddTextWithTime("Called OnTurnBegins ,isMaster=" + PhotonNetwork.isMasterClient + " ,turn = " + turn);

        // Turn 1 means a second player has joined and the handshake is under way, so the CPU
        // fallback timer started in OnJoinedRoom is no longer needed.
        if (turn == 1 && timerCoroutine != null)
        {
            StopCoroutine(timerCoroutine);
            timerCoroutine = null;
        }

        if (!PhotonNetwork.isMasterClient && turn == 1)
        {
            GameManager.Instance().gameSetting.OnlineInitialize(false);

            // is not master / make initial info
            this.MakeInitialize(false);
        }

        if (PhotonNetwork.isMasterClient && turn == 2)
        {
            Debug.Log("MakeIcon2");
            this.MakeIcon(true);
        }

        if (!PhotonNetwork.isMasterClient && turn == 3)
        {
            Debug.Log("MakeIcon3");
            this.MakeIcon(false);
        }

        // Both images have been exchanged by now, so matching ends and the game start is
        // scheduled; the coroutine is stored in PhotonMatchingManager so PhotonConnectManager can
        // stop it if the opponent leaves during the wait.
        if (turn == 4)
        {
            PhotonMatchingManager.Instance().IsOnMatching = false;
            PhotonMatchingManager.Instance().IsOnlineGameReadyAfterMatching = true;
            ModeManager.Instance().ConnectedMasterOnConnect(PhotonNetwork.isMasterClient, false);
            PhotonMatchingManager.Instance().onlineCoroutine = StartCoroutine(OnlineGameStart());
        }
    }

    /// <summary>
    /// Wait 2 seconds after get enough Photon infomations. And set online game setting.
    /// </summary>
    /// <returns></returns>
    IEnumerator OnlineGameStart()
    {
        ClipboardManager.Instance().AddTextWithTime("Called OnlineGameStart");
        // During this wait IsOnlineGameReadyAfterMatching stays true, which sends a disconnect
        // down PhotonConnectManager's early-leave path; clearing it afterwards switches
        // disconnects to the in-game handling.
        yield return new WaitForSeconds(2.0f);
        PhotonMatchingManager.Instance().IsOnlineGameReadyAfterMatching = false;
        ClipboardManager.Instance().AddTextWithTime("Called OnlineGameStart Impl");

        // all players make initialize and receive other one's initialize
        GameManager.Instance().gameSetting.OnlineGameStart(PhotonNetwork.isMasterClient);
        ModeManager.Instance().SetMode(ModeManager.Mode.Game);
        GameManager.Instance().ShowFirstPlayerBonus();
    }

    public void OnTurnCompleted(int turn)
    {
        Debug.Log("OnTurnCompleted: " + turn);
        this.OnEndTurn();
    }

    private void PlayerSetting()
    {
        PhotonPlayer localPlayer = PhotonNetwork.player;
        // Needs the opponent in the room and both players' rating properties, which
        // PhotonConnectManager publishes on connecting to the master; int.Parse throws if a rating
        // string is not numeric.
        PhotonPlayer otherPlayer = PhotonNetwork.otherPlayers[0];
        string ratingStr = localPlayer.customProperties["rating"].ToString();
        string otherRatingStr = otherPlayer.customProperties["rating"].ToString();
        GameManager.Instance().playerSetting.SetPlayerInfo(localPlayer.name, localPlayer.userId, int.Parse(ratingStr), true);
        GameManager.Instance().playerSetting.SetPlayerInfo(otherPlayer.name, otherPlayer.userId, int.Parse(otherRatingStr), false);
    }

    public void OnPlayerMove(PhotonPlayer photonPlayer, int turn, object move)
    {
        ClipboardManager.Instance().AddTextWithTime("Called OnPlayerMove ** turn = " + turn);

        // Player info is set once, when the second initialize message arrives at turn 1;
        // spectators skip this step.
        if (ModeManager.Instance().GetMode() != ModeManager.Mode.Watching && turn == 1)
        {
            this.PlayerSetting();
        }

        if (turn == 0 || turn == 1)
        {
            // Initialize message of each player
            bool isBlack = (turn == 0);
            OnlineDataUtility.ParseAndProccessMessageInitialize((string)move, isBlack);

            // For a spectator the white initialize message is the last one needed, so playback of
            // the watched game starts here.
            if (!isBlack && ModeManager.Instance().GetMode() == ModeManager.Mode.Watching)
            {
                WatchingManager.Instance().StartWatching();
            }
        }
        else if (turn == 2 || turn == 3)
        {
            // Initialize images to display
            bool isBlack = (turn == 2);
            OnlineDataUtility.ParseAndProccessMessageImage((string)move, isBlack);
        }
        else
        {
            // A spectator has no side of its own, so the mover's color comes from comparing the
            // sender id with the player that playerSetting returns for Player1IsBlack().
            if(ModeManager.Instance().GetMode() == ModeManager.Mode.Watching)
            {
                bool isBlack = photonPlayer.userId == GameManager.Instance().playerSetting.GetPlayer(GameManager.Instance().playerSetting.Player1IsBlack()).PlayerId;
                OnlineDataUtility.ParseAndProccessMessageTurn((string)move, isBlack);
                return;
            }

            // Each client also receives its own moves; those are skipped, and the opponent's moves
            // are processed as the side opposite Player1.
            if (UserInfoManager.Instance().GetUserId() != photonPlayer.userId)
            {
                bool isBlack = !GameManager.Instance().playerSetting.Player1IsBlack();
                OnlineDataUtility.ParseAndProccessMessageTurn((string)move, isBlack);
            }
        }
    }

    public void OnPlayerFinished(PhotonPlayer photonPlayer, int turn, object move)
    {
        Debug.Log(string.Format("OnTurnFinished: {0} turn: {1} action: {2}", photonPlayer, turn, move));
        if (UserInfoManager.Instance().GetUserId() != photonPlayer.userId)
        {
            // As in OnPlayerMove, a spectator takes the side from the sender.
            bool isBlack = ModeManager.Instance().GetMode() == ModeManager.Mode.Watching
                ? photonPlayer.userId == GameManager.Instance().playerSetting.GetPlayer(GameManager.Instance().playerSetting.Player1IsBlack()).PlayerId
                : !GameManager.Instance().playerSetting.Player1IsBlack();
            OnlineDataUtility.ParseAndProccessMessageTurn((string)move, isBlack);
        }
    }

    public void OnTurnTimeEnds(int turn)
    {
        Debug.Log("OnTurnTimeEnds: Calling OnTurnCompleted");
    }

    public override void OnPhotonMaxCccuReached()
    {
        ClipboardManager.Instance().AddTextWithTime("Called OnPhotonMaxCccuReached");
        if (timerCoroutine != null)
        {
            StopCoroutine(timerCoroutine);
            timerCoroutine = null;
        }

        // A full server leads to a CPU battle only while still in Connect mode and not in a friend
        // battle; otherwise the timer is stopped and nothing else happens.
        if (ModeManager.Instance().GetMode() == ModeManager.Mode.Connect && !GameManager.Instance().isFriendBattle)
        {
            CPUBattleManager.Instance().CPUBattleStart();
        }
    }

    public void CPUGameStart()
    {
        ClipboardManager.Instance().AddTextWithTime("Call CPUGameStart");
        if (timerCoroutine != null)
        {
            StopCoroutine(timerCoroutine);
            timerCoroutine = null;
        }

        PhotonMatchingManager.Instance().IsOnMatching = false;
        PhotonMatchingManager.Instance().LeaveRoom(false);

        if (!GameManager.Instance().isFriendBattle)
        {
            CPUBattleManager.Instance().CPUBattleStart();
        }
    }

    private IEnumerator CPUTimer()
    {
        DateTime startTime = DateTime.Now;
        while(true)
        {
            var current = DateTime.Now;
            // Measures wall-clock time with DateTime.Now, checked once per frame, so the wait
            // lasts just over five seconds regardless of frame rate.
            if ((current - startTime).TotalSeconds > 5)
            {
                break;
            }
            yield return null;
        }

        Debug.Log("Start CPU Battle");
        PhotonMatchingManager.Instance().IsOnMatching = false;
        PhotonMatchingManager.Instance().LeaveRoom(true);
    }

    public override void OnJoinedRoom()
    {
        ClipboardManager.Instance().AddTextWithTime("Called OnJoinedRoom ** playerCount = " + PhotonNetwork.room.playerCount + ", isMaster=" + PhotonNetwork.player.isMasterClient);

        if (PhotonNetwork.room.playerCount == 2)
        {
            // Turn 0 means the handshake has not started; joining a room that is already past it
            // does not restart it.
            if (this.turnManager.Turn == 0)
            {
                this.StartTurn(false);
            }
        }
        else if(PhotonNetwork.room.playerCount == 1)
        {
            Debug.Log("Waiting for another player");
            if (timerCoroutine != null)
            {
                StopCoroutine(timerCoroutine);
                timerCoroutine = null;
            }

            // Friend battles wait for the friend with no CPU fallback; other matches get a fresh
            // five-second timer, with any earlier one stopped first so only one runs.
            if (!GameManager.Instance().isFriendBattle)
            {
                timerCoroutine = StartCoroutine(CPUTimer());
            }
        }
    }

    public void CancelGame()
    {
        ClipboardManager.Instance().AddTextWithTime("CancelGame");
        PhotonMatchingManager.Instance().IsOnMatching = false;
        PhotonMatchingManager.Instance().LeaveRoom(false);
        if (timerCoroutine != null)
        {
            StopCoroutine(timerCoroutine);
            timerCoroutine = null;
        }
    }

    public override void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        Debug.Log("Other player arrived");
        ClipboardManager.Instance().AddTextWithTime("Called OnPhotonPlayerConnected ** playerCount = " + PhotonNetwork.room.playerCount + "newPlayer=" + newPlayer.name + ", isMaster=" + newPlayer.isMasterClient);
        // On the master this sends the opening initialize message; OnJoinedRoom handles the client
        // whose join filled the room.
        if (PhotonNetwork.room.playerCount == 2 && this.turnManager.Turn == 0)
        {
            // when the room has two players, start the first turn (later on, joining players won't trigger a turn)
            this.StartTurn(true);
        }
    }
}
