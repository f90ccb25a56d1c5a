// Stands in for PUN classic's PhotonNetwork together with the Photon cloud: a game server inside the
// process with this one client. Connecting succeeds a frame later; rooms are created and joined by
// this client alone and nobody else ever joins (only an opponent a test plays through
// PhotonServerStandIn), so a random join always fails and the room list is empty. Callbacks go out
// on the frame loop, by method name, to every MonoBehaviour in the scene, as PUN sends them as
// messages.
using System;
using System.Collections.Generic;
using System.Reflection;
using ExitGames.Client.Photon;
using UnityEngine;

public static class PhotonNetwork
{
    private enum ServerState
    {
        Disconnected,
        Connecting,
        OnMaster,
        Joining,
        InRoom,
        Leaving,
        Disconnecting
    }

    private static ServerState state = ServerState.Disconnected;
    private static PhotonPlayer localPlayer = new PhotonPlayer(true, 1, string.Empty);
    private static Room currentRoom;
    private static readonly List<PhotonPlayer> others = new List<PhotonPlayer>();
    private static string playerNameField = string.Empty;
    private static readonly Dictionary<string, MethodInfo> callbackMethods = new Dictionary<string, MethodInfo>();

    static PhotonNetwork()
    {
        PlayerLoop.OnReset += PhotonServerStandIn.Reset;
    }

    public static AuthenticationValues AuthValues { get; set; }
    public static bool offlineMode { get; set; }
    public static bool autoJoinLobby { get; set; } = true;
    public static bool EnableLobbyStatistics { get; set; }
    public static float BackgroundTimeout { get; set; } = 60f;
    public static string gameVersion { get; private set; }

    public static string playerName
    {
        get { return playerNameField; }
        set { playerNameField = value ?? string.Empty; }
    }

    public static PhotonPlayer player
    {
        get { return localPlayer; }
    }

    public static Room room
    {
        get { return state == ServerState.InRoom || state == ServerState.Leaving ? currentRoom : null; }
    }

    public static bool isMasterClient
    {
        get { return room != null; }
    }

    public static PhotonPlayer[] otherPlayers
    {
        get { return room != null ? others.ToArray() : new PhotonPlayer[0]; }
    }

    public static bool connecting
    {
        get { return state == ServerState.Connecting; }
    }

    public static bool connected
    {
        get { return state == ServerState.OnMaster || state == ServerState.Joining || state == ServerState.InRoom || state == ServerState.Leaving; }
    }

    public static bool connectedAndReady
    {
        get { return state == ServerState.OnMaster || state == ServerState.InRoom; }
    }

    public static ConnectionState connectionState
    {
        get
        {
            switch (state)
            {
                case ServerState.Disconnected: return ConnectionState.Disconnected;
                case ServerState.Connecting: return ConnectionState.Connecting;
                case ServerState.Disconnecting: return ConnectionState.Disconnecting;
                default: return ConnectionState.Connected;
            }
        }
    }

    public static List<TypedLobbyInfo> LobbyStatistics
    {
        get
        {
            List<TypedLobbyInfo> list = new List<TypedLobbyInfo>();
            if (EnableLobbyStatistics && connected)
            {
                TypedLobbyInfo info = new TypedLobbyInfo();
                info.PlayerCount = 1;
                info.RoomCount = room != null ? 1 : 0;
                list.Add(info);
            }
            return list;
        }
    }

    public static RoomInfo[] GetRoomList()
    {
        return new RoomInfo[0];
    }

    public static bool ConnectUsingSettings(string version)
    {
        if (state != ServerState.Disconnected)
        {
            Debug.LogWarning("ConnectUsingSettings ignored: the client is " + state + ", not disconnected.");
            return false;
        }
        gameVersion = version;
        state = ServerState.Connecting;
        PlayerLoop.Post(() =>
        {
            if (state != ServerState.Connecting)
            {
                return;
            }
            // The server takes the user id the client brings, or gives it a fresh one.
            localPlayer.userId = AuthValues != null && !string.IsNullOrEmpty(AuthValues.UserId) ? AuthValues.UserId : Guid.NewGuid().ToString();
            if (AuthValues != null)
            {
                AuthValues.UserId = localPlayer.userId;
            }
            state = ServerState.OnMaster;
            SendCallback("OnConnectedToPhoton");
            ArriveOnMaster();
        });
        return true;
    }

