using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A pre-battle item toggle: green with its check mark when the item is chosen, gray otherwise.
/// </summary>
public class ItemButton : MonoBehaviour
{
    [SerializeField]
    private Image backgroundImage;

    [SerializeField]
    private GameObject checkMark;

    public bool IsEnable { get; private set; }

    public void SetEnable(bool enable)
    {
        IsEnable = enable;
        backgroundImage.color = enable ? ColorUtility.GreenColor() : ColorUtility.GrayColor();
        checkMark.SetActive(enable);
    }
}
