/*
 * Keeps this client connected to Photon and publishes its identity and rating once connected.
 * Update runs a first check after 0.3 seconds, then checks every second, and calls Connect
 * whenever the client is not connected and ready. Connect either starts a one-shot watchdog that
 * drops a connection stuck in the connecting state after three seconds, or configures
 * authentication and connects. When a player leaves, the handler uses flags kept in
 * PhotonMatchingManager to choose between ending the match start on the spot, falling back to a
 * CPU game, or calling ConnectUp for the side that left.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using CodeStage.AntiCheat.ObscuredTypes;

public class PhotonConnectManager : Photon.PunBehaviour
{
    static private PhotonConnectManager manager;
    const float InitTimeIntervalOnStart = 0.3f;
    const float CheckTimeInterval = 1.0f;
    const float ConnectingLimitTime = 3.0f;
    const string gameVersion = "1.0";

    private Coroutine checkConnectCoroutine;

    // Time left until the first connection check
    float timeleft = InitTimeIntervalOnStart;

    static public PhotonConnectManager Instance()
    {
        if (manager == null)
        {
            manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<PhotonConnectManager>();
        }
        return manager;
    }

    public bool CanBattle()
    {
        // True when Photon is ready, or when the internet is usable even if Photon is not.
        return this.IsConnecting() || ConnectManager.Instance().IsUsableInternet();
    }

    public bool CanBattleButCannotUsePhoton()
    {
        // True only when the internet works but Photon is not connected and ready.
        if (ConnectManager.Instance().IsUsableInternet())
        {
            if (this.IsConnecting())
            {
                return false;
            }
            else
            {
                Debug.Log("CanBattleButCannotUsePhoton");
                return true;
            }
        }
        return false;
    }

    public bool IsConnecting()
    {
        return PhotonNetwork.connectedAndReady;
    }

    public bool IsInRoom()
    {
        return (PhotonNetwork.room != null);
    }

    private IEnumerator CheckConnecting()
    {
        // After three seconds, a connection still in the connecting state is dropped so that a
        // later Update check can start over.
        yield return new WaitForSeconds(ConnectingLimitTime);

        if (PhotonNetwork.connecting)
        {
            Debug.Log("Disconnect");
            PhotonNetwork.Disconnect();
        }

        // Clearing the handle lets Connect start another watchdog later.
        checkConnectCoroutine = null;
    }

    public void Connect()
    {
        Debug.Log("OnlineConnectManager Connect : connected " + PhotonNetwork.connected + ", connecting " + PhotonNetwork.connecting + ", connectAndReady " + PhotonNetwork.connectedAndReady + ", " + PhotonNetwork.connectionState);

        // A connecting flag paired with a Disconnected state is treated as stale and falls through
        // to a new connection; any other attempt in progress only gets the watchdog, and the
        // method returns.
        if (PhotonNetwork.connecting)
        {
            if (PhotonNetwork.connectionState == ConnectionState.Disconnected)
            {
                Debug.Log("wwww");
            }
            else
            {
                if (checkConnectCoroutine == null)
                {
                    checkConnectCoroutine = StartCoroutine(CheckConnecting());
                }
                return;
            }
        }

        // Auth values are created once, and the user id is filled in only if one is already
        // stored; OnConnectedToMaster stores the id the server reports, so later connections reuse
        // it.
        if (PhotonNetwork.AuthValues == null)
        {
            PhotonNetwork.AuthValues = new AuthenticationValues();

            if (UserInfoManager.Instance().HasUserId())
            {
                PhotonNetwork.AuthValues.UserId = UserInfoManager.Instance().GetUserId();
            }
        }

        PhotonNetwork.offlineMode = false;
        PhotonNetwork.autoJoinLobby = false;
        PhotonNetwork.EnableLobbyStatistics = false;
        PhotonNetwork.playerName = UserInfoManager.Instance().GetUserName();
        PhotonNetwork.BackgroundTimeout = 5.0f;
        bool connected = PhotonNetwork.ConnectUsingSettings(gameVersion);
    }

    /// <summary>
    /// Called on the client when you have successfully joined a lobby.
    /// Handled the same way as a connection to the master server.
    /// </summary>
    public virtual void OnJoinedLobby()
    {
        ClipboardManager.Instance().AddTextWithTime("Called OnJoinedLobby");
        Debug.Log("OnJoinedLobby(). This client is connected and does get a room-list, which gets stored as PhotonNetwork.GetRoomList(). This script now calls: PhotonNetwork.JoinRandomRoom();");
        this.OnConnectedToMaster();
    }

    public virtual void OnConnectedToMaster()
    {
        ClipboardManager.Instance().AddTextWithTime("Called OnConnectedToMaster isMaster=" + PhotonNetwork.player.isMasterClient);
        Debug.Log("OnConnectedToMaster()," + IsConnecting());

        Debug.Log("UserID " + PhotonNetwork.player.userId);
        Debug.Log("UserName " + PhotonNetwork.player.name);

        if (UserInfoManager.Instance().GetUserId() != PhotonNetwork.player.userId)
        {
            UserInfoManager.Instance().SetUserId(PhotonNetwork.player.userId);
        }

        ExitGames.Client.Photon.Hashtable playerProperties = new ExitGames.Client.Photon.Hashtable();
        // PhotonBattleManager.PlayerSetting reads this rating key back from each player's custom
        // properties.
        playerProperties.Add("rating", RatingManager.Instance().GetRating());
        PhotonNetwork.player.SetCustomProperties(playerProperties);
    }

    public virtual void OnFailedToConnectToPhoton(DisconnectCause cause)
    {
        ClipboardManager.Instance().AddTextWithTime("Called OnFailedToConnectToPhoton " + cause);
        Debug.Log("OnFailedToConnectToPhoton : " + cause + "," + IsConnecting());
    }

    public virtual void OnDisconnectedFromPhoton()
    {
        ClipboardManager.Instance().AddTextWithTime("Called OnDisconnectedFromPhoton");
        Debug.Log("OnDisconnectedFromPhoton," + IsConnecting());
    }

    public virtual void OnConnectionFail(DisconnectCause cause)
    {
        ClipboardManager.Instance().AddTextWithTime("Called OnConnectionFail " + cause);
        Debug.Log("OnConnectionFail : " + cause + "," + IsConnecting());
    }

    void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        ClipboardManager.Instance().AddTextWithTime("Called OnPhotonPlayerDisconnected player = " + otherPlayer.name + ", isMaster = " + otherPlayer.isMasterClient);
        Debug.Log("OnPhotonPlayerDisconnected : " + otherPlayer.name);

        // The opponent left during the two-second wait before the online game starts: the pending
        // start is cancelled, the room is left and the board reset, then ConnectUp is called with
        // the opposite of Player1's color.
        if (PhotonMatchingManager.Instance().IsOnlineGameReadyAfterMatching)
        {
            Debug.Log("Call ConnectUp IsOnlineGameReadyAfterMatching in OnPhotonPlayerDisconnected");
            PhotonMatchingManager.Instance().IsOnlineGameReadyAfterMatching = false;
            if (PhotonMatchingManager.Instance().onlineCoroutine != null)
            {
                PhotonBattleManager.Instance().StopCoroutine(PhotonMatchingManager.Instance().onlineCoroutine);
                PhotonMatchingManager.Instance().onlineCoroutine = null;
            }
            PhotonMatchingManager.Instance().LeaveRoom(false);
            ModeManager.Instance().SetMode(ModeManager.Mode.Game);
            BoardManager.Instance().Initialize();
            GameManager.Instance().gameSetting.ConnectUp(!GameManager.Instance().Player1.IsBlack);
        }
        else
        {
            // With one block or fewer left between both players (for example 1 + 0), the leave is
            // ignored.
            if (GameManager.Instance().Player1.leftBlockNumber + GameManager.Instance().Player2.leftBlockNumber <= 1)
            {
                return;
            }

            // Still matching means no game has started, so this client moves to a CPU game.
            if (PhotonMatchingManager.Instance().IsOnMatching)
            {
                ClipboardManager.Instance().AddTextWithTime("Call CPUGameStart in OnPhotonPlayerDisconnected");
                PhotonBattleManager.Instance().CPUGameStart();
            }
            else
            {
                // Otherwise the leaving player is found by user id and ConnectUp gets that
                // player's color; an id that matches neither player does nothing.
                if (GameManager.Instance().Player1.PlayerId == otherPlayer.userId)
                {
                    ClipboardManager.Instance().AddTextWithTime("Call ConnectUp in OnPhotonPlayerDisconnected");
                    GameManager.Instance().gameSetting.ConnectUp(GameManager.Instance().Player1.IsBlack);
                }
                else if (GameManager.Instance().Player2.PlayerId == otherPlayer.userId)
                {
                    ClipboardManager.Instance().AddTextWithTime("Called ConnectUp in OnPhotonPlayerDisconnected");
                    GameManager.Instance().gameSetting.ConnectUp(GameManager.Instance().Player2.IsBlack);
                }
            }
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            Debug.Log("applicationWillResignActive or onPause");
        }
        else
        {
            Debug.Log("applicationDidBecomeActive or onResume :  connected " + PhotonNetwork.connected + ", connecting " + PhotonNetwork.connecting + ", connectAndReady " + PhotonNetwork.connectedAndReady + ", " + PhotonNetwork.connectionState);
        }
    }

    void OnEnable()
    {
        Debug.Log("OnlineManager OnEnable : " + PhotonNetwork.connecting);
    }

    // Update is called once per frame
    void Update()
    {
        // Update the remaining time
        timeleft -= Time.deltaTime;

        // When the interval has passed, reconnect if not connected
        if (timeleft <= 0.0f)
        {
            // The timer is reset before checking, so a failed Connect is retried a full interval
            // later rather than on every frame.
            timeleft = CheckTimeInterval;

            if (!IsConnecting())
            {
                this.Connect();
            }
        }
        else if(timeleft > CheckTimeInterval)
        {
            // Pulls any remaining time above one second down to one second, so the wait never
            // exceeds the check interval.
            timeleft = CheckTimeInterval;
        }
    }
}
