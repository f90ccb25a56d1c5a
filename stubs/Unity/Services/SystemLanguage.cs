// Stand-in for UnityEngine.SystemLanguage (Unity engine device language enum).
namespace UnityEngine
{
    public enum SystemLanguage
    {
        English = 10,
        Japanese = 22,
        Unknown = 42
    }
}
