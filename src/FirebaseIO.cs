/*
 * Writes and reads the records that link Firebase accounts, Facebook IDs and friend lists.
 * SetFacebookId keeps the facebooks/{fbId} lookup and the user's own facebook field in step.
 * SetUserData, ChangeName, ChangeCoin and ChangeRating overwrite single fields under users/{id}.
 * Friendships are stored on both sides as users/A/friends/B and users/B/friends/A, marked "u" when
 * added by friend user ID and "f" when found through Facebook or carried over. When an anonymous
 * account is upgraded, SetFbTransit records the old ID, ReplaceUserFriends moves its friends to
 * the new ID, and RemoveOldUser then sets the old rating to -1 and deletes the transit record.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using CodeStage.AntiCheat.ObscuredTypes;
using RotaryHeart;
using Firebase;
using Firebase.Auth;
using Firebase.Database;
using Firebase.Extensions;
using Firebase.Analytics;
using Facebook.Unity;
using UnityEngine.SceneManagement;
using ZenneNix;

/**
 * Firebase読み書き
 */
public class FirebaseIO : MonoBehaviour {

	/**
	 *  facebookIdを登録
	 */
	public static void SetFacebookId(string facebookId, string firebaseId, Action onSuccess, Action onFailed)
	{
		// The lookup node is written only when it does not exist yet, so facebooks/{fbId} keeps
		// the first Firebase ID stored for it. For example, if it already holds A and firebaseId
		// is B, it stays A while users/B/facebook becomes fbId.
		var fbRef = FirebasePath.GetFacebookIdRef(facebookId);
		var fbOperation = fbRef.GetValueAsync();
        Debug.Log("GetValueAsync : " + facebookId);
        // This AsyncTimeout guards only the first read; the later writes report to onSuccess and
        // onFailed directly.
        var timeout = new ZenneNix.AsyncTimeout(onFailed);
		fbOperation.ContinueWithOnMainThread(task => {
            if(!(timeout.TrySetCompleted()))
            {
                return;
            }
			if (task.IsFaulted || task.IsCanceled)
			{
				onFailed();
				return;
			}

            Debug.Log("ContinueWith : " + facebookId);
			if (task.Result.Exists == true)
			{
				Debug.Log("facebookId exist" + facebookId);
				SetFacebookIdImpl(facebookId, firebaseId, onSuccess, onFailed);
			}
			else
			{
				Debug.Log("facebookId not exist" + facebookId);
				// The lookup is written before the user's facebook field, so a failure here stops
				// before users/{firebaseId}/facebook is touched.
				fbRef.SetValueAsync(firebaseId).ContinueWithOnMainThread(setTask=>{
					if (setTask.IsCanceled || setTask.IsFaulted) {
						Debug.LogError("SetFacebookID1 error: " + facebookId + "," + firebaseId + "," + setTask.Exception);
						onFailed();
					} else {
						SetFacebookIdImpl(facebookId, firebaseId, onSuccess, onFailed);
					}
				});
			}
		});
	}

	/// <summary>
	/// This is the last step of SetFacebookId. It sets users/{firebaseId}/facebook and is the only
	/// place that calls its onSuccess.
	/// </summary>
	private static void SetFacebookIdImpl(string facebookId, string firebaseId, Action onSuccess, Action onFailed)
	{
		var userFacebookIdRef = FirebasePath.GetUserFacebookIdRef(firebaseId);
		userFacebookIdRef.SetValueAsync(facebookId).ContinueWithOnMainThread(task => {
			if (task.IsCanceled || task.IsFaulted) {
				Debug.LogError("SetFacebookID2 error: " + facebookId + "," + firebaseId + "," + task.Exception);
				onFailed();
			} else {
				Debug.Log("SetFacebookId finish : " + facebookId + ", " + firebaseId);
				onSuccess();
			}
		});
	} 

	/**
	 * 名前を変更
	 */
	public static void ChangeName(string userName) {
		// Requires a signed-in user. Write errors are only logged and nothing reports back to the
		// caller.
		Debug.Log("FirebaseIO.ChangeName : " + userName);
		//ユーザーを取得
		var userId = FirebaseAuth.DefaultInstance.CurrentUser.UserId;
		DatabaseReference userRef = FirebasePath.GetUserIdRef(userId);

		//名前を変更
		userRef.Child(FirebasePath.UserNamePath).SetValueAsync (userName).ContinueWith (task => {
			if (task.IsFaulted || task.IsCanceled) {
				Debug.Log("ChangeName Error : " + task.Exception);
			}
		});
	}

