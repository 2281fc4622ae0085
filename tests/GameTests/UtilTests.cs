/*
 * Tests of the utility classes: ActionQueue ordering, FileUtilities storage under
 * persistentDataPath and its text encoding, MessageBus delivery by message type, and
 * DownloadFileUtil's retries and timeouts. Downloads that fail or hang finish over several frames,
 * so those parts poll with StepUntil.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Evvezo.Utils;
using UnityEngine;
using Xunit;

public class UtilTests : SceneTest
{
    [Fact]
    public void ActionQueueStartsEachStepAfterThePreviousCallsBack()
    {
        ActionQueue queue = new ActionQueue();
        List<string> order = new List<string>();
        Action firstDone = null;
        // Each action receives a done callback, and the next action starts only when that callback
        // is called. first keeps its callback, so second and third wait. Calling it runs second,
        // which calls done at once and lets third run. third never calls done.
        queue.AddAction(done => { order.Add("first"); firstDone = done; });
        queue.AddAction(done => { order.Add("second"); done(); });
        queue.AddAction(done => order.Add("third"));
        Assert.Equal(new[] { "first" }, order);
        firstDone();
        Assert.Equal(new[] { "first", "second", "third" }, order);
        // Reset clears that stalled state, and the new action runs at once.
        queue.Reset();
        queue.AddAction(done => order.Add("after reset"));
        Assert.Equal("after reset", order[3]);
    }

    [Fact]
    public void FileUtilitiesSaveListLoadDeleteAndEncode()
    {
        string path = FileUtilities.SaveFile(new byte[] { 1, 2 }, "songs/a.bin");
        // Relative paths resolve under persistentDataPath, joined with '/'.
        Assert.Equal(dataPath + "/songs/a.bin", path);
        Assert.True(FileUtilities.IsFileExist("songs/a.bin"));
        Assert.Equal(new byte[] { 1, 2 }, FileUtilities.LoadFile("songs/a.bin"));
        // GetFiles returns full paths.
        Assert.Equal(new[] { path }, FileUtilities.GetFiles("songs"));
        Assert.True(FileUtilities.DeleteFile("songs/a.bin"));
        // Deleting a missing file returns false, loading it gives null, and listing a missing
        // folder also gives null.
        Assert.False(FileUtilities.DeleteFile("songs/a.bin"));
        Assert.Null(FileUtilities.LoadFile("songs/a.bin"));
        Assert.Null(FileUtilities.GetFiles("none"));
        FileUtilities.CreateDirectory("made");
        Assert.True(Directory.Exists(Path.Combine(FileUtilities.GetWritableFolder(), "made")));

        string encoded = FileUtilities.EncodeData("{\"a\":1}");
        Assert.NotEqual("{\"a\":1}", encoded);
        Assert.Equal("{\"a\":1}", FileUtilities.DecodeData(encoded));
        // Text that was never encoded comes back unchanged from DecodeData.
        Assert.Equal("plain\ttext", FileUtilities.DecodeData("plain\ttext"));
    }

    [Fact]
    public void MessageReachesOnlyTheSubscribersOfItsType()
    {
        List<object> got = new List<object>();
        // A message announced before anyone subscribes is not delivered later.
        MessageBus.Annouce(new Message(MessageBusType.ProgressLoading, 1));
        Action<Message> handler = m => got.Add(m.data);
        SingletonMono<MessageBus>.Instance.Subscribe(MessageBusType.ProgressLoading, handler);
        MessageBus.Annouce(new Message(MessageBusType.ProgressLoading, 2));
        MessageBus.Annouce(new Message(MessageBusType.UserLevelChanged, 3));
        SingletonMono<MessageBus>.Instance.Unsubscribe(MessageBusType.ProgressLoading, handler);
        MessageBus.Annouce(new Message(MessageBusType.ProgressLoading, 4));
        // Only the 2 arrives: 3 has another type, and 4 comes after unsubscribing.
        Assert.Equal(new object[] { 2 }, got);
    }

    [Fact]
    public void DownloadRetriesFailuresAndTimeoutsThenHandsThemOn()
    {
        File.WriteAllText(dataPath + "/present.txt", "hello");
        List<WWW> results = new List<WWW>();
        List<float> progress = new List<float>();
        DownloadFileUtil util = SingletonMono<DownloadFileUtil>.Instance;
        util.OnDownloadFile("file://" + dataPath + "/present.txt", results.Add, progress.Add);
        Assert.Equal("hello", results[0].text);
        Assert.Equal(1f, progress[progress.Count - 1]);

        // The argument 2 matches the three "Download failed" lines asserted below: the first try
        // plus two more.
        util.OnDownloadFile(dataPath + "/missing.txt", results.Add, null, 30f, false, 2, 0.5f);
        // Nothing is handed on at once; the failure arrives only after the last attempt.
        Assert.Single(results);
        StepUntil(() => results.Count == 2);
        Assert.NotEmpty(results[1].error);
        Assert.Equal(3, Log.Split("Download failed").Length - 1);

        // This listener accepts connections but never answers, so the download can only end by
        // timing out.
        TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
        silent.Start();
        util.OnDownloadFile("http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/", results.Add, null, 0.5f, false, 1);
        // Fifty quick frames, about 0.83 s of game time, produce no result. Within 2 s of
        // real-time stepping the download is then handed on as null.
        Step(50);
        Assert.Equal(2, results.Count);
        StepUntil(() => results.Count == 3, 2f);
        Assert.Null(results[2]);
        silent.Stop();
    }
}
