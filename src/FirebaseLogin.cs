/*
 * Signs the player into Firebase Auth, either anonymously or with a Facebook access token, and
 * marks a completed sign-in with the LoginedKey flag in ObscuredPrefs. FacebookLogin checks
 * whether an anonymous account is being upgraded. If so, it first records the transit entry, then
 * signs in and hands the old ID to FacebookLoginImpl, which registers the Facebook link and user
 * data and moves the old friend list. IsLogined combines Firebase's current user with the stored
 * flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using CodeStage.AntiCheat.ObscuredTypes;
using RotaryHeart;
using Firebase;
using Firebase.Auth;
using Firebase.Extensions;
using Firebase.Analytics;
using Facebook.Unity;
using UnityEngine.SceneManagement;

/**
 * Firebaseログイン
 */
public class FirebaseLogin : MonoBehaviour {

	/// <summary>
	/// Set to 1 after a completed sign-in; IsLogined checks only whether the key exists, not its
	/// value.
	/// </summary>
	private const string LoginedKey = "AlreadyLoginedKey";

	/**
	 *  Firebase FBログイン
	 */ 
	public static void FacebookLogin(string accessTokenString, string fbId, Action onSuccess, Action onFailed) {
		Debug.Log("FacebookLogin1");
		bool isAnonymouslyUser =  IsAnonymouslyUser();
		Debug.Log("FacebookLogin2 : " + isAnonymouslyUser);
		// A current anonymous user without the flag is treated as a fresh login, so no friend
		// migration happens.
		if( IsLogined() == false ) {
			// 匿名ユーザー以外のログインでもある。
			isAnonymouslyUser = false;
		}
		Debug.Log("FacebookLogin3 : " + isAnonymouslyUser);
		string anonymouslyUserId = string.Empty;
		if (isAnonymouslyUser == true) {
			// 匿名ユーザーだったFBIDでログイン
			Debug.Log("FacebookLogin4");
			// The anonymous ID is captured before SignInWithCredentialAsync replaces CurrentUser,
			// because the migration steps need it afterwards.
			anonymouslyUserId = string.Copy(CurrentUser().UserId);
			// If writing fb_transit fails, sign-in is not attempted.
			FirebaseIO.SetFbTransit(anonymouslyUserId, fbId, () => {
				FacebookLoginImpl(accessTokenString, fbId, true, anonymouslyUserId, onSuccess, onFailed);
			}, () =>
			{
				onFailed();
				// サインインに失敗しました。
			});
		} else {
			// 通常FBFBログイン
			Debug.Log("FacebookLogin5");
			FacebookLoginImpl(accessTokenString, fbId, false, anonymouslyUserId, onSuccess, onFailed);
		}
	}

	private static void FacebookLoginImpl(string accessTokenString, string fbId, bool isAnonymouslyUser,
		string anonymouslyUserId, Action onSuccess, Action onFailed)
	{
		var auth = FirebaseAuth.DefaultInstance;
		Credential credential = FacebookAuthProvider.GetCredential(accessTokenString);
		auth.SignInWithCredentialAsync(credential).ContinueWithOnMainThread(task => {
			if (task.IsCanceled) {
				Debug.LogError("SignInWithCredentialAsync was canceled.");
				onFailed();
				return;
			}
			if (task.IsFaulted) {
				Debug.LogError("SignInWithCredentialAsync encountered an error: " + task.Exception);
				onFailed();
				return;
			}
				
			FirebaseUser newUser = task.Result;
			Debug.LogFormat("User signed in successfully: {0} ({1}), {2}",
				newUser.DisplayName, newUser.UserId, newUser.PhotoUrl );

			Debug.Log("origin is AnonymouslyUser : " + isAnonymouslyUser + ", " + anonymouslyUserId);

			// FacebookIDからFirebaseIDへの変換登録
			FirebaseIO.SetFacebookId(
				fbId, newUser.UserId, 
				() => {
					//新規ユーザーの登録情報
					int rate = RatingManager.Instance().GetRating();
					// The user record is written only after the Facebook ID link succeeds, using
					// the Facebook display name and the locally held rating.
					FirebaseIO.SetUserData(newUser.UserId, newUser.DisplayName, rate);
					ObscuredPrefs.SetInt(LoginedKey, 1);
					FirebaseAnalyticsLogger.Login(true, newUser.UserId);

					//匿名ユーザーからの変換なら、それに対する登録
					if ( isAnonymouslyUser == true ) {
						Debug.Log("call GetFriendsId : " + anonymouslyUserId);
						// onSuccess is called whether or not the old friends could be read. It
						// runs right after ReplaceUserFriends starts, not when it finishes.
						// SetFriendUserId below runs on both paths without waiting for this, and
						// its outcome is ignored.
						FirebaseFriend.GetFriendsId( anonymouslyUserId, ( List<string> friends ) => {
							Debug.Log("GetFriendsId : " + friends.Count);
							FirebaseIO.ReplaceUserFriends(anonymouslyUserId, newUser.UserId, friends, fbId);
							onSuccess();
						}, () => {
							Debug.Log("Failed GetFriendsId");
							// なにも考えず成功にしておく。
							onSuccess();
						});
					} else {
						onSuccess();
					}
					// ユーザーIDの登録
					FirebaseIO.SetFriendUserId(newUser.UserId, UserInfoManager.Instance().GetFriendUserId(), () => {
					}, () => { });
				},
				() => {
					//失敗した。
					Debug.LogError("FirebaseIO.SetFacebookId error");
					onFailed();
				}
			);
        });
	}


