// Stand-in for UnityEngine.Input and KeyCode (Unity engine input): keys are pressed by the console's
// `key Name` command through PressKey; GetKeyDown is true during the one frame after the press.
namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27
    }

    public static class Input
    {
        // A key press from the console: the key is down during the next frame the loop runs.
        public static void PressKey(KeyCode key)
        {
            PlayerLoop.PressKey(key.ToString());
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return PlayerLoop.IsKeyDown(key.ToString());
        }
    }
}
