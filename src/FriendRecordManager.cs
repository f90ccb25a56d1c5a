/*
 * Keeps the Firebase ids of beaten friends as one comma-joined string in ObscuredPrefs. The list
 * is loaded once, on the first call or in Awake, so calls made before Awake still work. Victory
 * adds an id and saves, and GetFriendVictoryNumber returns the list size.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Remembers which friends the player has beaten; the friend missions count them.
/// </summary>
public class FriendRecordManager : MonoBehaviour
{
    private static FriendRecordManager manager;

    private const string beatenFriendsKey = "BeatenFriendIdsKey";

    private List<string> beatenFriendIds;

    public static FriendRecordManager Instance()
    {
        if (manager == null)
        {
            manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<FriendRecordManager>();
        }
        return manager;
    }

    private void Awake()
    {
        LoadIfNeeded();
    }

    /// <summary>
    /// A friend counts once, however often beaten.
    /// </summary>
    public void Victory(string friendFirebaseId)
    {
        LoadIfNeeded();
        // Null or empty ids are ignored, and repeats are ignored, so the count is the number of
        // distinct friends.
        if (string.IsNullOrEmpty(friendFirebaseId) || beatenFriendIds.Contains(friendFirebaseId))
        {
            return;
        }

        beatenFriendIds.Add(friendFirebaseId);
        ObscuredPrefs.SetString(beatenFriendsKey, string.Join(",", beatenFriendIds));
    }

    public ObscuredInt GetFriendVictoryNumber()
    {
        LoadIfNeeded();
        return beatenFriendIds.Count;
    }

    private void LoadIfNeeded()
    {
        if (beatenFriendIds != null)
        {
            return;
        }

        beatenFriendIds = new List<string>();
        if (ObscuredPrefs.HasKey(beatenFriendsKey))
        {
            string ids = ObscuredPrefs.GetString(beatenFriendsKey);
            // An empty saved string gives an empty list instead of one empty id, since Split on ""
            // returns one element.
            if (ids.Length > 0)
            {
                beatenFriendIds.AddRange(ids.Split(','));
            }
        }
    }
}
