/*
 * Tracks a dialog's lifecycle state. OnInit links the controller and the nearest UIDialogManager;
 * it must run before OnShow, which reads that manager's TweenShowTime. OnShow moves from Showing
 * to Shown after that delay. OnHide marks Hiding. OnTweenHideCompleted marks Hidden, then disables
 * the object or asks the controller to destroy it, as hideAction says.
 */
using System.Collections;
using UnityEngine;

public enum DialogState
{
    None,
    Showing,
    Shown,
    Hiding,
    Hidden,
}

public enum UIDialogName
{
    MessageDialog,
}

public class UIDialog : UIDepth
{
    public UIDialogName dialogName;
    public DialogState state;
    public CanvasGroup canvasGroup;

    protected UIDialogController controller;
    protected UIDialogManager dialogManager;

    public void OnInit(UIDialogController controller)
    {
        this.controller = controller;
        // GetComponentInParent searches the controller's own object first, then its ancestors.
        dialogManager = controller.GetComponentInParent<UIDialogManager>();
        if (!canvasGroup)
        {
            canvasGroup = GetComponent<CanvasGroup>();
        }
    }

    public virtual IEnumerator OnShow(object ps)
    {
        state = DialogState.Showing;
        yield return new WaitForSeconds(dialogManager.TweenShowTime);
        state = DialogState.Shown;
    }

    public virtual void OnHide()
    {
        state = DialogState.Hiding;
    }

    public void CanvasAlpha(float value)
    {
        canvasGroup.alpha = value;
    }

    public void OnTweenHideCompleted()
    {
        state = DialogState.Hidden;
        if (controller.hideAction == UIDialogController.HideAction.Disable)
        {
            gameObject.SetActive(false);
        }
        else
        {
            controller.DoDestroy();
        }
    }
}
