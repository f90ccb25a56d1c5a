/*
 * Update button handler that only hands off to VersionUtility.OpenStore.
 */
using UnityEngine;

public class ForceUpdatePanel : MonoBehaviour {

	public void UpdateButtonClicked()
    {
        VersionUtility.OpenStore();
    }
}
