/*
 * Static helpers that hand invitations and shares to outside services. These are a Facebook app
 * invite through the SDK, text messages opened with Application.OpenURL and a messaging app's URL
 * scheme, and image sharing through ShareImage.Share. Messages are built from localized strings,
 * the friend id from UserInfoManager and a fixed download link. The IsPossible checks report which
 * options are available.
 */
using UnityEngine;
using Facebook.Unity;
using System;
using I2.Loc;
public class SocialUtility : MonoBehaviour {

		
	public static void FacebookInvite()
	{
		FacebookInvite(null);
	}
	/// <summary>
	/// success may be null. It runs only when the invite was neither cancelled nor returned an
	/// error.
	/// </summary>
	public static void FacebookInvite(System.Action success)
	{
		string url =  "https://fb.me/FACEBOOK_APP_LINK_ID";
		var link = new Uri(url);
		
		// App Invite
		FB.Mobile.AppInvite(
			link,
			null,
			result => {
				if (result.Cancelled) {
					Debug.Log("Invitation cancelled");
				} else if (!String.IsNullOrEmpty(result.Error)) {
					Debug.Log("Invitation Error : " + result.Error);
				} else {
					Debug.Log("Invitation Result : " + result.RawResult);
					if(success != null)
					{
						success();
					}
				}
			}
		);
	}
	public static void LineInviteAddFriend()
	{
		// Reads the current Firebase user, so a user must be signed in before this is called.
		string userId = Firebase.Auth.FirebaseAuth.DefaultInstance.CurrentUser.UserId;
		
		string downloadLink = "https://download.example/app";
		
		string message = ScriptLocalization.TRANS7_INVITE_FRIEND_PRE + UserInfoManager.Instance().GetFriendUserId() + ScriptLocalization.TRANS7_INVITE_FRIEND_AFTER + " " + downloadLink ; //固定
		string url = "line://msg/text/" + WWW.EscapeURL(message);
		Application.OpenURL(url);
	}
	public static void LineInvite()
	{
		string userId = Firebase.Auth.FirebaseAuth.DefaultInstance.CurrentUser.UserId;
		
		string downloadLink = "https://download.example/app";
		
		// Unlike LineInviteAddFriend, no space separates the localized text from the link.
		string message = ScriptLocalization.SOCIAL_PLAY_INDIVIDUALLY + downloadLink; //固定
		string url = "line://msg/text/" + WWW.EscapeURL(message);
		Application.OpenURL(url);
	}

	/// <summary>
	/// Always returns false.
	/// </summary>
	public static bool IsPossibleFacebookShare()
	{
		return false;
	}
	public static bool IsPossibleFacebookInvite()
	{

		// Follows the Facebook SDK's current login state.
		return FB.IsLoggedIn;
	}
	public static void FacebookAddFriend()
	{
		string downloadLink = "https://download.example/app";
		string message = ScriptLocalization.TRANS7_INVITE_FRIEND_PRE + UserInfoManager.Instance().GetFriendUserId() + ScriptLocalization.TRANS7_INVITE_FRIEND_AFTER;
		ShareImage.Share();
	}
	public static void FacebookShare()
	{
		FacebookShare(null,null);
	}
	public static void FacebookShare(string gameObjectName,string callback)
	{
		string downloadLink = "https://download.example/app";
	}

	public static bool IsPossibleTwitterShare()
	{
		return false;
	}

	public static void TwitterAddFriend()
	{
		
		string downloadLink = "https://download.example/app";
		
		string message =  ScriptLocalization.TRANS7_INVITE_FRIEND_PRE + UserInfoManager.Instance().GetFriendUserId() + ScriptLocalization.TRANS7_INVITE_FRIEND_AFTER;
		ShareImage.Share();
	}
	
	public static void TwitterShare()
	{
		TwitterShare(null,null);
	}
	public static void TwitterShare(string gameObjectName,string callback)
	{
		string downloadLink = "https://download.example/app";
	}
	
}