	/**
	 * コイン数を変更
	 */
	public static void ChangeCoin(int coin) {
		// Overwrites users/{id}/money with the given value without waiting for or checking the
		// write.
		var userId = FirebaseAuth.DefaultInstance.CurrentUser.UserId;
		DatabaseReference userRef = FirebasePath.GetUserIdRef(userId);

		DatabaseReference moneyRef = userRef.Child(FirebasePath.ChargeMoneyPath);
		moneyRef.SetValueAsync(coin);

		userRef.Push();
	}
	/**
	 * 段位を変更
	 */
	public static void ChangeRating(int rating) {
		// Overwrites users/{id}/rate, the same field GetRankingIds orders by.
		var userId = FirebaseAuth.DefaultInstance.CurrentUser.UserId;
		DatabaseReference userRef = FirebasePath.GetUserIdRef(userId);

		DatabaseReference ratingRef = userRef.Child(FirebasePath.UserRatingPath);
		ratingRef.SetValueAsync(rating);

		userRef.Push();
	}

	/**
	* ユーザー情報登録
	*/
	public static void SetUserData(string firebaseId, string userName, int rating) {

		//ユーザーを取得
		DatabaseReference userRef = FirebasePath.GetUserIdRef(firebaseId);
        Debug.Log("before userName : " + userName);
        // Names longer than 15 characters are cut to their first 15; a 20-character display name
        // keeps characters 0 to 14, and shorter names pass unchanged.
        if (userName.Length > 15 )
        {
            userName = userName.Substring(0, 15);
        }
        Debug.Log("after userName : " + userName);

        //名前を登録
		userRef.Child(FirebasePath.UserNamePath).SetValueAsync (userName);
		userRef.Push();

		//段位情報を登録
		userRef.Child(FirebasePath.UserRatingPath).SetValueAsync (rating);
		userRef.Push ();
	}


	/**
	 * ユーザーフレンド情報登録
	 */
	public static void SetFriendUserId(string firebaseId, string friendUserId, Action onSuccess, Action onFailed) {
		//ユーザーを取得
		DatabaseReference friendUserIdRef = FirebasePath.GetFriendUserIdRef(friendUserId);
		// Stores friend_user_ids/{friendUserId} = firebaseId, the index SetUserFriend reads to
		// turn a friend user ID into a Firebase ID. ContinueWith here runs the callbacks without
		// switching to Unity's main thread.
		var timeout = new AsyncTimeout(onFailed);
		friendUserIdRef.SetValueAsync(firebaseId).ContinueWith(task => {
            if(!(timeout.TrySetCompleted()))
            {
                return;
            }

			if (task.IsFaulted || task.IsCanceled) {
				Debug.LogError("error SetFriendUserId");
				onFailed();
			} else {
				onSuccess();
			}
		});
	}

	/**
	 * facebook移行情報登録
	 */
	public static void SetFbTransit(string firebaseId, string fbId, Action onSuccess, Action onFailed) {
		//ユーザーを取得
		DatabaseReference transitRef = FirebasePath.GetFbTransitRef(fbId);
		// Records fb_transit/{fbId} as the anonymous Firebase ID before Facebook sign-in replaces
		// it. RemoveFbTransit deletes the entry once RemoveOldUser succeeds.
		var timeout = new AsyncTimeout(onFailed);
		transitRef.SetValueAsync(firebaseId).ContinueWith(task => {
            if(!(timeout.TrySetCompleted()))
            {
                return;
            }

			if (task.IsFaulted || task.IsCanceled) {
				Debug.LogError("error fbtransit");
				onFailed();
			} else {
				onSuccess();
			}
		});
	}

	public static void RemoveFbTransit(string fbId)
	{
		DatabaseReference transitRef = FirebasePath.GetFbTransitRef(fbId);
		// Deletion is started without awaiting or checking the result.
		transitRef.RemoveValueAsync();
	}

