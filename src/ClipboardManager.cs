/*
 * Collects debug text in a string buffer and copies it to the system clipboard through
 * UniClipboard, but only when ReleaseManager reports clipboard mode. In any other mode every
 * method is a no-op except ClipUserCode. OnGUI draws a button that copies the buffer, and the
 * buffer keeps growing until Clear is called.
 */
using UnityEngine;

public class ClipboardManager : MonoBehaviour {
    private static ClipboardManager manager;
    public static ClipboardManager Instance()
    {
        if (manager == null)
        {
            manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<ClipboardManager>();
        }
        return manager;
    }

    string clipboard = string.Empty;

    private void OnGUI()
    {
        if (!ReleaseManager.IsClipboardMode())
        {
            return;
        }

        // The button sits 5% from the left and 8% from the top, and is a quarter of the screen
        // wide and 5% of it high.
        if (GUI.Button(new Rect(Screen.width * 0.05f, Screen.height * 0.08f, Screen.width * 0.25f, Screen.height * 0.05f), "CopyClipboard"))
        {
            SetClipboard();
        }
    }

    /// <summary>
    /// This method is not gated by clipboard mode: it always replaces the clipboard with the user
    /// code and ignores the buffer.
    /// </summary>
    public void ClipUserCode(string userCode)
    {
        UniClipboard.SetText(userCode);
    }

    public void AddCPUThinkTime(string time)
    {
        if (!ReleaseManager.IsClipboardMode())
        {
            return;
        }

        Debug.Log("thinktime : " + time);
        // Each entry is one line, for example "thinking : 1.2".
        clipboard += "thinking : ";
        clipboard += time;
        clipboard += "\n";
    }

    public void Clear()
    {
        if (!ReleaseManager.IsClipboardMode())
        {
            return;
        }

        clipboard = string.Empty;
    }

    public void SetClipboard()
    {
        if (!ReleaseManager.IsClipboardMode())
        {
            return;
        }

        UniClipboard.SetText(clipboard);
    }

    public void AddText(string message)
    {
        if (!ReleaseManager.IsClipboardMode())
        {
            return;
        }

        Debug.Log(message);
        clipboard += message;
        clipboard += "\n";
    }

    public void AddTextWithLogin(string message)
    {
        if (!ReleaseManager.IsClipboardMode())
        {
            return;
        }

        // Appends one line shaped like "msg [dependencies=Available,auth=True, user=True,
        // id=...]"; booleans print as True or False.
        clipboard += message;
        clipboard += " [";
        Firebase.DependencyStatus dependencyStatus = Firebase.FirebaseApp.CheckDependencies();
        clipboard += "dependencies=";
        clipboard +=dependencyStatus;
        // When Firebase dependencies are unavailable, auth is not touched and the bracket is
        // closed right away.
        if (dependencyStatus != Firebase.DependencyStatus.Available)
        {
            clipboard += "]";
            clipboard += "\n";
            return;
        }

        Firebase.Auth.FirebaseAuth auth = Firebase.Auth.FirebaseAuth.DefaultInstance;
        clipboard += ",auth=";
        clipboard += (auth != null);
        if (auth != null)
        {
            clipboard += ", user=";
            clipboard += (auth.CurrentUser != null);
            if (auth.CurrentUser != null)
            {
                clipboard += ", id=";
                clipboard += auth.CurrentUser.UserId;
            }
        }

        clipboard += "]";
        clipboard += "\n";
    }

    public void AddTextWithTime(string message)
    {
        if (!ReleaseManager.IsClipboardMode())
        {
            return;
        }

        clipboard += message;
        clipboard += " [isConnecting=";
        clipboard +=PhotonConnectManager.Instance().IsConnecting();
        clipboard += "]";

        clipboard += " [isInRoom=";
        clipboard +=PhotonConnectManager.Instance().IsInRoom();
        clipboard += "]";
        // Room player count and master status are read only while in a room.
        if (PhotonConnectManager.Instance().IsInRoom())
        {
            clipboard += " [RoomPlayer=";
            clipboard += PhotonNetwork.room.playerCount;
            clipboard += "]";
            clipboard += " [IsMater=";
            clipboard += PhotonNetwork.isMasterClient;
            clipboard += "]";
        }

        clipboard += " [";
        // Local wall-clock time ends each line.
        clipboard += System.DateTime.Now.ToLongTimeString();
        clipboard += "]";
        clipboard += "\n";
    }
}
