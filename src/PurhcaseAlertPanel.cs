/*
 * A status panel for a store purchase. Show activates it in the "purchasing" state with both OK
 * buttons hidden. One of CompletePurchase, FailedPurchase or CanceledPurchase then swaps in its
 * message and reveals both OK buttons. OKButtonClicked runs any stored action and deactivates the
 * panel.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class PurhcaseAlertPanel : MonoBehaviour 
{
    [SerializeField]
    private Text onPurchaseText;

    [SerializeField]
    private Text completeText;

    [SerializeField]
    private Text failedText;

    [SerializeField]
    private Text canceledText;

    [SerializeField]
    private Button okButton;

    [SerializeField]
    private Button okButton2;

    /// <summary>
    /// Set only by CompletePurchase and cleared by each Show, so failed and canceled results close
    /// without running an action.
    /// </summary>
    private System.Action okButtonClicked;

    public void Show()
    {
        okButtonClicked = null;
        this.gameObject.SetActive(true);
        onPurchaseText.gameObject.SetActive(true);
        completeText.gameObject.SetActive(false);
        failedText.gameObject.SetActive(false);
        canceledText.gameObject.SetActive(false);
        okButton.gameObject.SetActive(false);
        okButton2.gameObject.SetActive(false);
    }

    public bool IsPossibleOK()
    {
        // The first OK button appears only in a result state, so this reports whether a result has
        // arrived.
        return okButton.gameObject.activeSelf;
    }

    public void OKButtonClicked()
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();

        // CompletePurchase defaults the action to null, and it stays null after a failure or
        // cancel.
        if (this.okButtonClicked != null)
        {
            this.okButtonClicked();
        }

        this.gameObject.SetActive(false);
    }

    public void CompletePurchase(System.Action okButtonClickedAction = null)
    {
        okButtonClicked = okButtonClickedAction;
        onPurchaseText.gameObject.SetActive(false);
        completeText.gameObject.SetActive(true);
        okButton.gameObject.SetActive(true);
        okButton2.gameObject.SetActive(true);
    }

    public void FailedPurchase()
    {
        onPurchaseText.gameObject.SetActive(false);
        failedText.gameObject.SetActive(true);
        okButton.gameObject.SetActive(true);
        okButton2.gameObject.SetActive(true);
    }

    public void CanceledPurchase()
    {
        onPurchaseText.gameObject.SetActive(false);
        canceledText.gameObject.SetActive(true);
        okButton.gameObject.SetActive(true);
        okButton2.gameObject.SetActive(true);
    }
}