    public static void Disconnect()
    {
        if (state == ServerState.Disconnected || state == ServerState.Disconnecting)
        {
            return;
        }
        state = ServerState.Disconnecting;
        PlayerLoop.Post(() =>
        {
            bool wasInRoom = currentRoom != null;
            currentRoom = null;
            others.Clear();
            state = ServerState.Disconnected;
            if (wasInRoom)
            {
                SendCallback("OnLeftRoom");
            }
            SendCallback("OnDisconnectedFromPhoton");
        });
    }

    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers, MatchmakingMode matchingType, TypedLobby typedLobby, string sqlLobbyFilter, string[] expectedUsers = null)
    {
        if (!CanEnterRoom("JoinRandomRoom"))
        {
            return false;
        }
        // The request is on its way to the master server; the client stays ready until the answer.
        PlayerLoop.Post(() =>
        {
            if (state != ServerState.OnMaster || RejectWhenFull())
            {
                return;
            }
            // No other client ever opens a room.
            SendCallback("OnPhotonRandomJoinFailed", new object[] { new object[] { (short)1, "no open room to join" } });
        });
        return true;
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        return EnterOwnRoom("CreateRoom", roomName, roomOptions);
    }

    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        return EnterOwnRoom("JoinOrCreateRoom", roomName, roomOptions);
    }

    public static bool JoinRoom(string roomName)
    {
        if (!CanEnterRoom("JoinRoom"))
        {
            return false;
        }
        PlayerLoop.Post(() =>
        {
            if (state != ServerState.OnMaster || RejectWhenFull())
            {
                return;
            }
            // A room lives only while a player is in it, and this client is the only player.
            SendCallback("OnPhotonJoinRoomFailed", new object[] { new object[] { (short)2, "no room of that name" } });
        });
        return true;
    }

    public static bool LeaveRoom()
    {
        if (state != ServerState.InRoom)
        {
            Debug.LogWarning("PhotonNetwork.LeaveRoom() called while not in a room. State: " + state);
            return false;
        }
        state = ServerState.Leaving;
        PlayerLoop.Post(() =>
        {
            if (state != ServerState.Leaving)
            {
                return;
            }
            currentRoom = null;
            others.Clear();
            state = ServerState.Joining;
            SendCallback("OnLeftRoom");
            // Back from the game server to the master server, one frame later.
            PlayerLoop.Post(() =>
            {
                if (state != ServerState.Joining)
                {
                    return;
                }
                state = ServerState.OnMaster;
                ArriveOnMaster();
            });
        });
        return true;
    }

    private static bool EnterOwnRoom(string operation, string roomName, RoomOptions roomOptions)
    {
        if (!CanEnterRoom(operation))
        {
            return false;
        }
        PlayerLoop.Post(() =>
        {
            if (state != ServerState.OnMaster || RejectWhenFull())
            {
                return;
            }
            currentRoom = new Room(string.IsNullOrEmpty(roomName) ? Guid.NewGuid().ToString() : roomName, roomOptions);
            state = ServerState.InRoom;
            SendCallback("OnCreatedRoom");
            SendCallback("OnJoinedRoom");
        });
        return true;
    }

    private static bool CanEnterRoom(string operation)
    {
        if (state != ServerState.OnMaster)
        {
            Debug.LogError(operation + " failed. Client is not on the master server or not ready for calls. State: " + state);
            return false;
        }
        return true;
    }

    private static void ArriveOnMaster()
    {
        if (autoJoinLobby)
        {
            SendCallback("OnJoinedLobby");
            SendCallback("OnReceivedRoomListUpdate");
        }
        else
        {
            SendCallback("OnConnectedToMaster");
        }
    }

    private static bool RejectWhenFull()
    {
        if (!PhotonServerStandIn.Full)
        {
            return false;
        }
        SendCallback("OnPhotonMaxCccuReached");
        LoseConnection(DisconnectCause.MaxCcuReached);
        return true;
    }

    internal static void LoseConnection(DisconnectCause cause)
    {
        if (state == ServerState.Disconnected)
        {
            return;
        }
        bool wasInRoom = currentRoom != null;
        currentRoom = null;
        others.Clear();
        state = ServerState.Disconnected;
        SendCallback("OnConnectionFail", new object[] { cause });
        if (wasInRoom)
        {
            SendCallback("OnLeftRoom");
        }
        SendCallback("OnDisconnectedFromPhoton");
    }

    internal static void ResetState()
    {
        state = ServerState.Disconnected;
        currentRoom = null;
        others.Clear();
        localPlayer = new PhotonPlayer(true, 1, string.Empty);
        AuthValues = null;
        playerNameField = string.Empty;
        offlineMode = false;
        autoJoinLobby = true;
        EnableLobbyStatistics = false;
    }

    internal static void AddOtherPlayer(PhotonPlayer other)
    {
        others.Add(other);
        currentRoom.playerCount = 1 + others.Count;
        SendCallback("OnPhotonPlayerConnected", new object[] { other });
    }

    internal static void RemoveOtherPlayer(PhotonPlayer other)
    {
        others.Remove(other);
        currentRoom.playerCount = 1 + others.Count;
        SendCallback("OnPhotonPlayerDisconnected", new object[] { other });
    }

    internal static void SendCallbackNextFrame(string methodName, object[] args)
    {
        PlayerLoop.Post(() => SendCallback(methodName, args));
    }

    /// <summary>
    /// Calls the named method on every MonoBehaviour of the active objects; a method without
    /// parameters is called without the arguments.
    /// </summary>
    internal static void SendCallback(string methodName, object[] args = null)
    {
        if (args == null)
        {
            args = new object[0];
        }
        foreach (MonoBehaviour behaviour in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            if (!behaviour)
            {
                continue;
            }
            MethodInfo method = FindCallback(behaviour.GetType(), methodName);
            if (method == null)
            {
                continue;
            }
            int parameterCount = method.GetParameters().Length;
            if (parameterCount != 0 && parameterCount != args.Length)
            {
                continue;
            }
            try
            {
                method.Invoke(behaviour, parameterCount == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.ToString());
            }
        }
    }

    private static MethodInfo FindCallback(Type type, string methodName)
    {
        string key = type.FullName + "." + methodName;
        MethodInfo found;
        if (callbackMethods.TryGetValue(key, out found))
        {
            return found;
        }
        // The most derived declaration wins, so a method that hides the base one is the one called.
        for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (m.Name == methodName)
                {
                    found = m;
                    break;
                }
            }
            if (found != null)
            {
                break;
            }
        }
        callbackMethods[key] = found;
        return found;
    }
}

