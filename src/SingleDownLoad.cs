using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Downloads the files of one lesson step ("midi|example|video" URLs) into
/// GrobalVariable.FileFolderPath, each under the last segment of its URL. Progress goes to the
/// callback as a fraction 0..1 of all files; 9999 means every file is there.
/// </summary>
public class SingleDownLoad : MonoBehaviour
{
    private Coroutine _coroutine;

    public void StarttoDownLoad(string paths, Action<float> progress)
    {
        // No step content yet, or a download of this step still running.
        if (string.IsNullOrEmpty(paths) || _coroutine != null)
        {
            return;
        }
        _coroutine = StartCoroutine(DownLoadFiles(paths.Split('|'), progress));
    }

    IEnumerator DownLoadFiles(string[] urls, Action<float> progress)
    {
        if (!Directory.Exists(GrobalVariable.FileFolderPath))
        {
            Directory.CreateDirectory(GrobalVariable.FileFolderPath);
        }
        for (int i = 0; i < urls.Length; i++)
        {
            string filepath = GrobalVariable.FileFolderPath + "/" + GrobalVariable.filenamewithformat(urls[i]);
            // Empty parts and files already downloaded are skipped.
            if (string.IsNullOrEmpty(urls[i]) || File.Exists(filepath))
            {
                continue;
            }
            WWW www = new WWW(urls[i]);
            while (!www.isDone)
            {
                progress((i + www.progress) / urls.Length);
                yield return null;
            }
            if (www.error != null)
            {
                // A failed file stops the step: the bar goes back to empty and nothing opens.
                progress(0f);
                _coroutine = null;
                yield break;
            }
            File.WriteAllBytes(filepath, www.bytes);
            progress((i + 1f) / urls.Length);
        }
        _coroutine = null;
        progress(9999f);
    }
}
