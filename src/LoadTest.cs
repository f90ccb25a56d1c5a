using UnityEngine;

/// <summary>
/// The loading spinner shown over every screen while the network is connecting
/// (NetworkConnectingPanel shows, keeps and destroys it).
/// </summary>
public class LoadTest : MonoBehaviour
{
}
