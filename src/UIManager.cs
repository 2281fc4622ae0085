/*
 * A singleton UI hub whose static entry points forward to the dialog manager, the alert component
 * and a loading overlay on the scene's instance. Most statics do nothing or return a default when
 * the instance or target component is missing; ShowLoading and HideLoading check only the
 * instance. Start fills unassigned references from this object or its children, orders the layers
 * and hides the overlay.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Evvezo.Utils;

public class UIManager : SingletonMono<UIManager> {

	//Declare public or non-public variables
    
    //Size of all UI 
    [HideInInspector] public Canvas canvas;
    [HideInInspector] public CanvasScaler canvasScaler;

    //Dialog
    public UIDialogManager uiDialogManage;

    public UIAlert uiNotificationManage;

    //UI Loading
    public RectTransform rtLoading;
    public Text txtLoadingContent;
    
    public RectTransform rtViewRect;

    public Camera UiCamera;
    public Transform rootUI;

    /// <summary>
    /// Logs an error and returns null without an instance; otherwise returns the assigned camera,
    /// which may itself be null.
    /// </summary>
    public static Camera GetUICamera()
    {
    	if(UIManager.instance == null) {
    		Debug.LogError("Why camera is null");
    		return null;
    	}
    	return UIManager.instance.UiCamera;
    }
    
	/// <summary>
	/// Screen height over the scaler's reference height, e.g. 2160 / 1080 = 2; falls back to 1
	/// without an instance or scaler. Only height is used, whatever the scaler's match setting.
	/// </summary>
	public static float ScaleRatio {
		get {
			if (UIManager.instance && UIManager.instance.canvasScaler) 
			{
				return Screen.height / UIManager.instance.canvasScaler.referenceResolution.y;
            }
            return 1;
		}
	}

    /// <summary>
    /// Not guarded like the statics: uiDialogManage must be assigned before this is called.
    /// </summary>
    public bool IsHaveDialogShow() {
        return uiDialogManage.IsHaveDialogShow();
    }

    //Loading
    public static bool IsLoadingModelVisible {
        // Reports the overlay's own activeSelf flag, so it can be true while an inactive parent
        // hides it; false when instance or overlay is missing.
        get {
            if (UIManager.instance && UIManager.instance.rtLoading) return UIManager.instance.rtLoading.gameObject.activeSelf;
            return false;
        }
        // Silently ignores the value when instance or overlay is missing, which lets Start call it
        // unconditionally.
        set {
            if (!UIManager.instance || !UIManager.instance.rtLoading) return;
            
            UIManager.instance.rtLoading.gameObject.SetActive (value);
        }
    }

    public static Vector2 ReferenceResolution
    {
        get {

            if (UIManager.instance == null || UIManager.instance.canvasScaler == null) return Vector2.zero;

            return UIManager.instance.canvasScaler.referenceResolution;
        }
    }

	// Use this for initialization
	void Start () {
		// GetComponent searches only this object, while the dialog and alert managers below are
		// also searched in children.
		if (!canvas) canvas = GetComponent<Canvas>();
		if (!canvasScaler) canvasScaler = GetComponent<CanvasScaler>();

        if (!uiDialogManage)
            uiDialogManage = GetComponentInChildren<UIDialogManager>();
        if (!uiNotificationManage)
            uiNotificationManage = GetComponentInChildren<UIAlert>();

        // Under one shared parent this leaves dialogs first, the view rect next and loading after
        // them, so loading draws on top. Each call shifts the others: if the view rect sat after
        // loading, setting it to 1 pushes loading to 3, but the relative order still holds.
        if (uiDialogManage)
        {
            uiDialogManage.transform.SetSiblingIndex(0);
        }
        
        if (rtLoading)
        {
            rtLoading.SetSiblingIndex(2);
        }
        if (rtViewRect)
        {
            rtViewRect.SetSiblingIndex(1);
        }        
        //Init
        IsLoadingModelVisible = false;

    }
    
	// Update is called once per frame
	void Update () {
        
    }

    //======= Dialog
    public static void ShowDialog(UIDialogName dlgName, object ps = null)
    {
        if (!UIManager.instance || !UIManager.instance.uiDialogManage) return;
        
        UIManager.instance.uiDialogManage.ShowDialog (dlgName, ps);
        // Runs only after the guard passes, and after the dialog call returns.
        UserPropertiesTracker.Instance.UpdateTotalPlayTime();
	}

    public static UIDialog GetOpenDialog(UIDialogName dlgName)
    {
        if (!UIManager.instance || !UIManager.instance.uiDialogManage) return null;
        return UIManager.instance.uiDialogManage.GetOpenDialog(dlgName);
    }

	public static void HideDialog(UIDialogName dlgName)
	{
        if (!UIManager.instance || !UIManager.instance.uiDialogManage) return;
        
        UIManager.instance.uiDialogManage.HideDialog (dlgName, false);
    }

    public static void HideAllDialog() {
        if (!UIManager.instance || !UIManager.instance.uiDialogManage) return;
        
        UIManager.instance.uiDialogManage.HideAllDialog();
    }
    
    public static void DestroyAllDialog()
    {
        if (!UIManager.instance || !UIManager.instance.uiDialogManage) return;
        
        UIManager.instance.uiDialogManage.DestroyAllDialog();
    }
    
    /// <summary>
    /// Hides the loading overlay first, then overwrites title, body, style and callback on ps, so a
    /// supplied ps contributes only its other fields; null gets a fresh one.
    /// </summary>
    public static void ShowMessageDialog(
        string title,
        string message,
        UIMessageDialogActionStyle style = UIMessageDialogActionStyle.Ok,
        UIMessageDialogParameter.OnMessageBoxAction callback = null,
        UIMessageDialogParameter ps = null) {

        UIManager.HideLoading();

        if (ps == null)
            ps = new UIMessageDialogParameter();
        ps.MessageTitle = title;
        ps.MessageBody = message;
        ps.dialogActionStyle = style;
        ps.OnMessageBoxActionCallback = callback;
        UIManager.ShowMessageDialog(ps);
    }

    private static void ShowMessageDialog(UIMessageDialogParameter ps) {
        if (!UIManager.instance || !UIManager.instance.uiDialogManage) return;
        
        UIManager.instance.uiDialogManage.ShowMessageDialog(ps);
    }
    
    public static void HideMessgageDialog()
    {
        if (!UIManager.instance || !UIManager.instance.uiDialogManage) return;
        
        UIManager.instance.uiDialogManage.HideMessageDialog();
    }
    
    //======= Notification
    public static void AddSystemMessage(string msg)
    {
        if (!UIManager.instance || !UIManager.instance.uiNotificationManage) return;
        
        UIManager.instance.uiNotificationManage.AddSystemMessage(msg);
    }   

    // Alert - Popup Show
    public static void ShowAlert(string msg, AlertType type = AlertType.Normal)
    {
        if (!UIManager.instance || !UIManager.instance.uiNotificationManage) return;
        
        UIManager.instance.uiNotificationManage.ShowAlertMessage(msg, type);
    }
    
    /// <summary>
    /// Only instance is checked: rtLoading and txtLoadingContent must be assigned or this throws.
    /// The default empty text clears any earlier message.
    /// </summary>
    public static void ShowLoading(string text = "") {
		if (!instance)  return;
        Debug.Log("ShowLoading:" + text);
        instance.rtLoading.gameObject.SetActive(true);
        instance.txtLoadingContent.text = text;
    }

    /// <summary>
    /// Also called by ShowMessageDialog, so opening a message box always removes the overlay.
    /// </summary>
    public static void HideLoading(){
		if (!instance)  return;
        Debug.Log("HideLoading");
        instance.rtLoading.gameObject.SetActive(false);
    }
}
