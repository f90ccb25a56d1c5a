/*
 * Runs a device-time cheating check at startup and whenever the app resumes outside a match or
 * connection, keeping a loading panel up while it waits. The detector's callback only records its
 * state, and Update handles that state on a later frame. Update sets the flags, hides the panel
 * and, on a clean result, loads the shop. A 3-second Invoke of FinishLoad lets loading continue if
 * no result arrives in time, and an error result schedules a fresh check after 60 seconds.
 */
using UnityEngine;
using CodeStage.AntiCheat.Detectors;
using CodeStage.AntiCheat.ObscuredTypes;

public class CheatingManager : MonoBehaviour
{
    private static CheatingManager manager;
    public static CheatingManager Instance()
    {
        if (manager == null)
        {
            manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<CheatingManager>();
        }
        return manager;
    }

    [SerializeField]
    NetworkConnectingPanel networkConnectingPanel;
    TimeCheatingDetector.DetectState detectState;
    /// <summary>
    /// Set from the last result; an error result is also counted as cheating.
    /// </summary>
    private ObscuredBool isTimeCheating = false;
    public bool IsTimeCheating()
    {
        return isTimeCheating;
    }

    /// <summary>
    /// True while a check is pending; cleared by any result or by the timeout.
    /// </summary>
    private bool isCheckingTimeCheating = true;
    public bool IsCheckingTimeCheating()
    {
        return isCheckingTimeCheating;
    }

    private void FinishLoad()
    {
        isCheckingTimeCheating = false;

        if (networkConnectingPanel != null)
        {
            networkConnectingPanel.Hide();
        }

        ShopSkillBlockManager.Instance().Load(true);
    }
    /// <summary>
    /// The 3-second FinishLoad invoke acts as a timeout, and each result branch in Update cancels
    /// it.
    /// </summary>
    private void CheckCheat()
    {
        isCheckingTimeCheating = true;
        Invoke("FinishLoad", 3f);

        TimeCheatingDetector.Instance.CheckCheating(
            delegate (TimeCheatingDetector.DetectState state)
            {
                this.detectState = state;
            }, true);
    }
    void Awake()
    {
        if (networkConnectingPanel != null)
        {
            networkConnectingPanel.Show();
        }
        CheckCheat();
    }

    void Update()
    {
        // Undefined means no new result. The state is reset after handling, so each result is
        // acted on only once.
        if (this.detectState == TimeCheatingDetector.DetectState.Undefined)
        {
            return;
        }
        Debug.Log("CheatingManager awake : " + this.detectState + "," + System.DateTime.Now.ToString());
        if (this.detectState == TimeCheatingDetector.DetectState.TimeCheatingDetect)
        {
            isTimeCheating = true;
            isCheckingTimeCheating = false;

            if (networkConnectingPanel != null)
            {
                networkConnectingPanel.Hide();
            }

            CancelInvoke("FinishLoad");
        }
        else if (this.detectState == TimeCheatingDetector.DetectState.NotCheating)
        {
            isTimeCheating = false;
            isCheckingTimeCheating = false;

            if (networkConnectingPanel != null)
            {
                networkConnectingPanel.Hide();
            }
            CancelInvoke("FinishLoad");
            FinishLoad();
        }
        else if (this.detectState == TimeCheatingDetector.DetectState.ErrorDetect)
        {
            Debug.Log("Time Cheating Detection Error");
            // An error is treated like cheating until the retry 60 seconds later reports something
            // else.
            isTimeCheating = true;
            isCheckingTimeCheating = false;

            if (networkConnectingPanel != null)
            {
                networkConnectingPanel.Hide();
            }
            CancelInvoke("FinishLoad");
            Invoke("CheckCheat", 60f);
        }

        this.detectState = TimeCheatingDetector.DetectState.Undefined;
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            return;
        }

        // Checks run only on resume, and not during a game or while connecting.
        if (ModeManager.Instance().GetMode() == ModeManager.Mode.Game)
        {
            return;
        }

        if (ModeManager.Instance().GetMode() == ModeManager.Mode.Connect)
        {
            return;
        }

        if (networkConnectingPanel != null)
        {
            networkConnectingPanel.Show();
        }
        CheckCheat();
    }
}
