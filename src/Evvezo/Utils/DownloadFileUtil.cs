/*
 * Each attempt creates a new WWW and polls it every frame, passing progress to onProgress until it
 * is done or the timeout passes. A success reports progress 1 and passes the WWW to onFinish. A
 * failure logs a warning, waits delay seconds and tries again. After maxRetry retries, onFinish
 * gets null for a timeout, or the failed WWW with its error set. The coroutine runs on this
 * component, so the instance must be active.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Evvezo.Utils
{
    /// <summary>
    /// Downloads a file in a coroutine, reporting progress each frame; an error or a timeout is
    /// retried up to maxRetry more times, and then the failure is handed on.
    /// </summary>
    public class DownloadFileUtil : SingletonMono<DownloadFileUtil>
    {
        public void OnDownloadFile(string url, Action<WWW> onFinish, Action<float> onProgress = null,
            float timeout = FileIODataConsts.DOWNLOAD_FILE_TIME_OUT, bool unusedFlag = false,
            int maxRetry = FileIODataConsts.DOWNLOAD_FILE_MAX_RETRY, float delay = 0f)
        {
            StartCoroutine(DownloadRoutine(url, onFinish, onProgress, timeout, maxRetry, delay));
        }

        IEnumerator DownloadRoutine(string url, Action<WWW> onFinish, Action<float> onProgress, float timeout, int maxRetry, float delay)
        {
            // attempt starts at 0, so there are at most maxRetry + 1 attempts. For example,
            // maxRetry 2 gives attempts 0, 1 and 2, and the failure is handed on after the third.
            for (int attempt = 0; ; attempt++)
            {
                WWW www = new WWW(url);
                float elapsed = 0f;
                // elapsed sums Time.deltaTime, which is scaled game time, so the timeout does not
                // advance while timeScale is 0.
                while (!www.isDone && elapsed < timeout)
                {
                    if (onProgress != null)
                    {
                        onProgress(www.progress);
                    }
                    yield return null;
                    elapsed += Time.deltaTime;
                }

                bool isTimeout = !www.isDone;
                if (isTimeout)
                {
                    www.Dispose();
                }
                else if (string.IsNullOrEmpty(www.error))
                {
                    if (onProgress != null)
                    {
                        onProgress(1f);
                    }
                    onFinish(www);
                    yield break;
                }

                Debug.LogWarning("Download failed (" + (isTimeout ? "timeout" : www.error) + "): " + url);
                if (attempt >= maxRetry)
                {
                    onFinish(isTimeout ? null : www);
                    yield break;
                }
                // When delay is 0, the next attempt starts in the same frame.
                if (delay > 0f)
                {
                    yield return new WaitForSeconds(delay);
                }
            }
        }
    }
}
