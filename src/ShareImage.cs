using UnityEngine;

/// <summary>
/// Hands the game's share picture to the system share sheet (here: the log, as the platform has no
/// share sheet).
/// </summary>
public static class ShareImage
{
    public static void Share()
    {
        Debug.Log("ShareImage.Share: share sheet opened");
    }
}
