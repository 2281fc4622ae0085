/*
 * Tests of GameGlobalServices and the push-notification path, each starting on a fresh scene from
 * SceneTest. Services are reached through the SingletonMono instance or a freshly added component.
 * Results are checked through NotificationManager's list, MessageBus announcements,
 * AnalyticService events, PlayerPrefs, a TransitionController wired by hand and files under
 * dataPath. Tests that depend on time advance the engine with Step, or with StepUntil when work
 * runs on another thread.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Evvezo.Push;
using Evvezo.Utils;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServicesTests : SceneTest
{
    [Fact]
    public void ProcessingLocalPushClearsShownAndRegistersFourReminders()
    {
        new LoadConfigLocalization().LoadFromLocal(false);
        NotificationManager push = NotificationManager.instance;
        // Clearing the list makes the expected ids exact: notification 1 has delay 0 and is marked
        // shown, and notification 2 is pending for an hour (3600 s).
        push.notifications.Clear();
        push.RegisterNotification(new AmaNotificationData(1, 0, "shown", "", "", ""));
        push.RegisterNotification(new AmaNotificationData(2, 3600, "pending", "", "", ""));

        SingletonMono<GameGlobalServices>.Instance.ProcessingLocalPush();

        // After processing, the zero-delay notification 1 is gone, 2 is kept at index 0, and four
        // reminders with ids 101 to 104 follow in that order.
        Assert.Equal(new[] { 2, 101, 102, 103, 104 }, push.notifications.Select(n => n.data.id));
        int[] days = { 1, 3, 7, 30 };
        int[] rubies = { 5, 10, 20, 50 };
        for (int i = 0; i < 4; i++)
        {
            // The index is i + 1 so that it skips the kept notification 2 at index 0.
            AmaNotificationData data = push.notifications[i + 1].data;
            // Delays are in seconds, so day 1 gives 86400 and day 30 gives 2592000.
            Assert.Equal(days[i] * 86400, data.delay);
            Assert.Equal("Your " + rubies[i] + " ruby reward is waiting!", data.body);
            // extra_info holds JSON whose ruby field equals the amount named in the body.
            Assert.Equal(rubies[i], JsonUtility.FromJson<AmaPushExtraData>(data.extra_info).ruby);
        }
    }

    [Fact]
    public void OpeningAPushLogsEventsAndKeepsTheAnnouncedRuby()
    {
        // This is a fresh component rather than the singleton, and its push data is read back
        // below.
        GameGlobalServices services = new GameObject("s").AddComponent<GameGlobalServices>();
        int announced = 0;
        SingletonMono<MessageBus>.Instance.Subscribe(MessageBusType.ComebackFromPushWithExtraData, m => announced++);
        // The notification has id 101, event name open_push_1d_event and extra JSON carrying ruby
        // 5.
        AmaNotificationData data = new AmaNotificationData(101, 0, "b", "", "open_push_1d_event", "{\"ruby\":5}");

        // The first call logs the notification's own event and then open_from_push, and announces
        // once. The second, with empty JSON, logs only open_from_push, does not announce, and
        // leaves the stored ruby of 5 in place.
        EvvezoPushAction.OpenFromPushCallBack(JsonUtility.ToJson(data));
        EvvezoPushAction.OpenFromPushCallBack("{}");
        Assert.Equal(5, services.GetPushData().ruby);
        Assert.Equal(1, announced);
        Assert.Equal(new[] { "open_push_1d_event", "open_from_push", "open_from_push" },
            SingletonMono<AnalyticService>.Instance.events.Select(e => e.name));

        // After the reset, unparseable input leaves no push data and logs an exception text, yet
        // one event is still added, which takes the count from 3 to 4.
        services.ResetPushData();
        EvvezoPushAction.OpenFromPushCallBack("not json");
        Assert.Null(services.GetPushData());
        Assert.Contains("SetPushData Exception", Log);
        Assert.Equal(4, SingletonMono<AnalyticService>.Instance.events.Count);
    }

    [Fact]
    public void TutorialFlagIsKeptInPlayerPrefs()
    {
        GameGlobalServices services = SingletonMono<GameGlobalServices>.Instance;
        // With nothing saved, CheckPlayTutorial reports 1. SetFinishTutorial(0) stores 0 under
        // Beat_Maker_Tutorial, and CheckPlayTutorial then reads that 0 back.
        Assert.Equal(1, services.CheckPlayTutorial());
        services.SetFinishTutorial(0);
        Assert.Equal(0, PlayerPrefs.GetInt("Beat_Maker_Tutorial"));
        Assert.Equal(0, services.CheckPlayTutorial());
    }

    [Fact]
    public void ShowHideTransitionDrivesTheTransitionController()
    {
        GameObject go = new GameObject("Transition");
        // The object stays inactive while its fields are set, so they are in place before the
        // components see activation.
        go.SetActive(false);
        TransitionController transition = go.AddComponent<TransitionController>();
        transition.transitionAnimator = go.AddComponent<Animator>();
        transition.objLoading = new GameObject("Loading");
        transition.inCircle = new GameObject("InCircle").AddComponent<Image>();
        transition.bgAnimation = new GameObject("Background").AddComponent<BackgroundAnimation>();
        GameObject background = new GameObject("BackgroundCamera");
        transition.bgAnimation.listShow = new[] { background };
        Text percent = new GameObject("Percent").AddComponent<Text>();
        BootScene.SetField(transition, "lblPercent", percent);
        go.SetActive(true);
        // After 40 frames with no progress message the label reads 0 %. A ProgressLoading message
        // carrying 40 then sets it to 40 %.
        Step(40);
        Assert.Equal("0 %", percent.text);
        MessageBus.Annouce(new Message(MessageBusType.ProgressLoading, 40));
        Assert.Equal("40 %", percent.text);

        GameGlobalServices services = SingletonMono<GameGlobalServices>.Instance;
        services.ShowHideTransition(0, TransitionShowHideEffect.HideImmediately);
        // A Hide after HideImmediately fires no second trigger, as the trigger list below shows,
        // yet the loading object ends up hidden.
        services.ShowHideTransition(0, TransitionShowHideEffect.Hide);
        Assert.False(transition.objLoading.activeSelf);
        // The background camera is switched off so the test can see Show turn it back on through
        // bgAnimation.listShow.
        background.SetActive(false);
        services.ShowHideTransition(0, TransitionShowHideEffect.Show);
        // A ShowImmediately after Show adds no trigger, so only HideWithoutEffect and ShowEffect
        // are recorded.
        services.ShowHideTransition(0, TransitionShowHideEffect.ShowImmediately);
        List<string> triggers = transition.transitionAnimator.triggers;
        Assert.Equal(new[] { "HideWithoutEffect", "ShowEffect" }, triggers);
        Assert.True(transition.objLoading.activeSelf && background.activeSelf);
        Assert.Equal(string.Empty, percent.text);
        // The loading circle's fillAmount changes over 10 frames, which shows it animates while
        // shown.
        float fill = transition.inCircle.fillAmount;
        Step(10);
        Assert.NotEqual(fill, transition.inCircle.fillAmount);

        // The delay is 0.5 s. At 20 frames (about 0.33 s) the loading object is still on; at 40
        // frames (about 0.67 s) it is off, and HideEffectInMenu is the last trigger.
        services.ShowHideTransition(0.5f, TransitionShowHideEffect.HideInMenu);
        Step(20);
        Assert.True(transition.objLoading.activeSelf);
        Step(20);
        Assert.False(transition.objLoading.activeSelf);
        Assert.Equal("HideEffectInMenu", triggers.Last());
    }

    [Fact]
    public void SaveFileInOtherThreadWritesEncodedOrPlainText()
    {
        // The encoded file goes into a subfolder that does not exist yet.
        string encoded = Path.Combine(dataPath, "sub", "e.txt");
        string plain = Path.Combine(dataPath, "p.txt");
        SingletonMono<GameGlobalServices>.Instance.SaveFileInOtherThread("hello", encoded, true);
        SingletonMono<GameGlobalServices>.Instance.SaveFileInOtherThread("hello", plain, false);
        // The writes run on another thread, so the test polls until both files read back. Read
        // gives null while a file is missing or locked, and ?? keeps that null away from
        // DecodeData.
        StepUntil(() => Read(plain) == "hello" && FileUtilities.DecodeData(Read(encoded) ?? "") == "hello");
        // The raw text of the encoded file differs from the input.
        Assert.NotEqual("hello", Read(encoded));
    }

    /// <summary>
    /// Returns null instead of throwing while a file is absent or busy, because the missing-file
    /// and missing-folder exceptions derive from IOException; this lets StepUntil's condition
    /// simply be retried.
    /// </summary>
    static string Read(string path)
    {
        try
        {
            return File.ReadAllText(path);
        }
        catch (IOException)
        {
            return null;
        }
    }
}
