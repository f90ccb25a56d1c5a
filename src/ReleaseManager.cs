using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ReleaseManager : MonoBehaviour {
	/// <summary>
	/// Fixed at true here, so the debug branch in Awake never runs.
	/// </summary>
	public static bool IsReleaseMode() {
		return true;
	}
	public static bool IsClipboardMode() {
		return false;
	}
	[SerializeField] private DebugLevelPanel debugLevelPanelPrefab;
	[SerializeField] private Transform shopContent;

	void Awake() {
		// All obscured prefs, including rating and records, are wiped on every launch until the
		// tutorial is finished.
		if (!TutorialManager.Instance().IsTutorialFinish()) {
			ObscuredPrefs.DeleteAll ();
		}
		Application.targetFrameRate = 60;

		// Android 'Theme.AppCompat.Light' style (from AndroidManifest.xml) is required for Facebook SDK. Check that you have an Activity with the same theme or extend it.
		AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activityObject = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");

		AndroidJavaObject resourceManager = activityObject.Call<AndroidJavaObject>("getResources");
		string packageName = activityObject.Call<string>("getPackageName");
		int resourceId = resourceManager.Call<int>("getIdentifier", "Theme.AppCompat.Light", "style", packageName);
		 
		activityObject.Call("setTheme", resourceId); // requires Android API 11

		if (ReleaseManager.IsReleaseMode ()) {
			Debug.logger.logEnabled = false;
		} else {
			// デバッグ中
			Debug.logger.logEnabled = true;

			// The debug panel is placed inside the shop content so it shows on the shop screen.
			DebugLevelPanel debugLevelPanel = Object.Instantiate (debugLevelPanelPrefab, shopContent);
		}
	}
}
