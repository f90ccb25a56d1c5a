/*
 * Reads friend data from the Realtime Database. GetFriendInfo loads one users/{id} node and
 * returns its name, optional Facebook ID and rating. GetFriendsId lists the keys under
 * users/{id}/friends. Each read is paired with an AsyncTimeout built from the failure callback.
 * Results arrive on Unity's main thread through ContinueWithOnMainThread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using CodeStage.AntiCheat.ObscuredTypes;
using RotaryHeart;
using Firebase;
using Firebase.Auth;
using Firebase.Analytics;
using Firebase.Database;
using Firebase.Extensions;
using Facebook.Unity;
using UnityEngine.SceneManagement;
using ZenneNix;

/**
 * フレンド関連
 */
public class FirebaseFriend : MonoBehaviour {
    /**
	 * フレンド情報取得
	 */
	public static void GetFriendInfo(
		string firebaseFriendId,
		Action<string, string, int> success,
		Action failed)
	{
		DatabaseReference userRef = FirebasePath.GetUserIdRef(firebaseFriendId);
		AsyncTimeout timeout = new AsyncTimeout(failed);
		userRef.GetValueAsync().ContinueWithOnMainThread(task => {
			// When TrySetCompleted returns false the reply is dropped, so neither callback runs
			// from this continuation; the same AsyncTimeout was given failed.
			if (!timeout.TrySetCompleted()) return;
			if (task.IsFaulted) {
				Debug.Log("GetFriendInfo Failed");
				failed();
			} else if (task.IsCompleted) {
				DataSnapshot snapshot = task.Result;
				// friendName is null when the node has no name child, and it is passed on as is.
				string friendName = (string)snapshot.Child(FirebasePath.UserNamePath).GetValue(true);
				object rate = snapshot.Child(FirebasePath.UserRatingPath).GetValue(true);
				// A user node without a rate is treated as not found, so a node holding only a
				// name still reports failure.
				if (rate == null)
				{
					failed();
					return;
				}
				if (snapshot.HasChild(FirebasePath.UserFacebookIdPath) == true)
				{
					// fbIdがあるユーザー
					string fbId = (string)snapshot.Child(FirebasePath.UserFacebookIdPath).GetValue(true);
					// Rate is parsed from its text form, so a stored long or string digits both
					// work.
					success.Invoke(friendName, fbId, int.Parse(rate.ToString()));
				}
				else
				{
					// fbIdがないユーザー
					success.Invoke(friendName, string.Empty, int.Parse(rate.ToString()));
				}
			}
		});
	}

	/**
	 * フレンドのFirebaseIDの一覧を得る（引数付き）
	 */
	public static void GetFriendsId(
		string firebaseId,
		Action<List<string>> success,
		Action failed)
	{
		Debug.Log("GetFriendsId : " + firebaseId);

		AsyncTimeout timeout = new AsyncTimeout(failed);
		DatabaseReference userRef = FirebasePath.GetUserIdRef(firebaseId);
		userRef.Child(FirebasePath.UserFriendsPath).GetValueAsync().ContinueWithOnMainThread(task => {
			if (!timeout.TrySetCompleted()) return;
			if (task.IsFaulted) {
				Debug.Log("GetFriendsId Failed");
				failed(); 
			} else if (task.IsCompleted) {
				List<string> keys = new List<string>();
				DataSnapshot snapshot = task.Result;
				Debug.Log("snapshot key : " + snapshot.Key);
				Debug.Log("snapshot json : " + snapshot.GetRawJsonValue());
				Debug.Log("snapshot exist : " + snapshot.Exists);
				Debug.Log("snapshot : " + snapshot.GetValue(true));
				// Only the child keys, which are friend Firebase IDs, are returned. The stored
				// values, such as the "u" or "f" markers written by FirebaseIO, are read only for
				// logging. A missing friends node has no children and yields an empty list.
				IEnumerator<DataSnapshot> enumerator = snapshot.Children.GetEnumerator();
				Debug.Log("GetFriendsId Success : " + snapshot.ChildrenCount + "," + snapshot.HasChildren);
				while (enumerator.MoveNext()) {
					DataSnapshot child = enumerator.Current;
					string key = child.Key;
					Debug.Log("GetFriendsId friend : " + key);
					string refer = (string)child.GetValue(true);
					Debug.Log("GetFriendsId friend : " + key + " ,value : " + refer);

					keys.Add(key);
				}
				Debug.Log("MoveNext finish");
				success.Invoke(keys);
			}
		});
	}

	/**
	 * フレンドのFirebaseIDの一覧を得る（引数無し）
	 */
	public static void GetFriendsId(Action<List<string>> success, Action failed)
	{
		// Requires a signed-in user; CurrentUser() is null otherwise and reading UserId throws.
		string firebaseId = FirebaseLogin.CurrentUser().UserId;
		GetFriendsId(firebaseId, success, failed);
	}
}
