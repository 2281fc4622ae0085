/*
 * Awake builds a title, a body and a confirm button with its label when no popup is assigned, and
 * always wires the confirm click. OnShow fills the texts from a UIMessageDialogParameter, then
 * hands on to the base show timing. Confirm asks the manager to hide the message dialog, then runs
 * the callback.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIMessageDialog : UIDialog
{
    public PopupManager popup;

    private UIMessageDialogParameter parameter;

    private void Awake()
    {
        if (!popup)
        {
            popup = gameObject.AddComponent<PopupManager>();
            popup.popupName = AddText("Title", transform);
            popup.popupParameter = AddText("Body", transform);
            GameObject button = new GameObject("ConfirmButton");
            button.transform.SetParent(transform);
            popup.confirmButton = button.AddComponent<Button>();
            popup.textConfirmButton = AddText("ConfirmText", button.transform);
        }
        // Awake runs once per component, so the listener is added only once.
        popup.confirmButton.onClick.AddListener(OnConfirm);
    }

    public override IEnumerator OnShow(object ps)
    {
        parameter = ps as UIMessageDialogParameter;
        if (parameter != null)
        {
            popup.popupName.text = parameter.MessageTitle;
            popup.popupParameter.text = parameter.MessageBody;
            // The Ok style shows "OK", and any other style shows its enum name.
            popup.textConfirmButton.text = parameter.dialogActionStyle == UIMessageDialogActionStyle.Ok ? "OK" : parameter.dialogActionStyle.ToString();
        }
        // OnShow itself has no yield, so the texts are set as soon as it is called. The returned
        // base enumerator does the Showing-to-Shown wait.
        return base.OnShow(ps);
    }

    private void OnConfirm()
    {
        // The parameters are kept in a local first, so the callback comes from the show this
        // confirm belongs to, even if parameter changes during the hide.
        UIMessageDialogParameter ps = parameter;
        dialogManager.HideMessageDialog();
        if (ps != null && ps.OnMessageBoxActionCallback != null)
        {
            ps.OnMessageBoxActionCallback();
        }
    }

    private static TextMeshProUGUI AddText(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        return go.AddComponent<TextMeshProUGUI>();
    }
}
