using UnityEngine;

/// <summary>
/// Whether the device can reach the internet (then a battle can start, online or against the
/// CPU).
/// </summary>
public class ConnectManager : MonoBehaviour
{
    private static ConnectManager manager;

    public static ConnectManager Instance()
    {
        if (manager == null)
        {
            manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<ConnectManager>();
        }
        return manager;
    }

    public bool IsUsableInternet()
    {
        return System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable();
    }
}
