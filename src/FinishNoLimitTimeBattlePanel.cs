using UnityEngine;

/// <summary>
/// One-time notice that the beginner battles without a time limit are over.
/// </summary>
public class FinishNoLimitTimeBattlePanel : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void OKButtonClicked()
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();
        gameObject.SetActive(false);
    }
}
