/*
 * Builds Realtime Database references for the tree the other classes use. Under users/{firebaseId}
 * are name, rate, money, facebook, friends/{firebaseId} and fb_friends/{facebookId}. Top-level
 * nodes are facebooks/{facebookId} mapping to a Firebase ID, fb_transit/{facebookId} holding an
 * old anonymous ID, friend_user_ids/{friendUserId} mapping to a Firebase ID, and versions. Every
 * getter starts from FirebaseDatabase.DefaultInstance.RootReference.
 */
using UnityEngine;
using Firebase;
using Firebase.Auth;
using Firebase.Database;

/**
 * ルート設定パス
 */
public class FirebasePath : MonoBehaviour {

	/**
	 * ユーザーデータパス
	 */
	public const string UserPath = "users";

	/**
	 * FeceboookIDパス
	 */
	public const string FacebookPath = "facebooks";

	/**
	 * バージョン
	 */
	public const string VersionPath = "versions";

	/**
	 * FB 移行情報パス
	 */
	public const string FbTransitPath = "fb_transit";

	/**
	 * ユーザーIDパス
	 */
	public const string FriendUserIdPath = "friend_user_ids";

	/**
	 * 名前
	 */
	public const string UserNamePath = "name";

	/**
	 * 段位
	 */
	public const string UserRatingPath = "rate";

	/**
	 * 削除中
	 */
	public const string DeleteFlag = "deleting";

	/**
	 * フレンドパス
	 */
	public const string UserFriendsPath = "friends";

	/**
	 * fbフレンドパス
	 */
	public const string UserFacebookFriendsPath = "fb_friends";

	/**
	 * Facebook IDパス
	 */
	public const string UserFacebookIdPath = "facebook";

	/**
	 * 所持金
	 */
	public const string ChargeMoneyPath = "money";

	/**
	 * iosバージョン
	 */
	public const string VersionIOSPath = "ios";

	/**
	 * androidバージョン
	 */
	public const string VersionAndroidPath = "android";

	/**
	 * Facebook ID参照
	 * @param facebookId fbfb変換のためのID
	 */
	public static DatabaseReference GetFacebookIdRef(string facebookId) {
		// Firebase keys may not contain '.', '#', '$', '[' or ']', so facebookId must be free of
		// those characters.
		return FirebaseDatabase.DefaultInstance.RootReference.Child (FacebookPath).Child(facebookId);
	}

	/**
	 * FB 移行情報参照
	 * @param facebookId fbトランジションのID
	 */
	public static DatabaseReference GetFbTransitRef(string facebookId) {
		return FirebaseDatabase.DefaultInstance.RootReference.Child (FbTransitPath).Child(facebookId);
	}

	/**
	 * ユーザーデータのルートパスを取得
	 */
	public static DatabaseReference GetUserRef() {
		return FirebaseDatabase.DefaultInstance.RootReference.Child (UserPath);
	}

	/**
	 * ユーザーデータユーザーIDを参照
	 */
	public static DatabaseReference GetUserIdRef(string firebaseId) {
		return FirebaseDatabase.DefaultInstance.RootReference.Child (UserPath).Child(firebaseId);
	}

	/**
	 * ユーザーフレンドパスを取得
	 */
	public static DatabaseReference GetUserFriendRef(string firebaseId, string friendFirebaseId) {
		// FirebaseIO writes the marker "u" or "f" here, and GetFriendsId reads only the keys under
		// this node.
		return FirebaseDatabase.DefaultInstance.RootReference
			.Child(UserPath)
				.Child(firebaseId)
					.Child(UserFriendsPath)
					    .Child(friendFirebaseId);
	}

	/**
	 * ユーザーFbフレンドパスを取得
	 */
	public static DatabaseReference GetUserFbFriendRef(string firebaseId, string friendFacebookId) {
		// Values here are true, and the key is a Facebook ID, not a Firebase ID.
		return FirebaseDatabase.DefaultInstance.RootReference
			.Child(UserPath)
				.Child(firebaseId)
					.Child(UserFacebookFriendsPath)
					    .Child(friendFacebookId);
	}

	/**
	 * Facebook IDを参照
	 */
	public static DatabaseReference GetUserFacebookIdRef(string firebaseId) {
		return FirebaseDatabase.DefaultInstance.RootReference
			.Child(UserPath)
				.Child(firebaseId)
					.Child(UserFacebookIdPath);
	}

	/**
	 * firebaseユーザーidを参照
	 */
	public static DatabaseReference GetFriendUserIdRef(string friendUserId) {
		return FirebaseDatabase.DefaultInstance.RootReference.Child (FriendUserIdPath).Child(friendUserId);
	}

	/**
	 * versionパスを取得
	 */
	public static DatabaseReference GetVersionPath() {
		// Always points at versions/android, whatever the platform.
		return FirebaseDatabase.DefaultInstance.RootReference
			.Child(VersionPath)
				.Child(VersionAndroidPath);
	}
}
