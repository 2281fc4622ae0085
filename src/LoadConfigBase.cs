/*
 * Loads one config document from one of three sources and passes its text to the subclass's
 * LoadToConfigData, which stores the parsed result. LoadFromInternet downloads the text; only if
 * it parses does it write the cache file and record the version through
 * CachePrefAfterDownloadSuccess. LoadFromLocal reads the cache file, decodes it and parses it, and
 * on any failure falls back to the text bundled in Resources, which is itself cached when caching
 * is allowed. Subclasses set resourceFile and persistentFile in their constructors and override
 * the virtual hooks; the base LoadToConfigData always returns false.
 */
using UnityEngine;
using System;
using System.Text;
using Evvezo.Utils;

/// <summary>
/// Base for loading config data, with multiple data sources
/// 1. From internet, if not, go to 2
/// 2. From persistent data if cached, if not cache, go to 3
/// 3. From resources data
/// </summary>
public class LoadConfigBase
{

    protected string resourceFile;
    /// <summary>
    /// Holds a relative name only; each use turns it into a disk path through
    /// FileUtilities.GetWritablePath first.
    /// </summary>
    protected string persistentFile;

    /// <summary>
    /// Time wait for download config from interent, if reach timeout, 
    /// then we go to a cache config
    /// </summary>
    protected float timeoutDownload = FileIODataConsts.DOWNLOAD_FILE_TIME_OUT;

    public LoadConfigBase()
    {
        // Subclass constructors run after this and may replace the value, as the version loader
        // does.
        timeoutDownload = FileIODataConsts.DOWNLOAD_FILE_TIME_OUT;
    }

    public void CacheVersionByApp()
    {
    }

    /// <summary>
    /// Once the cache file is removed, the next LoadFromLocal falls back to Resources.
    /// </summary>
    public void ClearCacheFile()
    {
        string writablePath = FileUtilities.GetWritablePath(persistentFile);
        if (FileUtilities.IsFileExist(writablePath, true))
        {
            FileUtilities.DeleteFile(writablePath, true);
        }
    }

    /// <summary>
    /// try to load the config from data caching in local computer. If it's null, then try to load from resources
    /// </summary>
    public void LoadFromLocal(bool isUseOnlineConfig)
    {
        string writablePath = FileUtilities.GetWritablePath(persistentFile);
        // When online config is disabled, the cache file is ignored even if it exists, and the
        // resource load gets false, so nothing is cached and no version is recorded.
        if (!isUseOnlineConfig || !FileUtilities.IsFileExist(writablePath, true))
        {
            LoadGameConfigFromResource(isUseOnlineConfig);
        }
        else
        {
            try
            {
                byte[] conents = FileUtilities.LoadFile(writablePath, true);
				if (conents != null)
				{
					string data = Encoding.UTF8.GetString(conents);
					// The cached text goes through DecodeData before parsing. A null read, a parse
					// that returns false, or any exception all fall back to Resources.
					string dataDecrypt = FileUtilities.DecodeData(data);
					if (!LoadToConfigData(dataDecrypt))
					{
						LoadGameConfigFromResource(isUseOnlineConfig);
					}
					else
					{
						Development.Log("Load from persitent data:" + persistentFile);
					}
				}
				else
				{
					LoadGameConfigFromResource(isUseOnlineConfig);
				}
            }
            catch (Exception ex)
            {
                Debug.LogError("LoadConfigVersion->LoadFromLocal Exception:" + ex.Message);
                LoadGameConfigFromResource(isUseOnlineConfig);
            }
        }
    }

    /// <summary>
    /// Load config from resources data
    /// </summary>
    private void LoadGameConfigFromResource(bool isCache = true)
    {
        try
        {
            UnityEngine.Object obj = Resources.Load(resourceFile);
            if (obj != null)
            {
                // If the loaded object is not a TextAsset, this cast throws, and the catch below
                // logs it.
                TextAsset asset = (TextAsset)obj;
                if (asset != null)
                {
                    // The parse result is not checked here, so the text is still cached and the
                    // version recorded even when LoadToConfigData returns false.
                    this.LoadToConfigData(asset.text);
                    if(isCache)
                    {
                        this.WriteToPersistent(asset.text);
                        this.CachePrefByResource();
                    }

	                Development.Log("Load from Resources data:" + resourceFile);
                }
            }
        }
        catch(Exception e)
        {
            Debug.LogError("LoadConfigVersion->LoadGameConfigFromResource Exception:" + e.Message);
        }
    }

    public void LoadFromInternet(string url, Action<LoadingConfigStatus> action, Action<float> progressAction)
    {
        Development.Log("Download From Internet:" + url);

        // With no network, the action gets Failed at once and no download starts.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            this.DownloadFileCallBack(action, LoadingConfigStatus.Failed);
        }
        else
        {
	        SingletonMono<DownloadFileUtil>.Instance.OnDownloadFile(url,
		        delegate(WWW resultCallback)
		        {
			        if (resultCallback != null && string.IsNullOrEmpty(resultCallback.error))
			        {
				        string text = resultCallback.text;
				        // The cache file and version pref change only after the downloaded text
				        // parses, so a failed or unparsable download leaves the existing cache
				        // file untouched.
				        if (this.LoadToConfigData(text))
				        {
					        WriteToPersistent(text);
					        CachePrefAfterDownloadSuccess();
					        DownloadFileCallBack(action, LoadingConfigStatus.Success);
				        }
				        else
				        {
					        DownloadFileCallBack(action, LoadingConfigStatus.Failed);
				        }
			        }
			        else
			        {
				        DownloadFileCallBack(action, LoadingConfigStatus.Failed);
			        }
		        }, 
		        delegate(float progress)
		        {
			        if (progressAction != null)
			        {
				        progressAction(progress);
			        }
		        }, 
		        timeoutDownload, false, FileIODataConsts.DOWNLOAD_FILE_MAX_RETRY, 0f);
        }
    }

    /// <summary>
    /// A null action is ignored.
    /// </summary>
    protected virtual void DownloadFileCallBack(Action<LoadingConfigStatus> action, LoadingConfigStatus status)
    {
        if (action != null)
        {
            action(status);
            return;
        }
    }

    protected virtual bool LoadToConfigData(string data)
    {
        return false;
    }

    protected virtual void CachePrefByResource()
    {

    }

    protected virtual void CachePrefAfterDownloadSuccess()
    {

    }

    protected virtual void WriteToPersistent(string data)
    {
        string writablePath = FileUtilities.GetWritablePath(persistentFile);
		SingletonMono<GameGlobalServices>.Instance.SaveFileInOtherThread(data, writablePath, true);
    }

    public virtual bool CheckNeedDownload()
    {
        return false;
    }
}
