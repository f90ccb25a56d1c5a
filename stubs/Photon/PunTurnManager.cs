// Stands in for PUN's turn-based utility scripts (PunTurnManager, IPunTurnManagerCallbacks): the turn
// number lives in the room's properties, BeginTurn raises it and every client hears OnTurnBegins when
// the change comes back; a move is sent to the others and echoed to this client's own listener at
// once; OnTurnTimeEnds fires when a turn outlasts TurnDuration.
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

public interface IPunTurnManagerCallbacks
{
    void OnTurnBegins(int turn);
    void OnTurnCompleted(int turn);
    void OnPlayerMove(PhotonPlayer player, int turn, object move);
    void OnPlayerFinished(PhotonPlayer player, int turn, object move);
    void OnTurnTimeEnds(int turn);
}

public class PunTurnManager : Photon.PunBehaviour
{
    private const string TurnPropertyKey = "turnNumber";

    public float TurnDuration;
    public IPunTurnManagerCallbacks TurnManagerListener;

    private readonly HashSet<PhotonPlayer> finishedPlayers = new HashSet<PhotonPlayer>();
    private float turnStartTime;
    private bool turnTimeEndReported;

    public int Turn
    {
        get
        {
            Room room = PhotonNetwork.room;
            if (room == null || room.customProperties[TurnPropertyKey] == null)
            {
                return 0;
            }
            return (int)room.customProperties[TurnPropertyKey];
        }
    }

    public bool IsFinishedByMe
    {
        get { return finishedPlayers.Contains(PhotonNetwork.player); }
    }

    public void BeginTurn()
    {
        Room room = PhotonNetwork.room;
        if (room == null)
        {
            Debug.LogWarning("BeginTurn() failed: not in a room.");
            return;
        }
        Hashtable turnProperty = new Hashtable();
        turnProperty[TurnPropertyKey] = Turn + 1;
        room.SetCustomProperties(turnProperty);
    }

    public void SendMove(object move, bool finished)
    {
        if (IsFinishedByMe)
        {
            Debug.LogWarning("SendMove ignored: this player has already finished the turn.");
            return;
        }
        Room room = PhotonNetwork.room;
        if (room == null)
        {
            Debug.LogWarning("SendMove() failed: not in a room.");
            return;
        }

        // The move goes to the others and comes back to this client's own listener.
        Deliver(PhotonNetwork.player, move, finished, room);
    }

    // A move reaches this client's listener: a finished move completes the turn once every player finished.
    private void Deliver(PhotonPlayer sender, object move, bool finished, Room room)
    {
        int turn = Turn;
        if (finished)
        {
            finishedPlayers.Add(sender);
            if (TurnManagerListener != null)
            {
                TurnManagerListener.OnPlayerFinished(sender, turn, move);
            }
            if (finishedPlayers.Count >= room.playerCount && TurnManagerListener != null)
            {
                TurnManagerListener.OnTurnCompleted(turn);
            }
        }
        else if (TurnManagerListener != null)
        {
            TurnManagerListener.OnPlayerMove(sender, turn, move);
        }
    }

    /// <summary>
    /// A move of another player in the room arrives; that player then begins the next turn.
    /// </summary>
    internal void ReceiveMove(PhotonPlayer sender, object move, bool finished)
    {
        Room room = PhotonNetwork.room;
        if (room == null)
        {
            return;
        }
        Deliver(sender, move, finished, room);
        BeginTurn();
    }

    public override void OnPhotonCustomRoomPropertiesChanged(Hashtable propertiesThatChanged)
    {
        if (!propertiesThatChanged.ContainsKey(TurnPropertyKey))
        {
            return;
        }
        finishedPlayers.Clear();
        turnStartTime = Time.time;
        turnTimeEndReported = false;
        if (TurnManagerListener != null)
        {
            TurnManagerListener.OnTurnBegins(Turn);
        }
    }

    private void Update()
    {
        if (Turn <= 0 || turnTimeEndReported || Time.time - turnStartTime < TurnDuration)
        {
            return;
        }
        turnTimeEndReported = true;
        if (TurnManagerListener != null)
        {
            TurnManagerListener.OnTurnTimeEnds(Turn);
        }
    }
}
