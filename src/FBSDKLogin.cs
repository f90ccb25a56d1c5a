/*
 * Chains asynchronous steps: initializing the Facebook SDK if needed, logging in with read
 * permissions, then FirebaseLogin.FacebookLogin with the access token. success runs only after the
 * Firebase step succeeds, and it is preceded by a request for the player's Facebook friends. Each
 * failure reports a FailedType through failed and ends the chain. The friend linking answers
 * later, and its outcome never changes what success or failed report.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Facebook log-in: the Facebook SDK log-in, then the Firebase sign-in with its token, then the
/// player's Facebook friends are linked as friends.
/// </summary>
public class FBSDKLogin : MonoBehaviour
{
    public enum FailedType
    {
        Cancelled,
        FacebookError,
        FirebaseError,
    }

    private static FBSDKLogin manager;

    /// <summary>
    /// user_friends is the permission the /me/friends request in LinkFacebookFriends relies on.
    /// </summary>
    private static readonly List<string> ReadPermissions = new List<string>() { "public_profile", "email", "user_friends" };

    public static FBSDKLogin Instance()
    {
        if (manager == null)
        {
            manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<FBSDKLogin>();
        }
        return manager;
    }

    public void Login(Action success, Action<FailedType> failed)
    {
        if (FB.IsInitialized)
        {
            LoginImpl(success, failed);
        }
        else
        {
            // The init callback continues straight into the log-in.
            FB.Init(() => LoginImpl(success, failed));
        }
    }

    private void LoginImpl(Action success, Action<FailedType> failed)
    {
        FB.LogInWithReadPermissions(ReadPermissions, result =>
        {
            if (result.Cancelled)
            {
                Debug.Log("FBSDKLogin cancelled");
                failed(FailedType.Cancelled);
                return;
            }
            // Either an error text or a state that is not logged in counts as a Facebook error.
            if (!string.IsNullOrEmpty(result.Error) || !FB.IsLoggedIn)
            {
                Debug.Log("FBSDKLogin error : " + result.Error);
                failed(FailedType.FacebookError);
                return;
            }

            AccessToken token = AccessToken.CurrentAccessToken;
            FirebaseLogin.FacebookLogin(token.TokenString, token.UserId, () =>
            {
                // LinkFacebookFriends only sends its request before success runs, so success does
                // not wait for the friend list.
                LinkFacebookFriends();
                success();
            }, () =>
            {
                failed(FailedType.FirebaseError);
            });
        });
    }

    private void LinkFacebookFriends()
    {
        // The Firebase id is read before the request, so the list is stored for the user signed in
        // at that moment.
        string firebaseId = FirebaseLogin.CurrentUserId();
        FB.API("/me/friends", HttpMethod.GET, result =>
        {
            if (!string.IsNullOrEmpty(result.Error))
            {
                Debug.Log("FBSDKLogin friends error : " + result.Error);
                return;
            }
            var friendIds = new List<string>();
            object data;
            // Each entry under "data" is expected to be a dictionary with an "id". Entries without
            // one are skipped, and a response without "data" stores an empty list. An error
            // response returns before anything is stored.
            if (result.ResultDictionary != null && result.ResultDictionary.TryGetValue("data", out data))
            {
                foreach (object friend in (List<object>)data)
                {
                    var fields = friend as Dictionary<string, object>;
                    if (fields != null && fields.ContainsKey("id"))
                    {
                        friendIds.Add(fields["id"].ToString());
                    }
                }
            }
            FirebaseIO.SetUserFacebookFriends(firebaseId, friendIds);
        });
    }
}
