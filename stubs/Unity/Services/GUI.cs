// Stand-in for UnityEngine.GUI (Unity engine immediate-mode GUI): nothing is drawn and nothing is
// clicked, so a button never reports a press.
namespace UnityEngine
{
    public static class GUI
    {
        public static bool Button(Rect position, string text)
        {
            return false;
        }
    }
}
