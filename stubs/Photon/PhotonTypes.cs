// Stands in for the PUN classic (1.x) value types: PhotonPlayer, RoomInfo, Room, RoomOptions,
// TypedLobby, TypedLobbyInfo, AuthenticationValues and the enums the scripts name.
using System.Collections.Generic;
using ExitGames.Client.Photon;

public enum ConnectionState
{
    Disconnected,
    Connecting,
    Connected,
    Disconnecting,
    InitializingApplication
}

public enum DisconnectCause
{
    DisconnectByServerUserLimit,
    ExceptionOnConnect,
    DisconnectByServerTimeout,
    DisconnectByServerLogic,
    Exception,
    InvalidAuthentication,
    MaxCcuReached,
    InvalidRegion,
    DisconnectByClientTimeout
}

public enum LobbyType : byte
{
    Default = 0,
    SqlLobby = 2,
    AsyncRandomLobby = 3
}

public enum MatchmakingMode : byte
{
    FillRoom = 0,
    SerialMatching = 1,
    RandomMatching = 2
}

public class AuthenticationValues
{
    public string UserId { get; set; }
}

public class TypedLobby
{
    public string Name;
    public LobbyType Type;

    public TypedLobby()
    {
        Name = string.Empty;
        Type = LobbyType.Default;
    }

    public TypedLobby(string name, LobbyType type)
    {
        Name = name;
        Type = type;
    }
}

public class TypedLobbyInfo : TypedLobby
{
    public int PlayerCount;
    public int RoomCount;
}

public class RoomOptions
{
    public byte MaxPlayers;
    public bool PublishUserId;
    public Hashtable CustomRoomProperties;
    public string[] CustomRoomPropertiesForLobby = new string[0];
}

public class PhotonPlayer
{
    public readonly bool isLocal;
    public readonly int ID;
    private string nameField;

    public PhotonPlayer(bool isLocal, int actorID, string name)
    {
        this.isLocal = isLocal;
        ID = actorID;
        nameField = name;
        customProperties = new Hashtable();
    }

    public string name
    {
        get { return isLocal ? PhotonNetwork.playerName : nameField; }
        set { nameField = value; }
    }

    public string userId { get; internal set; }

    public Hashtable customProperties { get; internal set; }

    public bool isMasterClient
    {
        // A remote player is never master client in this stub, while in PUN the master client can
        // be any player in the room.
        get { return isLocal && PhotonNetwork.isMasterClient; }
    }

    /// <summary>
    /// expectedValues and webForward are ignored here, while PUN uses them for a compare-and-set
    /// check and for webhook forwarding.
    /// </summary>
    public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
    {
        if (propertiesToSet == null)
        {
            return;
        }
        foreach (KeyValuePair<object, object> pair in propertiesToSet)
        {
            if (pair.Value == null)
            {
                customProperties.Remove(pair.Key);
            }
            else
            {
                customProperties[pair.Key] = pair.Value;
            }
        }
        if (PhotonNetwork.room != null)
        {
            PhotonNetwork.SendCallbackNextFrame("OnPhotonPlayerPropertiesChanged", new object[] { new object[] { this, propertiesToSet } });
        }
    }

    public override string ToString()
    {
        return "#" + ID.ToString("00") + " '" + name + "'";
    }
}

public class RoomInfo
{
    public RoomInfo(string roomName, Hashtable properties)
    {
        name = roomName;
        customProperties = properties != null ? new Hashtable(properties) : new Hashtable();
    }

    public string name { get; private set; }

    public Hashtable customProperties { get; private set; }

    public byte maxPlayers { get; internal set; }

    public int playerCount { get; internal set; }
}

public class Room : RoomInfo
{
    internal Room(string roomName, RoomOptions options) : base(roomName, options != null ? options.CustomRoomProperties : null)
    {
        maxPlayers = options != null ? options.MaxPlayers : (byte)0;
        // playerCount starts at 1, counting only the local player, while PUN's value follows the
        // players who are actually in the room.
        playerCount = 1;
    }

    /// <summary>
    /// As with players, expectedValues and webForward are ignored here, unlike in PUN.
    /// </summary>
    public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
    {
        foreach (KeyValuePair<object, object> pair in propertiesToSet)
        {
            if (pair.Value == null)
            {
                customProperties.Remove(pair.Key);
            }
            else
            {
                customProperties[pair.Key] = pair.Value;
            }
        }
        PhotonNetwork.SendCallbackNextFrame("OnPhotonCustomRoomPropertiesChanged", new object[] { propertiesToSet });
    }
}
