/*
 * Runs Photon matchmaking for online battles: random joins filtered by rating in an SQL lobby,
 * friend battles in rooms whose names both friends compute alike, and the responses to Photon's
 * room callbacks. JoinRoom() sets IsOnMatching and searches for a room whose rating falls in a
 * window around the player's rating. If no room matches, OnPhotonRandomJoinFailed creates a
 * two-player room that carries the player's rating so others can find it. OnLeftRoom checks
 * IsOnlineGameReadyAfterMatching, IsWaitCPUBattle and IsOnMatching in that order to choose what
 * starts next. PhotonTagList holds the property keys both sides share.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Timers;
using UnityEngine.UI;

public class PhotonMatchingManager : Photon.PunBehaviour
{
	/// <summary>
	/// Set to the room name in OnJoinedRoom and cleared on a failed join, on leaving and in Init.
	/// </summary>
	public string previousRoom;

	private static PhotonMatchingManager manager = null;

	/// <summary>
	/// Filled only by OnReceivedRoomListUpdate and null until the first update, so RoomList and
	/// RoomCount treat null as empty.
	/// </summary>
	private RoomInfo[] roomInfoArray;

	public bool IsOnMatching = false;

	public bool IsOnlineGameReadyAfterMatching = false;

	private bool ConnectInUpdate = true;
	// CPUバトル開始待ち状態かどうか
	public bool IsWaitCPUBattle = false;

	/// <summary>
	/// OnLeftRoom stops this through PhotonBattleManager, so it must be started on that component.
	/// </summary>
	public Coroutine onlineCoroutine;

	/// <summary>
	/// インスタンスを取得.
	/// </summary>
	public static PhotonMatchingManager Instance()
	{
		/* ゲームオブジェクトに貼られているこいつのコンポーネントを代入する */
		if (manager == null)
		{
			// The lookup runs only while nothing is cached; later calls return the stored
			// component.
			manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<PhotonMatchingManager>();
		}
		return manager;
	}

	/// <summary>
	/// ルームリストを返す.
	/// </summary>
	public List<RoomInfo> RoomList() {
		// Copies into a new list so callers never hold the cached array; the list is empty before
		// any update.
		var list = new List<RoomInfo>();

		// ゲーム一覧情報をリストに詰める
		if (roomInfoArray != null)
		{
			list.AddRange(roomInfoArray);
		}

		return list;

	}

	/// <summary>
	/// ルームの件数を取得する.
	/// </summary>
	public int RoomCount()
	{
		if (roomInfoArray == null)
		{
			return 0;
		}
		return roomInfoArray.Length;
	}

	/// <summary>
	/// プレイヤー数を取得する.
	/// </summary>
	public int PlayerCount()
	{
		int playerNum = 0;

		// Adds up the player counts of every lobby in the statistics, so the result is 0 when
		// there are no entries.
		foreach (TypedLobbyInfo info in PhotonNetwork.LobbyStatistics) {
			playerNum += info.PlayerCount;
		}

		return playerNum;
	}

	// ロビーから　コールバックを使用して部屋の情報を取得する
	/// <summary>
	/// ルームリストが送られてきた時のコールバック.
	/// </summary>
	public virtual void OnReceivedRoomListUpdate()
	{
		Debug.Log ("OnReceivedRoomListUpdate");

		// 最新の部屋情報を取得
		roomInfoArray = PhotonNetwork.GetRoomList();
		// 部屋が見つからなかったらその旨を表示
		if(roomInfoArray.Length == 0)
		{
			Debug.Log("ルームが一つもありません");
		}
	}
		
	/// <summary>
	/// ランダムルーム入室失敗のコールバック.
	/// </summary>
	public virtual void OnPhotonRandomJoinFailed(object[] codeAndMsg)
	{
		ClipboardManager.Instance().AddTextWithTime("Called OnPhotonRandomJoinFailed");
		// No random room available, so create one Pass null as the name to generate a random one (recommended since it is less likely to already exist)
		Debug.Log("OnPhotonRandomJoinFailed() was called by PUN. No random room available, so we create one. Calling: PhotonNetwork.CreateRoom(null, new RoomOptions() {maxPlayers = 4}, null);");
		// These values match the expected properties that JoinRandomRoom asks for, and the rating
		// under the SQL key is what other players' rating filter reads.
		ExitGames.Client.Photon.Hashtable customRoomProperty =  new ExitGames.Client.Photon.Hashtable();
		customRoomProperty.Add(PhotonTagList.JoinableAudience, false);
		customRoomProperty.Add(PhotonTagList.IsFriendBattle, false);
		customRoomProperty.Add(PhotonTagList.SQLLobbyRating, RatingManager.Instance().GetRating());
		string[] lobbyVisibleProperty = new string[] { PhotonTagList.JoinableAudience, PhotonTagList.IsFriendBattle, PhotonTagList.SQLLobbyRating };
		RoomOptions roomOption = new RoomOptions() 
		{
			MaxPlayers = 2, 
			PublishUserId = true,
			CustomRoomProperties = customRoomProperty,
			CustomRoomPropertiesForLobby = lobbyVisibleProperty
		};
		// Passing null lets the server choose the name, and using monotoneLobby puts the room
		// where rating-filtered joins search.
		PhotonNetwork.CreateRoom(null, roomOption, monotoneLobby);
	}

	/// <summary>
	/// ルーム入室失敗のコールバック.
	/// </summary>
	public override void OnPhotonJoinRoomFailed(object[] codeAndMsg)
	{
		ClipboardManager.Instance().AddTextWithTime("Called OnPhotonJoinRoomFailed " + codeAndMsg[0]);
		Debug.Log ("OnPhotonJoinRoomFailed()");
		// While matching is still active, a failed join starts a CPU game instead of leaving the
		// player waiting.
		previousRoom = null;
		if (IsOnMatching)
		{
			PhotonBattleManager.Instance().CPUGameStart();
		}
	}
	
	/// <summary>
	/// 入室できた時のコールバック.
	/// </summary>
	public override void OnJoinedRoom()
	{
		ClipboardManager.Instance().AddTextWithTime("Called OnJoinedRoom : " + PhotonNetwork.room.name + ", playerCount = " + PhotonNetwork.room.playerCount);
		Debug.Log ("OnJoinedRoom() called by PUN. Now this client is in a room. From here on, your game would be running. For reference, all callbacks are listed in enum: PhotonNetworkingMessage");
		Debug.Log("Joined room: "+PhotonNetwork.room.name);
		previousRoom = PhotonNetwork.room.name;
		Debug.Log("count : " + PhotonNetwork.room.playerCount);
		
		if (PhotonNetwork.room.playerCount == 2)
		{
		}
	}

	/// <summary>
	/// 退室完了時のコールバック.
	/// </summary>
	public override void OnLeftRoom()
	{
		ClipboardManager.Instance().AddTextWithTime("Called OnLeftRoom ");
		Debug.Log("OnLeftRoom()");
		// Used only by the last branch: 10 + 4 = 14 blocks left allows ConnectUp, but 0 or 16 does
		// not.
		int leftBlockTotal = GameManager.Instance().Player1.leftBlockNumber + GameManager.Instance().Player2.leftBlockNumber;

		// オンライン対戦マッチングが終わったあとに退室完了した場合
		// つまりは相手がやめた場合
		if (Instance().IsOnlineGameReadyAfterMatching)
		{
			Debug.Log ("Call ConnectUp IsOnlineGameReadyAfterMatching in OnPhotonPlayerDisconnected");
			// The flag is cleared before anything else, so a later leave does not repeat this
			// branch.
			Instance().IsOnlineGameReadyAfterMatching = false;
			if (Instance().onlineCoroutine != null)
			{
				PhotonBattleManager.Instance().StopCoroutine(Instance().onlineCoroutine);
				Instance().onlineCoroutine = null;
			}
			ModeManager.Instance().SetMode(ModeManager.Mode.Game);
			BoardManager.Instance().Initialize();
			GameManager.Instance().gameSetting.ConnectUp(GameManager.Instance().Player1.IsBlack);
			return;
		} else if (IsWaitCPUBattle)
		{
			ClipboardManager.Instance().AddTextWithTime("Call CPUBattleStart in OnLeftRoom ");
			// Cleared before starting the battle so it starts only once per LeaveRoom(true).
			IsWaitCPUBattle = false;
			CPUBattleManager.Instance().CPUBattleStart();
		} else if (IsOnMatching) { // マッチングキャンセル時に自分が抜けた場合の処理は、抜けた瞬間に呼び出す
			ClipboardManager.Instance().AddTextWithTime("Call CPUGameStart in OnLeftRoom ");
			PhotonBattleManager.Instance().CPUGameStart();
		} else if (GameManager.Instance().gameState != GameManager.GameState.NoGame && leftBlockTotal <= 15 && leftBlockTotal >= 1){
			ClipboardManager.Instance().AddTextWithTime("Call ConnectUp in OnLeftRoom ");
			GameManager.Instance().gameSetting.ConnectUp(GameManager.Instance().Player1.IsBlack);
		}
		previousRoom = null;
	}
		
	/// <summary>
	/// ルーム作成 / 入室.
	/// </summary>
	/// <param name="roomName">部屋名</param>
	public void JoinRoom(string roomName)
	{
		PhotonNetwork.JoinRoom(roomName);
	}

	/// <summary>
	/// フレンド対戦ルーム作成 / 入室.
	/// </summary>
	/// <param name="ids">friendsFirebaseIDs.</param>
	public void JoinRoomOnFriendBattle(GameManager.FriendBattleIDs ids)
	{
		string roomName = string.Empty;
		// Putting the smaller ID first gives both friends the same name: IDs "a1" and "b2" produce
		// "a1_b2" on either device.
		if (string.Compare(ids.selfFirebaseId, ids.friendFirebaseId) <= 0)
		{
			roomName = ids.selfFirebaseId + "_" + ids.friendFirebaseId;
		} else
		{
			roomName = ids.friendFirebaseId + "_" + ids.selfFirebaseId;
		}
		Debug.Log ("roomName : " + roomName);
		ExitGames.Client.Photon.Hashtable customRoomProperty =  new ExitGames.Client.Photon.Hashtable();
		customRoomProperty.Add(PhotonTagList.JoinableAudience, false);
		customRoomProperty.Add(PhotonTagList.IsFriendBattle, true);
		string[] lobbyVisibleProperty = new string[] { PhotonTagList.JoinableAudience, PhotonTagList.IsFriendBattle };
		// Whichever friend arrives first creates the room and the other joins it; no typed lobby
		// is given here, unlike the rating-matched calls that use monotoneLobby.
		PhotonNetwork.JoinOrCreateRoom(
			roomName: roomName,
			roomOptions: new RoomOptions() 
			{
				MaxPlayers = 2, 
				PublishUserId = true, 
				CustomRoomProperties = customRoomProperty, 
				CustomRoomPropertiesForLobby = lobbyVisibleProperty
			}, 
			typedLobby: null
		);
	}

	/// <summary>
	/// ルーム作成 / 入室.
	/// </summary>
	public void JoinRoom()
	{
		// The flags are reset before the search; IsOnMatching makes a failed join or a leave
		// during matching fall back to a CPU game.
		GameManager.Instance().gameSetting.isFinished = false;
		IsOnlineGameReadyAfterMatching = false;
		IsOnMatching = true;
		Debug.Log("Called PhotonNetwork.JoinRandomRoom");
		ExitGames.Client.Photon.Hashtable customRoomProperty =  new ExitGames.Client.Photon.Hashtable();
		customRoomProperty.Add(PhotonTagList.JoinableAudience, false);
		customRoomProperty.Add(PhotonTagList.IsFriendBattle, false);
		int playerRating = RatingManager.Instance().GetRating();
		// The window widens as rating rises: 500 gives 0 to 800, 2000 gives 1700 to 2300, 5000
		// gives 4500 to 5500 and 9000 gives 8000 to 10000.
		int lowerRating = playerRating >= 1000 ? playerRating - 300 : 0;
		if (playerRating > 8000) {
			lowerRating = playerRating - 1000;
		} else if (playerRating > 3000) {
			lowerRating = playerRating - 500;
		}
		int upperRating = playerRating + 300;
		if (playerRating > 8000) {
			upperRating = playerRating + 1000;
		} else if (playerRating > 3000) {
			upperRating = playerRating + 500;
		}
		// The bounds are exclusive, so for rating 2000 the filter reads "1700 < C0 AND C0 < 2300"
		// and a room rated exactly 1700 is skipped.
		string sqlCondition = lowerRating.ToString() + " < " + PhotonTagList.SQLLobbyRating + " AND " + PhotonTagList.SQLLobbyRating + " < " + upperRating.ToString();
		ClipboardManager.Instance().AddTextWithTime("Call JoinRandomRoom ");
		// Passing 0 for the player limit accepts any room size, and the expected properties keep
		// out friend-battle and audience rooms.
		PhotonNetwork.JoinRandomRoom(customRoomProperty, 0, MatchmakingMode.FillRoom, monotoneLobby, sqlCondition, null);
	}
		
	/// <summary>
	/// ルームを離れる.
	/// </summary>
	public void LeaveRoom(bool _isWaitCPUBattle = false)
	{
		ClipboardManager.Instance().AddTextWithTime("Call LeaveRoom " + _isWaitCPUBattle);
		Debug.Log ("OnlineManager : LeaveRoom");
		// Stored before leaving so that OnLeftRoom sees it when Photon reports the leave.
		IsWaitCPUBattle = _isWaitCPUBattle;
		PhotonNetwork.LeaveRoom();
		previousRoom = null;
	}

	/// <summary>
	/// 初期化を行う.
	/// </summary>
	public void Init()
	{
		IsWaitCPUBattle = false;
		previousRoom = null;
	}

	/// <summary>
	/// An SQL lobby type is what lets JoinRandomRoom apply the rating condition, and room creation
	/// shares it so the two meet.
	/// </summary>
	private static readonly TypedLobby monotoneLobby = new TypedLobby("MonotoneLobby", LobbyType.SqlLobby);
}

/// <summary>
/// Property key strings used for room properties and the lobby filter.
/// </summary>
public class PhotonTagList {
	public static string Player1Name = "Player1Name";
	public static string Player2Name = "Player2Name";
	public static string Player1Rating = "Player1Rating";
	public static string Player2Rating = "Player2Rating";
	public static string Player1Id = "Player1Id";
	public static string Player2Id = "Player2Id";
	public static string PlayerCount = "PlayerCount";
	public static string JoinableAudience = "JoinableAudience";
	public static string IsFriendBattle = "IsFriendBattle";
	/// <summary>
	/// Photon SQL lobbies can filter only on keys named C0 to C9, so the rating is stored under one
	/// of them.
	/// </summary>
	public static string SQLLobbyRating = "C0";
}
