/*
 * One row in the spectate list. SetRoomInfo stores a room and fills in both players' names and
 * ratings from its custom properties, showing Player1 as black and Player2 as white. The view
 * button switches to watching mode, hands the stored room to WatchingManager and joins the room by
 * name, so SetRoomInfo must run first.
 */
using UnityEngine;
using UnityEngine.UI;

// 観戦可能な人一人に対応するセル
public class WatchingCell : MonoBehaviour
{
    [SerializeField] private Text blackName;
    [SerializeField] private Text whiteName;
    [SerializeField] private Text blackRate;
    [SerializeField] private Text whiteRate;
    [SerializeField] private Image background;

    public int index;
    public string roomName;

    private RoomInfo roomInfo;

    public void ViewButtonClicked()
    {
        ModeManager.Instance().SetMode(ModeManager.Mode.Watching);
        WatchingManager.Instance().Initialize(roomInfo);
        PhotonMatchingManager.Instance().JoinRoom(roomName);
    }

    public void SetRoomInfo(RoomInfo _roomInfo, string _roomName)
    {
        this.roomInfo = _roomInfo;
        this.roomName = _roomName;
        blackName.text  = (string)roomInfo.customProperties[PhotonTagList.Player1Name];
        whiteName.text  = (string)roomInfo.customProperties[PhotonTagList.Player2Name];
        // Ratings are cast to int and prefixed with R, so 1500 becomes R1500.
        blackRate.text  = "R"+ (int)roomInfo.customProperties[PhotonTagList.Player1Rating];
        whiteRate.text  = "R"+ (int)roomInfo.customProperties[PhotonTagList.Player2Rating];
    }
}
