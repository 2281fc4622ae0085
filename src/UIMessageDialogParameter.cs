/// <summary>
/// Message dialog parameters: title, body, button style and a confirm callback that takes no
/// arguments.
/// </summary>
public enum UIMessageDialogActionStyle
{
    Ok,
}

public class UIMessageDialogParameter : UIDialogDefaultParameter
{
    public delegate void OnMessageBoxAction();

    public string MessageTitle;
    public string MessageBody;
    public UIMessageDialogActionStyle dialogActionStyle;
    public OnMessageBoxAction OnMessageBoxActionCallback;
}