	/**
	 * 検索で調べたユーザーをフレンドとして登録
	 */
	public static void SetUserFriend(string firebaseId, string friendFriendUserId, Action onSuccess, Action onFailed) {

		// friendFriendUserId is the searchable friend user ID. It is resolved through
		// friend_user_ids to a Firebase ID before anything is linked.
		var friendUserIdRef = FirebasePath.GetFriendUserIdRef(friendFriendUserId);
		var timeout = new AsyncTimeout(onFailed);
		//ユーザー情報を取得
		friendUserIdRef.GetValueAsync().ContinueWith(task => {
            if(!(timeout.TrySetCompleted()))
            {
                return;
            }

			if (task.IsFaulted || task.IsCanceled) {
				//失敗
				Debug.LogError("失敗");
				onFailed();
			} else if (task.IsCompleted) {
				DataSnapshot snapshot = task.Result;

				//取得したユーザーのIDを取得
				string friendFirebaseId = snapshot.GetValue(true) as string;

				// An absent or non-string entry gives null and reports onFailed. On a match,
				// onSuccess runs as soon as the writes are started, without awaiting them.
				if(!string.IsNullOrEmpty(friendFirebaseId)) {
					//ユーザーをフレンドとして登録
					SetUserFriend(firebaseId, friendFirebaseId);
					onSuccess();
				} else {
					onFailed();
				}
			}
		});
	} 

	public static void SetUserFriend(string firebaseId, string friendFirebaseId) {
		
		// Both directions get the marker "u", so A adding B gives users/A/friends/B = "u" and
		// users/B/friends/A = "u". An existing "f" entry is overwritten.
		DatabaseReference userToFriendRef = FirebasePath.GetUserFriendRef(firebaseId,friendFirebaseId);
		userToFriendRef.SetValueAsync ("u");
		userToFriendRef.Push ();

		DatabaseReference friendToUserRef = FirebasePath.GetUserFriendRef(friendFirebaseId,firebaseId);
		friendToUserRef.SetValueAsync ("u");
		friendToUserRef.Push ();

		Debug.Log ("friend setting : " + firebaseId + ", " + friendFirebaseId);
	}

	/**
	 * ユーザーのフレンド情報登録
	 */
	public static void SetUserFacebookFriends(string firebaseId, List<string> facebookFriendIds) {
		// Each Facebook friend is resolved through facebooks/{facebookFriendId}; friends who never
		// logged in are skipped.
		foreach (string facebookFriendId in facebookFriendIds) {
			
			// The lookups run concurrently, so the finish log below is written before they
			// complete. The marker "f" distinguishes Facebook-derived friendships from "u" ones.
			var facebookIdRef = FirebasePath.GetFacebookIdRef( facebookFriendId);
			facebookIdRef.GetValueAsync().ContinueWith(task => {
				if (task.IsFaulted) {
					//失敗
					Debug.LogError("失敗");
				} else if (task.IsCompleted) {
					DataSnapshot snapshot = task.Result;

					//取得したユーザーのIDを取得
					string friendFirebaseId = snapshot.GetValue(true) as string;
					Debug.Log("Read: " + friendFirebaseId );

					if(!string.IsNullOrEmpty(friendFirebaseId)) {
						//ユーザーをフレンドとして登録
						DatabaseReference userToFriendRef = FirebasePath.GetUserFriendRef(firebaseId,friendFirebaseId);
						userToFriendRef.SetValueAsync ("f");
						userToFriendRef.Push ();

						DatabaseReference friendToUserRef = FirebasePath.GetUserFriendRef(friendFirebaseId,firebaseId);
						friendToUserRef.SetValueAsync ("f");
						friendToUserRef.Push ();
						Debug.Log ("friend setting : " + firebaseId + ", " + friendFirebaseId);
					}
				}
			});						
			
			// fb双方向フレンド情報登録
			var fbFriendRef = FirebasePath.GetUserFbFriendRef(firebaseId,facebookFriendId);
			// The fb_friends entry is written for every facebookFriendId, whether or not that friend
			// has a Firebase account.
			fbFriendRef.SetValueAsync(true);
			fbFriendRef.Push ();
		}
		Debug.Log("SetUserFacebookFriends finish : " + firebaseId + ", " + facebookFriendIds.Count);
	}

