// Stand-in for the native share plugin (ShareImage, global namespace) that hands the game's picture to
// the device's share sheet: there is no share sheet here, so the opened sheet is printed to the console.
using UnityEngine;

public static class ShareImage
{
    public static void Share()
    {
        Debug.HostLog("Share sheet opened with the game's picture");
    }
}
