/*
 * Fills a list by cloning a hidden template cell once per Firebase id, taken from the friend ids
 * or the ranking ids depending on the tab. Each tab click clears the rows at once and refills them
 * when the asynchronous id fetch answers. isFriendTab remembers the last tab for Show and also
 * lets late answers for the other tab be dropped. A row's action opens the item panel with that
 * friend.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The friend screen: the friend list and the world ranking as two tabs. A friend's row opens the
/// friend battle's item panel.
/// </summary>
public class FriendPanel : MonoBehaviour
{
    [SerializeField]
    private FriendHeaderPanel friendHeaderPanel;
    [SerializeField]
    private FriendCell cellTemplate;
    [SerializeField]
    private ItemPanel friendItemPanel;
    [SerializeField]
    private FriendInvitationPanel friendInvitationPanel;
    [SerializeField]
    private Text noFriendsText;

    private List<FriendCell> cells = new List<FriendCell>();
    /// <summary>
    /// The first Show opens the friend tab.
    /// </summary>
    private bool isFriendTab = true;

    public void Show()
    {
        if (isFriendTab)
        {
            FriendTabClicked();
        }
        else
        {
            WorldTabClicked();
        }
    }

    public void FriendTabClicked()
    {
        isFriendTab = true;
        friendHeaderPanel.Show(true);
        ClearCells();
        FirebaseFriend.GetFriendsId(ids =>
        {
            // A friend-list answer that arrives after the player switched to the world tab is
            // ignored. On failure nothing happens and the list stays empty.
            if (isFriendTab)
            {
                noFriendsText.text = ids.Count == 0 ? I2.Loc.ScriptLocalization.NO_FRIENDS : string.Empty;
                SetCells(ids, false);
            }
        }, () => { });
    }

    public void WorldTabClicked()
    {
        isFriendTab = false;
        friendHeaderPanel.Show(false);
        ClearCells();
        noFriendsText.text = string.Empty;
        FirebaseRanking.GetRankingIds(ids =>
        {
            if (!isFriendTab)
            {
                SetCells(ids, true);
            }
        }, () => { });
    }

    public void InvitationButtonClicked()
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();
        friendInvitationPanel.Show();
    }

    private void ClearCells()
    {
        foreach (FriendCell cell in cells)
        {
            Destroy(cell.gameObject);
        }
        cells.Clear();
    }

    private void SetCells(List<string> firebaseIds, bool isRanking)
    {
        // Clearing again means a second answer for the same tab replaces the rows instead of
        // adding to them.
        ClearCells();
        for (int i = 0; i < firebaseIds.Count; i++)
        {
            // The clone goes under the template's parent, next to the template.
            FriendCell cell = Instantiate(cellTemplate, cellTemplate.transform.parent);
            cell.index = i;
            cell.SetFirebaseId(firebaseIds[i]);
            if (isRanking)
            {
                // The rank is the position in the id list plus one, so the first id shows rank 1.
                cell.SetRanking(i + 1);
            }
            // The origin is captured per iteration, so each row's action refers to its own object.
            GameObject origin = cell.gameObject;
            cell.friendAction = friend => ShowItemPanel(friend, origin);
            cell.gameObject.SetActive(true);
            cells.Add(cell);
        }
    }

    private void ShowItemPanel(UserFriend friend, GameObject origin)
    {
        friendItemPanel.SetUserFriendInfo(friend, origin);
        friendItemPanel.Show(CPULevel.Type.Random);
    }
}
