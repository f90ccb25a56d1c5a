// Stands in for Photon.PunBehaviour (PUN classic): a MonoBehaviour with the PUN callbacks as empty
// virtual methods. The stand-in server delivers callbacks by method name (see PhotonNetwork), so a
// subclass that declares one without override still receives it.
using ExitGames.Client.Photon;

namespace Photon
{
    public class PunBehaviour : UnityEngine.MonoBehaviour
    {
        public virtual void OnJoinedRoom() { }
        public virtual void OnLeftRoom() { }
        public virtual void OnPhotonJoinRoomFailed(object[] codeAndMsg) { }
        public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer) { }
        public virtual void OnPhotonCustomRoomPropertiesChanged(Hashtable propertiesThatChanged) { }
        public virtual void OnPhotonMaxCccuReached() { }
    }
}
