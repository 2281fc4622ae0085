/*
 * Shows and hides one named dialog through a UIDialogManager, keeping the live UIDialog instance
 * in the manager's DialogState dictionary keyed by dialogName. Init has to run first, because the
 * tween properties and DoShowDialog dereference dialogManager, which only Init assigns. DoShow
 * routes by the dialog's current state: it waits out a running hide, re-sends OnShow to a dialog
 * already visible, or obtains, layers and activates one and plays the scale and alpha tweens.
 * DoHide plays the hide tween and fades alpha, ending in the dialog's OnTweenHideCompleted, and
 * DoDestroy destroys the stored instance's object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using iTweens;

public class UIDialogController : MonoBehaviour
{
    #region PUBLIC_ATTRIBUTE
    public enum HideAction
    {
        Disable,
        Destroy,
    }

    public UIDialogName dialogName;
    public HideAction hideAction;
    /// <summary>
    /// When set, a shown dialog becomes the last sibling; otherwise its depth is placed relative to
    /// the manager's depths.
    /// </summary>
    public bool alwaysOnTop = false;
    public bool showOverlay = true;
    /// <summary>
    /// When false, showing sets alpha to 1 at once and hiding completes immediately without tweens.
    /// </summary>
    public bool useShowHideEffect = true;

    public iTweens.iTweenEvent TweenShowEffect
    {
        get
        {
            return dialogManager.tweenShow;
        }
    }

    public iTweens.iTweenEvent TweenHideEffect
    {
        get
        {
            return dialogManager.tweenHide;
        }
    }

    public iTweens.iTweenEvent TweenShakeEffect
    {
        get
        {
            return dialogManager.tweenShake;
        }
    }

    /// <summary>
    /// Read and written through the manager's dictionary, so controllers using the same dialogName
    /// share one instance; returns null without a manager or entry, and the setter does nothing
    /// without a manager.
    /// </summary>
    public UIDialog Dialog
    {
        get
        {
            if (dialogManager && dialogManager.DialogState.ContainsKey(dialogName))
            {
                return dialogManager.DialogState[dialogName];
            }
            else
            {
                return null;
            }
        }

        private set
        {
            if (dialogManager)
            {
                if (dialogManager.DialogState.ContainsKey(dialogName))
                {
                    dialogManager.DialogState[dialogName] = value;
                }
                else
                {
                    dialogManager.DialogState.Add(dialogName, value);
                }
            }
        }
    }
    #endregion

    #region PRIVATE_ATTRIBUTE
    private UIDialogManager dialogManager;
    /// <summary>
    /// Starting scale for the show tween: half size in x and y, z unchanged.
    /// </summary>
    private Vector3 beginShowScale = new Vector3(0.5f, 0.5f, 1f);
    #endregion

    #region PUBLIC_METHODS
    public void Init(UIDialogManager uIDialogManage, UIDialogName dlgName)
    {
        dialogManager = uIDialogManage;
        dialogName = dlgName;
    }

    /// <summary>
    /// Returns true when a show was started or queued. A Hiding dialog is retried by WaitToShow; a
    /// state equal to the enum's zero value is treated like Hidden and goes to DoShowDialog.
    /// </summary>
    public bool DoShow(UIDialogName dlgName, object ps = null)
    {
        dialogName = dlgName;
        if (Dialog && Dialog.state == DialogState.Hiding)
        {
            StartCoroutine(WaitToShow(dlgName, ps));
            return true;
        }
        else if (Dialog && Dialog.state != default(DialogState) && Dialog.state != DialogState.Hidden)
        {
            Debug.LogWarning("Already Show " + dialogName);
            StartCoroutine(Dialog.OnShow(ps));
            return true;
        }
        return DoShowDialog(ps);
    }

    public void DoHide(bool noAnim)
    {
        UIDialog currentDialog = Dialog;
        // Also ignores a hide while the dialog is still Showing, so a hide during the show
        // animation is dropped.
        if (!currentDialog || currentDialog.state == DialogState.Hiding || currentDialog.state == DialogState.Hidden || currentDialog.state == DialogState.Showing)
        {
            return;
        }
        float timeToHide = 0.5f;

        currentDialog.OnHide();

        if (useShowHideEffect && !noAnim)
        {
            timeToHide = dialogManager.TweenHideTime;
            TweenHideEffect.SetObjectTarget(currentDialog.gameObject);
            TweenHideEffect.Play();
        }

        if (noAnim || !useShowHideEffect)
        {
            currentDialog.OnTweenHideCompleted();
        }
        else
        {
            // Fades the canvas group alpha from its current value to 0, naming CanvasAlpha to be
            // called on each update and OnTweenHideCompleted at the end.
            iTween.ValueTo(currentDialog.gameObject, iTween.Hash("from", currentDialog.canvasGroup.alpha, "to", 0, "time", timeToHide, "easetype", iTween.EaseType.easeInBack, "onupdate", "CanvasAlpha", "oncomplete", "OnTweenHideCompleted"));
        }
    }

    /// <summary>
    /// The dictionary entry is left in place; Unity's overloaded null checks then treat it as
    /// missing, so the next show obtains a new instance and overwrites it.
    /// </summary>
    public void DoDestroy()
    {
        UIDialog currentDialog = Dialog;
        if (currentDialog != null)
        {
            Debug.LogWarning("Destroy " + currentDialog.dialogName);
            Object.Destroy(currentDialog.gameObject);
        }
    }
    #endregion

    #region PRIVATE_METHODS
    /// <summary>
    /// Polls once per frame until the dialog exists and is no longer Hiding, then reruns DoShow so
    /// the state routing is evaluated again.
    /// </summary>
    private IEnumerator WaitToShow(UIDialogName dlgName, object ps = null)
    {
        while (!Dialog || Dialog.state == DialogState.Hiding)
        {
            yield return null;
        }
        DoShow(dlgName, ps);
    }

    /// <summary>
    /// Returns false when no instance can be obtained or it is already Showing or Shown; OnInit
    /// runs only when a new instance is stored.
    /// </summary>
    private bool DoShowDialog(object ps)
    {
        if (!Dialog)
        {
            Dialog = dialogManager.GetDialogFromCacheOrCreateDefault(dialogName);
            if (Dialog)
            {
                Dialog.OnInit(this);
            }
        }

        if (!Dialog)
        {
            return false;
        }

        if (Dialog.state != DialogState.Showing && Dialog.state != DialogState.Shown)
        {
            // Depth choice example: with AlwaysOnTopDialogFrontDepth above 0 and
            // AlwaysOnTopDialogBackDepth 5, the dialog gets depth 4, just behind the always-on-top
            // group.
            if (alwaysOnTop)
            {
                Dialog.MoveFront();
            }
            else if (dialogManager.AlwaysOnTopDialogFrontDepth > 0)
            {
                Dialog.Depth = (dialogManager.AlwaysOnTopDialogBackDepth - 1);
            }
            else
            {
                Dialog.Depth = (dialogManager.ActiveFrontDepth + 1);
            }

            Dialog.gameObject.SetActive(true);

            float timeToShow = 0.5f;
            if (useShowHideEffect)
            {
                // Scale is reset before the show tween so each show starts from half size; alpha
                // separately tweens from 0 to 1.
                Dialog.transform.localScale = beginShowScale;

                timeToShow = dialogManager.TweenShowTime;
                TweenShowEffect.SetObjectTarget(Dialog.gameObject);
                TweenShowEffect.Play();

                iTween.ValueTo(Dialog.gameObject, iTween.Hash("from", 0, "to", 1, "time", timeToShow, "easetype", iTween.EaseType.easeOutBack, "onupdate", "CanvasAlpha"));
            }
            else
            {
                Dialog.canvasGroup.alpha = 1;
            }

            StartCoroutine(Dialog.OnShow(ps));
            return true;
        }

        return false;
    }
    #endregion
}