	/**
	 * 旧IDユーザーのフレンド情報登録
	 */
	public static void ReplaceUserFriends(string oldFirebaseId, string newFirebaseId, List<string> firebaseFriendIds, string fbId) {

		// Counts only the IDs that are moved below; empty entries are skipped.
		int firebaseFriendsCount = firebaseFriendIds.FindAll(friendId => !string.IsNullOrEmpty(friendId)).Count;
		// Every callback below captures this counter. The continuations run on Unity's main
		// thread, so increments do not interleave. Each friend's chain adds exactly one, either on
		// the step that fails or after the last step succeeds.
		int proccessedFriendsCount = 0;
		// With no usable IDs no chain starts, so the old user is retired at once.
		if (firebaseFriendsCount == 0) {
			RemoveOldUser(oldFirebaseId, fbId);
		}

		foreach (string friendId in firebaseFriendIds) {
			if (string.IsNullOrEmpty (friendId)) {
				continue;
			}

			//ユーザーをフレンドとして登録
			DatabaseReference newToFriendRef = FirebasePath.GetUserFriendRef(newFirebaseId, friendId);
			// For each friend, three steps run in order: write new→friend "f", then friend→new
			// "f", then delete friend→old. Each step starts only after the previous one succeeds.
			// For example, IDs ["a", "", "b"] give a total of 2, and RemoveOldUser runs once, when
			// the second chain ends, whether the chains succeeded or failed.
			newToFriendRef.SetValueAsync ("f").ContinueWithOnMainThread( task => {
				if ( task.IsFaulted || task.IsCanceled ) {
					proccessedFriendsCount ++;
					Debug.LogError("NewFirebaseIdSet : " + newFirebaseId + "," + proccessedFriendsCount);
					//全データ追加失敗
					if( proccessedFriendsCount == firebaseFriendsCount ) {
						RemoveOldUser(oldFirebaseId, fbId);
					}
				} else {
					DatabaseReference friendToNewRef = FirebasePath.GetUserFriendRef(friendId, newFirebaseId);
					friendToNewRef.SetValueAsync ("f").ContinueWithOnMainThread( task2 => {
						if ( task2.IsFaulted || task2.IsCanceled ) {
							proccessedFriendsCount ++;
							Debug.LogError("FriendFirebaseIdSet : " + friendId + "," + proccessedFriendsCount);
							//全データ追加失敗
							if( proccessedFriendsCount == firebaseFriendsCount ) {
								RemoveOldUser(oldFirebaseId, fbId);
							}
						} else {
							DatabaseReference friendToOldRef = FirebasePath.GetUserFriendRef(friendId, oldFirebaseId);
							friendToOldRef.RemoveValueAsync().ContinueWithOnMainThread( task3 => {
								if ( task3.IsFaulted || task3.IsCanceled ) {
									proccessedFriendsCount ++;
									Debug.LogError("FriendFirebaseIdRemove : " + friendId + "," + proccessedFriendsCount);
									//全データ追加失敗
									if( proccessedFriendsCount == firebaseFriendsCount ) {
										RemoveOldUser(oldFirebaseId, fbId);
									}
								} else {
									Debug.Log ("replace friend setting : " + newFirebaseId + ", " +  oldFirebaseId + ", " + friendId);
									proccessedFriendsCount ++;
									//全データ追加成功
									if( proccessedFriendsCount == firebaseFriendsCount ) {
										RemoveOldUser(oldFirebaseId, fbId);
									}
								}
							});
						}
					});
				}
			});
		}

		Debug.Log("Replace SetUserFriends finish : " + newFirebaseId + ", " + oldFirebaseId + ", " + firebaseFriendIds.Count);
	}

	private static void RemoveOldUser(string oldFirebaseId, string fbId)
	{
		// 古いユーザーの順位を一番下にする。
		Debug.Log("RemoveOldUser : " + oldFirebaseId);
		DatabaseReference oldUserRef = FirebasePath.GetUserIdRef(oldFirebaseId);
		// Setting rate to -1 keeps the node but puts it below non-negative ratings in the rate
		// ordering. The transit record is removed only after this write succeeds, so on failure it
		// remains.
		oldUserRef.Child(FirebasePath.UserRatingPath).SetValueAsync (-1).ContinueWith(task => {
			if (task.IsCanceled || task.IsFaulted) {
				Debug.LogError("RemoveOldUser error : " + oldFirebaseId );
			} else {
				Debug.Log("Success RemoveOldUser : " + oldFirebaseId );
				RemoveFbTransit(fbId);
			}
		});
	}
}
