using UnityEngine;
using Firebase;

// firebaseエラーの場合に見せるパネル
public class FirebaseErrorPanel : MonoBehaviour
{
    // OK押したときの動作
    public void OKButtonClicked()
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();
        // Once dependencies are available this runs login and closes the panel; otherwise it
        // starts an async fix and stays open.
        var dependencyStatus = FirebaseApp.CheckDependencies();
        Debug.Log("dependency : " + dependencyStatus);
        if (dependencyStatus == Firebase.DependencyStatus.Available) {
            LoginManager.Instance().LoginInitialize();
            this.gameObject.SetActive(false);
        }
        else {
            FirebaseApp.FixDependenciesAsync().ContinueWith(task => {
            });
        }
    }
}