	/** 
	 * 匿名ユーザー状態かをチェック
	 */
	public static bool IsAnonymouslyUser() {
		var auth = FirebaseAuth.DefaultInstance;
		Debug.Log("auth is logined : " + (auth.CurrentUser != null));
		if( auth.CurrentUser != null && auth.CurrentUser.IsAnonymous == true ) {
			return true;
		} else {
			return false;
		}
	}

	/**
	 * ログイン状態をチェックする。
	 */
	public static bool IsLogined() {
		// Returns false until Firebase dependencies report Available, so it can be called before
		// setup completes.
		if ( FirebaseApp.CheckDependencies() != DependencyStatus.Available ) {
			return false;
		}
		var auth = FirebaseAuth.DefaultInstance;
		Debug.Log("auth is logined : " + (auth.CurrentUser != null));
		// ログインしていない場合はnull
		if( auth.CurrentUser != null ) {
			Debug.Log("auth2  : " + auth.CurrentUser.UserId);
			if( string.IsNullOrEmpty( auth.CurrentUser.UserId ) ) {
				return false;
			}
			// Both branches give the same result: true only when the LoginedKey flag exists.
			if (ReleaseManager.IsReleaseMode()) {
				// リリースモードでは自前登録フラグをチェック
				if (ObscuredPrefs.HasKey(LoginedKey)) {
					return true;
				} else {
					return false;
				}
			} else {
				if (ObscuredPrefs.HasKey(LoginedKey)) {
					return true;
				} else {
					return false;
				}
			}
		} else {
			// IDがなかったら失敗
			return false;
		}
	}

	/**
	* FirebaseID取得
	*/
	public static string CurrentUserId() {
		// Requires a signed-in user; CurrentUser() is null otherwise and this throws
		// NullReferenceException.
		return CurrentUser().UserId;
	}

	/**
	* FirebaseID取得
	*/
	public static FirebaseUser CurrentUser() {
		var auth = FirebaseAuth.DefaultInstance;
		return auth.CurrentUser;
	}

	/**
	 * 匿名ログイン
	 */
	public static void AnonymouslyLogin( Action<bool> resultAction ) {

		var auth = FirebaseAuth.DefaultInstance;

		auth.SignInAnonymouslyAsync().ContinueWithOnMainThread(task => {
			if (task.IsCanceled) {
				Debug.LogError("SignInAnonymouslyAsync was canceled.");
				// win7でログインできない
				// シーン差し換えを止める。
				resultAction(false);
				return;
			}
			if (task.IsFaulted) {
				Debug.LogError("SignInAnonymouslyAsync encountered an error: " + task.Exception);
				// win7でログインできない
				// シーン差し換えを止める。
				resultAction(false);
				return;
			}

			FirebaseUser newUser = task.Result;
			Debug.LogFormat("User signed in successfully: {0} ({1}), {2}",
				newUser.DisplayName, newUser.UserId, newUser.PhotoUrl );
			// The flag is set before resultAction(true), so a caller that checks IsLogined inside
			// the callback sees true.
			ObscuredPrefs.SetInt(LoginedKey, 1);

			resultAction(true);
			FirebaseAnalyticsLogger.Login(false, newUser.UserId);
			// ユーザーIDの登録
			FirebaseIO.SetFriendUserId(newUser.UserId, UserInfoManager.Instance().GetFriendUserId(), () => {
			}, () => { });
		});
	}
}
