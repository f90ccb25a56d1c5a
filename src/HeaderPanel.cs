using UnityEngine;

/// <summary>
/// The header bar above the menu screens; ModeManager shows it on the menu screens and hides it
/// during matches and replays. It carries the profile card, filled with the top screen and again
/// when the settings close, and the settings button.
/// </summary>
public class HeaderPanel : MonoBehaviour
{
    [SerializeField]
    private ProfilePanel profilePanel;
    [SerializeField]
    private SettingPanel settingPanel;

    private void Awake()
    {
        settingPanel.refreshAction = profilePanel.Show;
    }

    public void SettingButtonClicked()
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();
        settingPanel.gameObject.SetActive(true);
        settingPanel.Show();
    }
}