/// <summary>
/// What only a test may change on the stand-in server: a full server, a dropped connection, an
/// opponent that a test plays by hand (joins this client's room, sends its moves, leaves), a
/// clean start.
/// </summary>
public static class PhotonServerStandIn
{
    /// <summary>While true, entering a room answers that the server is full and disconnects.</summary>
    public static bool Full;

    /// <summary>
    /// Another client as the server knows it: the user id it brought and the rating it published
    /// on connecting.
    /// </summary>
    public static PhotonPlayer OtherClient(string name, string userId, int rating)
    {
        PhotonPlayer other = new PhotonPlayer(false, 2, name);
        other.userId = userId;
        other.customProperties["rating"] = rating;
        return other;
    }

    /// <summary>The other client joins the room this client is in.</summary>
    public static void OpponentJoins(PhotonPlayer opponent)
    {
        PhotonNetwork.AddOtherPlayer(opponent);
    }

    public static void OpponentLeaves(PhotonPlayer opponent)
    {
        PhotonNetwork.RemoveOtherPlayer(opponent);
    }

    /// <summary>
    /// The opponent's PunTurnManager sends a move and begins the next turn, as PhotonBattleManager's
    /// MakeTurn* do on that side; it arrives on the next frame, after what this client sent before.
    /// </summary>
    public static void OpponentMoves(PhotonPlayer opponent, object move, bool finished)
    {
        PlayerLoop.Post(() =>
        {
            foreach (PunTurnManager turnManager in UnityEngine.Object.FindObjectsOfType<PunTurnManager>())
            {
                turnManager.ReceiveMove(opponent, move, finished);
            }
        });
    }

    public static void DropConnection()
    {
        PhotonNetwork.LoseConnection(DisconnectCause.DisconnectByServerTimeout);
    }

    public static void Reset()
    {
        Full = false;
        PhotonNetwork.ResetState();
    }
}
