/*
 * Lists the rooms that can be spectated, one cloned WatchingCell per room. Refresh runs once from
 * Start and can be called again to rebuild the list from the current rooms in
 * PhotonMatchingManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// 観戦パネル
public class WatchingPanel : MonoBehaviour
{
    [SerializeField] private WatchingCell watchingCellTemplate;

    private List<WatchingCell> watchingCellList = new List<WatchingCell>();

    public void ReturnButtonClicked()
    {
        this.gameObject.SetActive(false);
    }

    void Start()
    {
        Refresh();
    }

    // 更新、セルの生成とか
    public void Refresh()
    {
        // とりあえず空っぽにする
        foreach (WatchingCell cell in watchingCellList) {
            // Only clones tracked in the list are destroyed; the template is never added to it, so
            // it survives for the next rebuild.
            DestroyImmediate(cell.gameObject);
        }
        watchingCellList.Clear();

        List<RoomInfo> roomInfoList = PhotonMatchingManager.Instance().RoomList();
        for (int i = 0; i < roomInfoList.Count; i++) {
            RoomInfo roomInfo = roomInfoList[i];

            // Clones share the template's parent and are activated explicitly; index records each
            // clone's position in the room list.
            WatchingCell newCell = Instantiate(watchingCellTemplate, watchingCellTemplate.transform.parent);
            newCell.index = i;
            newCell.SetRoomInfo(roomInfo, roomInfo.name);
            newCell.gameObject.SetActive(true);
            watchingCellList.Add(newCell);
        }
    }
}
