/*
 * The host's part: builds the boot scene in code as the scene file holds it. Every object is made
 * under an inactive root so that its fields are set before Awake, as the scene loader does.
 */
using System.Reflection;
using Evvezo.Utils;
using iTweens;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the boot hierarchy component by component and wires by hand the references that a scene
/// file would hold as serialized fields.
/// </summary>
public static class BootScene
{
    /// <summary>
    /// Returns the LoadConfigController so the caller can reach the boot flow. Every component is
    /// added while the root is inactive, and all of them wake together when the root is activated
    /// at the end.
    /// </summary>
    public static LoadConfigController Build(string linkConfigVersion)
    {
        GameObject root = new GameObject("Boot");
        // While the root is inactive, AddComponent does not run Awake on its children, so
        // singletons register and references are filled only after every field below is set.
        root.SetActive(false);
        Node("MessageBus", root.transform).AddComponent<MessageBus>();
        Node("GameGlobalServices", root.transform).AddComponent<GameGlobalServices>();
        Node("EventSystem", root.transform).AddComponent<EventSystem>();

        // UI nodes pass rect true so they get a RectTransform under the canvas in place of a plain
        // Transform.
        GameObject ui = Node("UIManager", root.transform, true);
        Canvas canvas = ui.AddComponent<Canvas>();
        ui.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1080, 1920);
        UIManager uiManager = ui.AddComponent<UIManager>();
        uiManager.rootUI = ui.transform;
        uiManager.UiCamera = Node("UICamera", ui.transform).AddComponent<Camera>();
        // The canvas renders through the same camera that UIManager holds as UiCamera.
        canvas.worldCamera = uiManager.UiCamera;
        uiManager.rtViewRect = (RectTransform)Node("ViewRect", ui.transform, true).transform;
        UIDialogManager dialogs = Node("DialogManager", ui.transform, true).AddComponent<UIDialogManager>();
        dialogs.tweenShow = Node("TweenShow", dialogs.transform).AddComponent<iTweenEvent>();
        dialogs.tweenHide = Node("TweenHide", dialogs.transform).AddComponent<iTweenEvent>();
        // The hide tween scales dialogs to half in x and y and keeps z at 1.
        dialogs.tweenHide.scale = new Vector3(0.5f, 0.5f, 1f);
        dialogs.tweenShake = Node("TweenShake", dialogs.transform).AddComponent<iTweenEvent>();
        uiManager.uiDialogManage = dialogs;
        uiManager.uiNotificationManage = Node("Alert", ui.transform, true).AddComponent<UIAlert>();
        uiManager.rtLoading = (RectTransform)Node("LoadingOverlay", ui.transform, true).transform;
        uiManager.txtLoadingContent = Node("LoadingText", uiManager.rtLoading).AddComponent<Text>();

        GameObject transition = Node("Transition", ui.transform, true);
        TransitionController controller = transition.AddComponent<TransitionController>();
        controller.transitionAnimator = transition.AddComponent<Animator>();
        controller.objLoading = Node("Loading", transition.transform, true);
        controller.loadingAnimator = controller.objLoading.AddComponent<Animator>();
        controller.bgAnimation = Node("Background", transition.transform).AddComponent<BackgroundAnimation>();
        // listShow holds a single object, the background camera node.
        controller.bgAnimation.listShow = new GameObject[] { Node("BackgroundCamera", controller.bgAnimation.transform) };
        controller.inCircle = Node("InCircle", controller.objLoading.transform).AddComponent<Image>();
        controller.outCircle = Node("OutCircle", controller.objLoading.transform).AddComponent<Image>();
        // lblPercent is private, so it is set through reflection. backgroundMusic at the audio
        // step is set the same way.
        SetField(controller, "lblPercent", Node("Percent", controller.objLoading.transform).AddComponent<Text>());

        AudioManager audio = Node("AudioManager", root.transform).AddComponent<AudioManager>();
        AudioSource music = Node("BackgroundMusic", audio.transform).AddComponent<AudioSource>();
        // With playOnAwake off, the music does not start when the root is activated. loop keeps it
        // repeating once it is played.
        music.playOnAwake = false;
        music.loop = true;
        SetField(audio, "backgroundMusic", music);

        LoadConfigController loader = Node("LoadConfig", root.transform).AddComponent<LoadConfigController>();
        // This is set before activation so that the controller's Start reads it. An empty value
        // makes Start skip the downloads and finish at once.
        loader.linkConfigVersion = linkConfigVersion;
        root.SetActive(true);
        return loader;
    }

    /// <summary>
    /// Makes a named child of parent. With rect true, the object is created with a RectTransform.
    /// Under the inactive root, every node stays inactive in the hierarchy until the root is
    /// activated.
    /// </summary>
    static GameObject Node(string name, Transform parent, bool rect = false)
    {
        GameObject go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.transform.SetParent(parent);
        return go;
    }

    /// <summary>Sets a private serialized field, as the scene loader does.</summary>
    public static void SetField(object target, string field, object value)
    {
        // GetField with Instance and NonPublic looks up a private field by exact name on the
        // runtime type of target. When no field matches, it returns null and SetValue throws a
        // NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
