/*
 * Drives the sign-in flow across the login panels. Awake checks Firebase dependencies and either
 * shows the error panel or runs LoginInitialize. LoginInitialize logs the app start, initializes
 * Facebook, requests the latest app version and shows the start panel only when no Firebase login
 * exists. From the start panel, StartNormalLogin swaps to the name panel, whose OK button leads to
 * FinishNormalLogin, while StartFacebookLogin goes straight to the top panel on success. Both
 * network paths show the connecting panel while waiting and hide it in their callbacks.
 */
using UnityEngine;
using UnityEngine.UI;
using Firebase.Database;

public class LoginManager : MonoBehaviour
{
    // singleton.
    static LoginManager manager;
    /// <summary>
    /// Looks up the component among the children of the object tagged "Manager" on the first call
    /// and caches it for later calls.
    /// </summary>
    public static LoginManager Instance()
    {
        if (manager == null)
        {
            manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<LoginManager>();
        }
        return manager;
    }

    [SerializeField] Login2Panel login2Panel;
    [SerializeField] Login3Panel login3Panel;
	[SerializeField] NetworkConnectingPanel networkConnectingPanel;
    [SerializeField] TopPanel topPanel;
    [SerializeField] FirebaseErrorPanel firebaseErrorPanel;
    [SerializeField] ForceUpdatePanel forceUpdatePanel;

    public void LoginInitialize()
    {
        FirebaseAnalyticsLogger.StartApp();

        FacebookInitialize.Initialize();

        VersionUtility.GetLatestAppVersion(latest =>
        {
            // The force-update panel appears only when the remote version is strictly newer than
            // the running build, e.g. 1.2.1 against 1.2.0. The empty failure callback leaves the
            // panel as it was.
            forceUpdatePanel.gameObject.SetActive(latest > new System.Version(Application.version));
        }, () => { });

        if (FirebaseLogin.IsLogined())
        {
            login2Panel.gameObject.SetActive(false);
        }
        else
        {
            login2Panel.gameObject.SetActive(true);
        }

        login3Panel.gameObject.SetActive(false);
    }
    void Awake()
    {
        Firebase.DependencyStatus dependencyStatus = Firebase.FirebaseApp.CheckDependencies();
        Debug.Log("dependency : " + dependencyStatus);
        // When dependencies are unavailable, LoginInitialize is not run, so the login panels keep
        // whatever state the scene gave them.
        if (dependencyStatus != Firebase.DependencyStatus.Available)
		{
			firebaseErrorPanel.gameObject.SetActive(true);

            // This will display a prompt to the user if the
            // necessary dependencies are missing and are fixable.
            Firebase.FirebaseApp.FixDependenciesAsync().ContinueWith(task => {});
        }
        else
        {
			firebaseErrorPanel.gameObject.SetActive(false);

			LoginInitialize();
        }
    }
    
    public void StartNormalLogin()
    {
		login2Panel.gameObject.SetActive(false);
		login3Panel.gameObject.SetActive(true);
    }

    public void StartFacebookLogin(System.Action complete, System.Action failed)
    {
        ClipboardManager.Instance().AddText("networkConnectingPanel.ShowFbLogin");

        networkConnectingPanel.ShowFbLogin();

        ClipboardManager.Instance().AddText("pre FBSDKLogin.Instance().Login");
        
        // On failure the start panel stays open, because only the success path hides it and shows
        // the top panel.
        FBSDKLogin.Instance().Login(() => 
        {
            ClipboardManager.Instance().AddText("success FBSDKLogin.Instance().Login");
            if(complete != null)
            {
                complete();
            }

            networkConnectingPanel.HideFbLogin();
            login2Panel.gameObject.SetActive(false);

            topPanel.Show();
        }, 
        (failedType) =>
        {
            ClipboardManager.Instance().AddText("failed FBSDKLogin.Instance().Login : " + failedType);
            if (failed != null)
            {
                failed();
            }

            networkConnectingPanel.HideFbLogin();
        });    
    }
    
    public void FinishNormalLogin(string userName)
    {
        networkConnectingPanel.ShowFbLogin();
        FirebaseLogin.AnonymouslyLogin((success) =>
        {
            Debug.Log("AnonymouslyLogin : " + success);

			networkConnectingPanel.HideFbLogin();
			// A failed sign-in keeps this panel open so the player can try again.
			if (!success)
			{
				return;
			}

			UserInfoManager.Instance().SetUserName(userName);
			topPanel.Show();
			login3Panel.gameObject.SetActive(false);

			int rating = RatingManager.Instance().GetRating();
			// Runs only after a successful sign-in, storing the name and current rating under the
			// signed-in user's id.
			FirebaseIO.SetUserData(Firebase.Auth.FirebaseAuth.DefaultInstance.CurrentUser.UserId, userName, rating);
        });
	}
}
