// Stand-in for the PlayerPrefsX (ArrayPrefs2) script (global namespace): int arrays kept in
// PlayerPrefs, each as one JSON string under its key.
using Newtonsoft.Json;
using UnityEngine;

public static class PlayerPrefsX
{
    public static bool SetIntArray(string key, int[] intArray)
    {
        PlayerPrefs.SetString(key, JsonConvert.SerializeObject(intArray ?? new int[0]));
        return true;
    }

    // An empty array when the key holds none.
    public static int[] GetIntArray(string key)
    {
        string json = PlayerPrefs.GetString(key, "");
        if (json.Length == 0)
        {
            return new int[0];
        }
        try
        {
            return JsonConvert.DeserializeObject<int[]>(json) ?? new int[0];
        }
        catch (JsonException)
        {
            return new int[0];
        }
    }
}
