/*
 * Starts the boot scene: the config server's version link is the optional argument. Steps frames
 * in real time until the loading ends (at most a minute) and prints the log.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Evvezo.Utils;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        bool ended = false;
        BootScene.Build(args.Length > 0 ? args[0] : string.Empty);
        TransitionController.ShowHideMode += type => ended |= type == TransitionShowHideEffect.Hide;
        Stopwatch clock = Stopwatch.StartNew();
        while (!ended && clock.Elapsed.TotalSeconds < 60)
        {
            EngineHost.Step(1f / 60f);
            Thread.Sleep(16);
        }

        ConfigManager configs = Singleton<ConfigManager>.Instance;
        Console.WriteLine(ended ? "Loading ended after " + clock.Elapsed.TotalSeconds.ToString("F1") + " s" : "Loading did not end within a minute");
        Console.WriteLine("Songs: " + configs.ConfigSong.count + ", levels: " + configs.ConfigLevel.count
            + ", IAP products: " + configs.ConfigIAPData.count + ", settings loaded: " + (configs.ConfigGameSetting != null));
        Console.WriteLine("Loading text: " + configs.ConfigLocalization.GetTextByID(2));
        return ended ? 0 : 1;
    }
}
