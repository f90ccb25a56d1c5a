using UnityEngine;

/// <summary>
/// The header bar above the menu screens; ModeManager shows it on the menu screens and hides it
/// during matches and replays.
/// </summary>
public class HeaderPanel : MonoBehaviour
{
}
