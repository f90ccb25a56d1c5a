/*
 * Shows and hides a connecting indicator. On Awake, the instance marked isLoadPanel publishes its
 * load object and backdrop through static fields, so every instance shares them. While that load
 * object exists, Show activates it instead of this panel. The Fb-login variants set fbLoginMode,
 * so a plain Hide cannot deactivate the panel until HideFbLogin clears it.
 */
using UnityEngine;

public class NetworkConnectingPanel : MonoBehaviour
{
    public bool isLoadPanel;
    public LoadTest loadTest;
    public GameObject bg;

    private bool fbLoginMode;

    public static LoadTest loadTestStatic;
    public static NetworkConnectingPanel loadPanel;
    public static GameObject bgStatic;

    void Awake()
    {
        if (this.isLoadPanel) {
            // Keeps the load object alive across scene loads, so later scenes can still show it
            // and destroy it.
            GameObject.DontDestroyOnLoad(this.loadTest.gameObject);
            loadPanel = this;
            loadTestStatic = this.loadTest;
            bgStatic = this.bg;
        }
    }
    
    public void ShowFbLogin()
    {
        fbLoginMode = true;
        Show();
    }
    
    public void Show()
    {
        if (loadTestStatic != null) {
            if (bgStatic != null) {
                bgStatic.SetActive(false);
            }
            loadTestStatic.gameObject.SetActive(true);
            return;
        }

        if (bgStatic != null)
        {
            bgStatic.SetActive(true);
        }
        gameObject.SetActive(true);
    }

    public void HideFbLogin()
    {
        fbLoginMode = false;
        Hide();
    }

    public void Hide()
    {
        // Hiding destroys the persistent load object once; after that, Show and Hide fall back to
        // this panel's own object, and Show brings the backdrop back.
        if (loadTestStatic != null) {
            loadTestStatic.gameObject.SetActive(false);
            GameObject.Destroy(loadTestStatic.gameObject);
            loadTestStatic = null;
            return;
        }

        if (fbLoginMode) return;
        gameObject.SetActive(false);
    }
}
