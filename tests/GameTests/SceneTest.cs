// Shared setup of the tests: each test starts a new scene of the stand-in engine with its own
// persistentDataPath; the engine's state is static, so tests run one at a time.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "gametests-" + Guid.NewGuid().ToString("N"));
    readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected SceneTest()
    {
        EngineHost.Reset();
        EngineHost.SetPersistentDataPath(dataPath);
        Directory.CreateDirectory(dataPath);
        Console.SetOut(TextWriter.Synchronized(log));
    }

    /// <summary>What Debug wrote since the test began.</summary>
    protected string Log
    {
        get { return log.ToString(); }
    }

    protected static void Step(int frames = 1, float deltaTime = 1f / 60f)
    {
        for (int i = 0; i < frames; i++)
            EngineHost.Step(deltaTime);
    }

    /// <summary>
    /// Steps frames in real time until the condition holds, failing after the given seconds: game
    /// time then keeps pace with downloads and threads.
    /// </summary>
    protected static void StepUntil(Func<bool> condition, float seconds = 10f)
    {
        for (float t = 0; !condition(); t += 1f / 60f)
        {
            Assert.True(t < seconds, "condition not met in time");
            EngineHost.Step(1f / 60f);
            System.Threading.Thread.Sleep(16);
        }
    }

    public void Dispose()
    {
        EngineHost.Reset();
        Console.SetOut(console);
        // Cache files may still be written on another thread: retry until the folder is gone.
        for (int i = 0; Directory.Exists(dataPath); i++)
        {
            try
            {
                Directory.Delete(dataPath, true);
            }
            catch (IOException) when (i < 50)
            {
                System.Threading.Thread.Sleep(20);
            }
        }
    }
}
