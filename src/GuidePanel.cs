using UnityEngine;

/// <summary>
/// The help pop-up of the item panel: explains the items, or the friend battle when the item panel
/// was opened for a friend.
/// </summary>
public class GuidePanel : MonoBehaviour
{
    public enum GuideType
    {
        Item,
        Friend,
    }

    [SerializeField]
    private GameObject itemGuide;

    [SerializeField]
    private GameObject friendGuide;

    private GuideType guideType = GuideType.Item;

    public void SetGuideType(GuideType type)
    {
        guideType = type;
    }

    public void Show()
    {
        itemGuide.SetActive(guideType == GuideType.Item);
        friendGuide.SetActive(guideType == GuideType.Friend);
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void CloseButtonClicked()
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();
        Hide();
    }
}
