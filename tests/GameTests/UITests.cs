/*
 * Tests of the dialog system, driven through UIManager's static calls, of the alert and
 * system-message labels, the loading overlay and UI metrics, and of smaller components: depth,
 * dragging, the toggle picker, the panel tween and world layout. Boot builds the scene and steps
 * one frame, then returns the dialog manager. Ctrl adds a controller under that manager, so a test
 * can change one dialog's hide action or on-top flag before showing it. Timing asserts count
 * frames of 1/60 s: a newly shown dialog is still Showing after 17 frames and Shown after 19.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class UITests : SceneTest
{
    const UIDialogName Msg = UIDialogName.MessageDialog;

    static UIDialogManager Boot()
    {
        BootScene.Build(string.Empty);
        // One frame lets the built scene start before UIManager.instance is read.
        Step();
        return UIManager.instance.uiDialogManage;
    }

    /// <summary>A dialog's controller placed under the manager, as the scene holds it.</summary>
    static UIDialogController Ctrl(UIDialogManager dm, UIDialogName name)
    {
        GameObject go = new GameObject(name + "Controller");
        // The controller is parented under the manager, which is where the tests expect it to be
        // found for its dialog name.
        go.transform.SetParent(dm.transform);
        UIDialogController k = go.AddComponent<UIDialogController>();
        k.dialogName = name;
        return k;
    }

    [Fact]
    public void ShowDialogBecomesShownAndHideDisablesIt()
    {
        Boot();
        UIManager.ShowDialog(Msg);
        UIDialog dlg = UIManager.GetOpenDialog(Msg);
        // Hiding while the dialog is still showing has no effect, as the Showing state checked
        // next shows.
        UIManager.HideDialog(Msg);
        Assert.Equal(DialogState.Showing, dlg.state);
        Assert.True(UIManager.instance.IsHaveDialogShow());
        // After 17 frames (about 0.28 s) the dialog is still Showing; after 19 (about 0.32 s) it
        // is Shown with full alpha.
        Step(17);
        Assert.Equal(DialogState.Showing, dlg.state);
        Step(2);
        Assert.Equal(DialogState.Shown, dlg.state);
        Assert.Equal(1f, dlg.canvasGroup.alpha);
        UIManager.HideDialog(Msg);
        Assert.Equal(DialogState.Hiding, dlg.state);
        // Once it is hiding, the dialog no longer counts as open, although it stays active until
        // Hidden.
        Assert.Null(UIManager.GetOpenDialog(Msg));
        StepUntil(() => dlg.state == DialogState.Hidden);
        Assert.False(dlg.gameObject.activeSelf);
        Assert.False(UIManager.instance.IsHaveDialogShow());
    }

    [Fact]
    public void HideDestroysDialogOfDestroyControllerAndNextShowMakesANewOne()
    {
        UIDialogManager dm = Boot();
        Ctrl(dm, Msg).hideAction = UIDialogController.HideAction.Destroy;
        UIManager.ShowDialog(Msg);
        UIDialog dlg = UIManager.GetOpenDialog(Msg);
        Step(19);
        UIManager.HideDialog(Msg);
        // With HideAction.Destroy the dialog object is destroyed, and Unity's overloaded equality
        // then makes dlg compare equal to null.
        StepUntil(() => dlg == null);
        UIManager.ShowDialog(Msg);
        // UnityEngine.Object converts to bool as true only for a live object, so this proves a new
        // dialog was made.
        Assert.True(UIManager.GetOpenDialog(Msg));
    }

    [Fact]
    public void ShowDuringHideWaitsUntilHidden()
    {
        Boot();
        UIManager.ShowDialog(Msg);
        UIDialog dlg = UIManager.GetOpenDialog(Msg);
        Step(19);
        UIManager.HideDialog(Msg);
        // A Show during Hiding does not cut the hide short: one frame later the state is still
        // Hiding, and only afterwards does the dialog go on to Shown.
        UIManager.ShowDialog(Msg);
        Step();
        Assert.Equal(DialogState.Hiding, dlg.state);
        StepUntil(() => dlg.state == DialogState.Shown);
        Assert.True(dlg.gameObject.activeSelf);
    }

    [Fact]
    public void DialogsStackByDepthWithAlwaysOnTopInFrontThenHideAllAndDestroyAll()
    {
        UIDialogManager dm = Boot();
        Dictionary<UIDialogName, UIDialog> s = dm.DialogState;
        // Plain enum values 1, 2 and 3 stand for three further dialogs, and only the third gets an
        // always-on-top controller.
        UIDialogName a = (UIDialogName)1, b = (UIDialogName)2, top = (UIDialogName)3;
        Ctrl(dm, top).alwaysOnTop = true;
        UIManager.ShowDialog(top);
        UIManager.ShowDialog(a);
        Step(19);
        // Twenty frames after HideAllDialog, both shown dialogs are inactive.
        UIManager.HideAllDialog();
        Step(20);
        Assert.False(s[a].gameObject.activeSelf || s[top].gameObject.activeSelf);
        UIManager.ShowDialog(a);
        UIManager.ShowDialog(top);
        UIManager.ShowDialog(b);
        // Depth goes by the order of showing, except that b, shown after top, still ends up below
        // it because top is always on top.
        Assert.True(s[a].Depth < s[b].Depth && s[b].Depth < s[top].Depth);
        UIManager.DestroyAllDialog();
        // After a frame the destroyed dialogs' dictionary entries compare equal to null.
        Step();
        Assert.True(s[a] == null && s[b] == null && s[top] == null);
        Assert.False(UIManager.instance.IsHaveDialogShow());
    }

    [Fact]
    public void MessageDialogShowsTextsAndOkCallsBackAndHides()
    {
        Boot();
        int called = 0;
        UIManager.ShowMessageDialog("Title", "Body", UIMessageDialogActionStyle.Ok, () => called++);
        UIMessageDialog dlg = (UIMessageDialog)UIManager.GetOpenDialog(Msg);
        // The Ok style labels the confirm button OK.
        Assert.Equal(new[] { "Title", "Body", "OK" }, new[] { dlg.popup.popupName.text, dlg.popup.popupParameter.text, dlg.popup.textConfirmButton.text });
        Step(19);
        // Invoking onClick stands in for a click once the dialog has finished showing. It runs the
        // callback once and starts the hide.
        dlg.popup.confirmButton.onClick.Invoke();
        Assert.Equal(1, called);
        StepUntil(() => !dlg.gameObject.activeSelf);
        // A second message reuses the same dialog object and only updates its texts.
        UIManager.ShowMessageDialog("T2", "B2");
        Assert.Equal("B2", dlg.popup.popupParameter.text);
        Step(19);
        UIManager.HideMessgageDialog();
        Assert.Equal(DialogState.Hiding, dlg.state);
    }

    [Fact]
    public void AlertsAndSystemMessagesShowInTurnThenClear()
    {
        Boot();
        UIAlert alert = UIManager.instance.uiNotificationManage;
        UIManager.ShowAlert("a");
        UIManager.AddSystemMessage("m1");
        UIManager.AddSystemMessage("m2");
        Assert.Equal("a", alert.txtAlert.text);
        Assert.Equal("m1", alert.txtSystemMessage.text);
        // Frames here last 0.25 s. The second system message waits for the first.
        Step(4, 0.25f);
        UIManager.ShowAlert("b");
        // By 2.25 s, b has replaced a in the alert label and m2 has followed m1.
        Step(5, 0.25f);
        Assert.Equal("b", alert.txtAlert.text);
        Assert.Equal("m2", alert.txtSystemMessage.text);
        // By 3.25 s the alert label is empty; by 4.5 s the system-message label is empty too,
        // because only two messages were queued.
        Step(4, 0.25f);
        Assert.Equal("", alert.txtAlert.text);
        Step(5, 0.25f);
        Assert.Equal("", alert.txtSystemMessage.text);
    }

    [Fact]
    public void LoadingOverlayAndUIMetricsFollowTheUIManagerOrFallBackWithoutIt()
    {
        // Before Boot there is no UIManager, so the camera getter returns null and logs, and the
        // metrics fall back to a ratio of 1 and a zero resolution.
        Assert.Null(UIManager.GetUICamera());
        Assert.Contains("Why camera is null", Log);
        Assert.Equal(1f, UIManager.ScaleRatio);
        Assert.Equal(Vector2.zero, UIManager.ReferenceResolution);
        Boot();
        UIManager m = UIManager.instance;
        Assert.False(UIManager.IsLoadingModelVisible);
        UIManager.ShowLoading("Wait");
        Assert.True(UIManager.IsLoadingModelVisible);
        Assert.Equal("Wait", m.txtLoadingContent.text);
        UIManager.HideLoading();
        Assert.False(UIManager.IsLoadingModelVisible);
        Assert.Same(m.UiCamera, UIManager.GetUICamera());
        // On a 540×960 screen against the 1080×1920 reference, either side gives 540 / 1080 = 0.5.
        EngineHost.SetScreen(540, 960);
        Assert.Equal(0.5f, UIManager.ScaleRatio);
        Assert.Equal(new Vector2(1080, 1920), UIManager.ReferenceResolution);
        GameObject go = new GameObject("Map");
        go.SetActive(false);
        MappingUICamera map = go.AddComponent<MappingUICamera>();
        map.canvas = go.AddComponent<Canvas>();
        go.SetActive(true);
        // Once activated, MappingUICamera points its canvas at the UI manager's camera.
        Assert.Same(m.UiCamera, map.canvas.worldCamera);
    }

    [Fact]
    public void UIDepthMovesAmongSiblings()
    {
        Transform parent = new GameObject("P").transform;
        for (int i = 0; i < 3; i++)
            new GameObject("C" + i).transform.SetParent(parent);
        // The component sits on child 1 of three, and Depth follows the sibling index.
        // BringForward moves it to 2, BringBackward back to 1, MoveBack to 0 and MoveFront to the
        // last index, 2.
        UIDepth d = parent.GetChild(1).gameObject.AddComponent<UIDepth>();
        d.BringForward();
        Assert.Equal(2, d.Depth);
        d.BringBackward();
        Assert.Equal(1, d.Depth);
        d.MoveBack();
        Assert.Equal(0, d.Depth);
        d.MoveFront();
        Assert.Equal(2, d.Depth);
    }

    [Fact]
    public void DraggingMovesTheDialogByMouseDeltaWhileSelected()
    {
        // An EventSystem has to exist for the drag to select the dialog.
        new GameObject("ES").AddComponent<EventSystem>();
        UIDepth dialog = new GameObject("Dialog").AddComponent<UIDepth>();
        GameObject handle = new GameObject("Handle", typeof(RectTransform));
        handle.transform.SetParent(dialog.transform);
        UIDraggableDialog drag = handle.AddComponent<UIDraggableDialog>();
        // The handle is what is dragged, but its parent carrying UIDepth is what moves and what
        // gets selected.
        drag.dialogContent = (RectTransform)handle.transform;
        Step();
        EngineHost.SetMousePosition(new Vector3(10, 10, 0));
        // The event data is null; positions come from the mouse position set through EngineHost.
        drag.OnBeginDrag(null);
        Assert.Same(dialog.gameObject, EventSystem.current.currentSelectedGameObject);
        EngineHost.SetMousePosition(new Vector3(40, 30, 0));
        drag.OnDrag(null);
        EngineHost.SetMousePosition(new Vector3(50, 30, 0));
        drag.OnDrag(null);
        // The mouse goes from 10,10 to 40,30 and then 50,30, a total delta of 40,20, which is also
        // the dialog's final position starting from the origin.
        Assert.Equal(new Vector3(40, 20, 0), dialog.transform.localPosition);
        drag.OnEndDrag(null);
        // Ending the drag clears the selection.
        Assert.Null(EventSystem.current.currentSelectedGameObject);
    }

    static Toggle Tog(ToggleGroup g, float x, bool on)
    {
        Toggle t = new GameObject("T" + x).AddComponent<Toggle>();
        // Only x differs between toggles, so the picker's x shows which toggle it follows.
        t.transform.localPosition = new Vector3(x, 0, 0);
        t.group = g;
        t.isOn = on;
        return t;
    }

    static UITogglePicker Picker(ToggleGroup g, params Toggle[] toggles)
    {
        UITogglePicker p = new GameObject("Picker").AddComponent<UITogglePicker>();
        p.gameObject.AddComponent<Image>();
        BootScene.SetField(p, "activedGroup", g);
        BootScene.SetField(p, "toggles", new List<Toggle>(toggles));
        return p;
    }

    [Fact]
    public void TogglePickerAppearsThenFadesOrMovesToTheActiveToggle()
    {
        ToggleGroup g = new GameObject("G").AddComponent<ToggleGroup>();
        Toggle t1 = Tog(g, 10, false), t2 = Tog(g, 20, true);
        UITogglePicker p = Picker(g, t1, t2);
        Image img = p.GetComponent<Image>();
        BootScene.SetField(p, "type", UITogglePicker.TransacionType.FADE);
        Step();
        // After one frame the picker sits on the toggle that is already on, at x 20.
        Assert.Equal(20f, p.transform.localPosition.x);
        t1.isOn = true;
        // With FADE the picker jumps at once to the newly chosen toggle and its image alpha drops
        // to 0, then returns to 1 after 31 frames (about 0.52 s).
        Assert.Equal(10f, p.transform.localPosition.x);
        Assert.Equal(0f, img.color.a);
        Step(31);
        Assert.Equal(1f, img.color.a);
        BootScene.SetField(p, "type", UITogglePicker.TransacionType.MOVE_TO);
        t2.isOn = true;
        Step();
        // With MOVE_TO the picker slides instead: after one frame x lies strictly between 10 and
        // 20, and after 31 frames in all it reaches t2.
        Assert.InRange(p.transform.localPosition.x, 10.5f, 19.5f);
        Step(30);
        Assert.Equal(t2.transform.localPosition, p.transform.localPosition);
    }

    [Fact]
    public void TogglePickerFollowsOnlyTogglesAddedAfterReset()
    {
        ToggleGroup g = new GameObject("G").AddComponent<ToggleGroup>();
        Toggle t1 = Tog(g, 10, true), t2 = Tog(g, 20, false);
        UITogglePicker p = Picker(g, t1, t2);
        // After Reset only toggles added later are followed. t3 belongs to no group.
        p.Reset();
        Toggle t3 = Tog(null, 30, false);
        p.AddToggle(t3);
        Step();
        // The picker is at x 10, on t1, after the first frame. Turning t2 on leaves it there,
        // while turning t3 on moves it to 30.
        Assert.Equal(10f, p.transform.localPosition.x);
        t2.isOn = true;
        Assert.Equal(10f, p.transform.localPosition.x);
        t3.isOn = true;
        Assert.Equal(30f, p.transform.localPosition.x);
    }

    [Fact]
    public void PanelSlidesFromToOverTimeThenBack()
    {
        UISGTweenMove m = new GameObject("Panel", typeof(RectTransform)).AddComponent<UISGTweenMove>();
        m.from = new Vector2(0, -100);
        m.time = 0.5f;
        int done = 0;
        // The slide takes 0.5 s. At 15 frames (0.25 s) y lies strictly inside the path and the
        // callback has not run; at 31 frames it is at to and the callback has run once.
        m.Show(() => done++);
        Assert.Equal(m.from, m.Content.anchoredPosition);
        Step(15);
        Assert.InRange(m.Content.anchoredPosition.y, -99f, -1f);
        Assert.Equal(0, done);
        Step(16);
        Assert.Equal(m.to, m.Content.anchoredPosition);
        Assert.Equal(1, done);
        // Hide runs the slide in reverse, back to from, and calls its own callback.
        m.Hide(() => done++);
        Step(31);
        Assert.Equal(m.from, m.Content.anchoredPosition);
        Assert.Equal(2, done);
    }

    [Fact]
    public void WorldLayoutFitsTheMainCameraView()
    {
        // Clearing screenRatio makes the ratio come from the 1000×2000 screen set next.
        WorldScreenUtil.screenRatio = 0;
        EngineHost.SetScreen(1000, 2000);
        new GameObject("Cam").AddComponent<Camera>().orthographicSize = 5;
        GameObject a = new GameObject("Anchor");
        a.SetActive(false);
        WorldUIAnchor anchor = a.AddComponent<WorldUIAnchor>();
        BootScene.SetField(anchor, "vecWorldAnchorPoint", new Vector2(1, 1));
        BootScene.SetField(anchor, "vecPosition", new Vector2(-1, -1));
        a.SetActive(true);
        // An orthographic size of 5 on a 1:2 screen gives a view 5 wide and 10 tall. Anchor point
        // 1,1 is the top-right corner at 2.5,5, and the offset -1,-1 gives 1.5,4.
        Assert.Equal(new Vector3(1.5f, 4, 0), a.transform.position);
        GameObject f = new GameObject("Full");
        f.SetActive(false);
        f.transform.position = new Vector3(0, 7, 0);
        f.transform.localScale = new Vector3(2, 1, 1);
        WorldUIFullHorizontal full = f.AddComponent<WorldUIFullHorizontal>();
        BootScene.SetField(full, "leftPaddingX", 0.5f);
        BootScene.SetField(full, "rightPaddingX", 1f);
        // The SpriteRenderer is already present once WorldUIFullHorizontal has been added.
        SpriteRenderer sprite = f.GetComponent<SpriteRenderer>();
        sprite.size = new Vector2(1, 3);
        f.SetActive(true);
        Assert.Equal(SpriteDrawMode.Sliced, sprite.drawMode);
        // The view is 5 wide minus paddings of 0.5 and 1, leaving 3.5. Divided by the x scale of 2
        // this gives a width of 1.75, while the height of 3 is kept.
        Assert.Equal(new Vector2(1.75f, 3), sprite.size);
        // x is the left edge -2.5 plus the left padding 0.5, which is -2; y stays at 7.
        Assert.Equal(new Vector3(-2, 7, 0), f.transform.position);
        // The screen turns landscape, yet Right is still 2.5, the half width of the portrait view,
        // because screenRatio was not cleared again.
        EngineHost.SetScreen(2000, 1000);
        Assert.Equal(new Vector2(2.5f, 0), WorldScreenUtil.Right());
    }
}
