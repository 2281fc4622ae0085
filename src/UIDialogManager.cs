/*
 * Shows and hides dialogs by name through one UIDialogController per name. ShowDialog creates that
 * controller on first use: it adopts a child controller with the same name, or else makes a new
 * child, then initializes and caches it. The hide and destroy calls pass through to the cached
 * controllers. A dialog counts as open while its state is Showing or Shown. The depth queries read
 * DialogState, or the controllers' dialogs for the always-on-top ones.
 */
using System.Collections.Generic;
using UnityEngine;
using iTweens;

public class UIDialogManager : MonoBehaviour
{
    public iTweenEvent tweenShow;
    public iTweenEvent tweenHide;
    public iTweenEvent tweenShake;
    public float TweenShowTime = 0.3f;
    public float TweenHideTime = 0.3f;

    /// <summary>
    /// This field shares its name with the DialogState enum, which is why IsOpen names the enum
    /// through global::.
    /// </summary>
    public Dictionary<UIDialogName, UIDialog> DialogState = new Dictionary<UIDialogName, UIDialog>();

    private Dictionary<UIDialogName, UIDialogController> controllers = new Dictionary<UIDialogName, UIDialogController>();

    /// <summary>
    /// Example: open dialogs at depths 2 and 5 give 5. The result is -1 when none is open.
    /// </summary>
    public int ActiveFrontDepth
    {
        get
        {
            int depth = -1;
            foreach (UIDialog dlg in DialogState.Values)
            {
                if (IsOpen(dlg) && dlg.Depth > depth)
                {
                    depth = dlg.Depth;
                }
            }
            return depth;
        }
    }

    public int AlwaysOnTopDialogFrontDepth
    {
        get
        {
            return AlwaysOnTopDepth(true);
        }
    }

    public int AlwaysOnTopDialogBackDepth
    {
        get
        {
            return AlwaysOnTopDepth(false);
        }
    }

    public void ShowDialog(UIDialogName dlgName, object ps)
    {
        UIDialogController controller;
        // Unity's overloaded bool makes a destroyed controller count as missing, so it is looked
        // up again.
        if (!controllers.TryGetValue(dlgName, out controller) || !controller)
        {
            // If several children match, the last one found is kept.
            foreach (Transform child in transform)
            {
                UIDialogController placed = child.GetComponent<UIDialogController>();
                if (placed && placed.dialogName == dlgName)
                {
                    controller = placed;
                }
            }
            if (!controller)
            {
                GameObject go = new GameObject(dlgName + "Controller");
                go.transform.SetParent(transform);
                controller = go.AddComponent<UIDialogController>();
            }
            // Init runs only when the controller is first cached, and DoShow runs on every call.
            controller.Init(this, dlgName);
            controllers[dlgName] = controller;
        }
        controller.DoShow(dlgName, ps);
    }

    public void HideDialog(UIDialogName dlgName, bool noAnim)
    {
        UIDialogController controller;
        if (controllers.TryGetValue(dlgName, out controller) && controller)
        {
            controller.DoHide(noAnim);
        }
    }

    public void HideAllDialog()
    {
        foreach (UIDialogController controller in controllers.Values)
        {
            controller.DoHide(false);
        }
    }

    public void DestroyAllDialog()
    {
        foreach (UIDialogController controller in controllers.Values)
        {
            controller.DoDestroy();
        }
    }

    public UIDialog GetOpenDialog(UIDialogName dlgName)
    {
        UIDialog dlg;
        if (DialogState.TryGetValue(dlgName, out dlg) && IsOpen(dlg))
        {
            return dlg;
        }
        return null;
    }

    public bool IsHaveDialogShow()
    {
        foreach (UIDialog dlg in DialogState.Values)
        {
            if (IsOpen(dlg))
            {
                return true;
            }
        }
        return false;
    }

    public UIDialog GetDialogFromCacheOrCreateDefault(UIDialogName dlgName)
    {
        UIDialog dlg;
        if (DialogState.TryGetValue(dlgName, out dlg) && dlg)
        {
            return dlg;
        }

        // The object starts inactive, so a UIMessageDialog's Awake, which builds its popup, waits
        // until it is activated. The CanvasGroup is added first so that OnInit can find it.
        GameObject go = new GameObject(dlgName.ToString());
        go.SetActive(false);
        go.transform.SetParent(transform);
        go.AddComponent<CanvasGroup>();
        if (dlgName == UIDialogName.MessageDialog)
        {
            dlg = go.AddComponent<UIMessageDialog>();
        }
        else
        {
            dlg = go.AddComponent<UIDialog>();
        }
        dlg.dialogName = dlgName;
        return dlg;
    }

    public void ShowMessageDialog(UIMessageDialogParameter ps)
    {
        ShowDialog(UIDialogName.MessageDialog, ps);
    }

    public void HideMessageDialog()
    {
        HideDialog(UIDialogName.MessageDialog, false);
    }

    private static bool IsOpen(UIDialog dlg)
    {
        // A destroyed or null dialog is never open.
        return dlg && (dlg.state == global::DialogState.Showing || dlg.state == global::DialogState.Shown);
    }

    /// <summary>
    /// front picks the highest depth and back the lowest, among open dialogs of controllers marked
    /// alwaysOnTop. The found flag lets the first match seed the value, so back is not stuck at the
    /// starting 0. Example: depths 3 and 7 give 7 for front and 3 for back. The result is 0 when
    /// none match.
    /// </summary>
    private int AlwaysOnTopDepth(bool front)
    {
        int depth = 0;
        bool found = false;
        foreach (UIDialogController controller in controllers.Values)
        {
            UIDialog dlg = controller.Dialog;
            if (!controller.alwaysOnTop || !IsOpen(dlg))
            {
                continue;
            }
            if (!found || (front ? dlg.Depth > depth : dlg.Depth < depth))
            {
                depth = dlg.Depth;
            }
            found = true;
        }
        return depth;
    }
}
