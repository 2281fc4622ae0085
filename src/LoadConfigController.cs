/*
 * The start of the boot scene: loads every config from the cache or the bundled resources, then
 * downloads the version config from linkConfigVersion and each config whose version changed (a
 * config whose download fails is loaded again from the cache or the resources), announcing the
 * percent done after each step, and hides the transition at the end. An empty linkConfigVersion
 * skips the downloads.
 */
using System.Collections.Generic;
using Evvezo.Utils;
using UnityEngine;

public class LoadConfigController : MonoBehaviour
{
    public string linkConfigVersion = string.Empty;

    ActionQueue actionQueue = new ActionQueue();
    int stepsDone;
    int stepsTotal = 1;

    void Start()
    {
        Singleton<ConfigManager>.Instance.InitLocal();
        if (string.IsNullOrEmpty(linkConfigVersion))
        {
            FinishLoading();
            return;
        }

        actionQueue.AddAction(next =>
        {
            new LoadConfigVersion().LoadFromInternet(linkConfigVersion, status =>
            {
                if (status == LoadingConfigStatus.Success)
                {
                    AddConfigDownloads();
                }
                actionQueue.AddAction(done =>
                {
                    FinishLoading();
                    done();
                });
                StepDone();
                next();
            }, null);
        });
    }

    void AddConfigDownloads()
    {
        ConfigGameVersion version = Singleton<ConfigManager>.Instance.ConfigGameVersion;
        Dictionary<LoadConfigBase, string> links = new Dictionary<LoadConfigBase, string>()
        {
            { new LoadConfigGameSetting(), version.link_game_config },
            { new LoadConfigLocalization(), version.link_game_localization },
            { new LoadConfigSongData(), version.link_song_data },
            { new LoadConfigLevel(), version.link_user_level },
            { new LoadConfigIap(), version.link_iap_data },
        };
        foreach (KeyValuePair<LoadConfigBase, string> pair in links)
        {
            if (!pair.Key.CheckNeedDownload())
            {
                continue;
            }
            stepsTotal++;
            actionQueue.AddAction(next =>
            {
                pair.Key.LoadFromInternet(pair.Value, status =>
                {
                    if (status == LoadingConfigStatus.Failed)
                    {
                        pair.Key.LoadFromLocal(true);
                    }
                    StepDone();
                    next();
                }, null);
            });
        }
    }

    void StepDone()
    {
        stepsDone++;
        MessageBus.Annouce(new Message(MessageBusType.ProgressLoading, stepsDone * 100 / stepsTotal));
    }

    void FinishLoading()
    {
        Development.Log("Load config finished");
        SingletonMono<GameGlobalServices>.Instance.ShowHideTransition(0, TransitionShowHideEffect.Hide);
    }
}
