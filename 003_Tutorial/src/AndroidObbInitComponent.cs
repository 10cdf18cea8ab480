/*
 * Holds game startup until the Android main expansion file is present, but only when the feature
 * configuration requires a split binary. In the editor, or when no split is required, it reports
 * initialized at once. On a device it asks the downloader for the expansion folder and the main
 * file path, and starts a download when the main file is missing. In both cases LoadLevel then
 * polls every 0.3 seconds until the path is non-empty and sets IsInitialized.
 */
using System.Collections;
using Dranera.Unity.Common.Core;
using UnityEngine;

public class AndroidObbInitComponent : MonoBehaviour, IGameInitComponent
{
    private string expPath;

    private GooglePlayDownloader googlePlayDownloader;

    public bool IsInitialized { get; private set; }

    public void Initialize()
    {
        if (ScriptableSingleton<FeatureConfiguration>.Instance.IsAndroidBinarySplittingRequired)
        {
            if (Application.isEditor)
            {
                // The editor has no expansion files to wait for.
                Complete();
            }
            else
            {
                string base64PublicKey = ConfigurationManager<AppConfiguration>.Configuration.Credentials.AndroidBase64ApiPublicKey;
                googlePlayDownloader = new GooglePlayDownloader(base64PublicKey);
                if (googlePlayDownloader.RunningOnAndroid())
                {
                    expPath = googlePlayDownloader.GetExpansionFilePath();
                    Logger.Log(string.Format("GetExpansionFilePath:{0}", expPath), LogCategory.AndroidStartup);
                    if (expPath != null)
                    {
                        string mainPath = googlePlayDownloader.GetMainOBBPath(expPath);
                        Logger.Log(string.Format("Main path:{0}", mainPath), LogCategory.AndroidStartup);
                        if (mainPath != null)
                        {
                            // Even with the file already present the poll runs; it finds the path
                            // on its first pass and completes without waiting.
                            StartCoroutine(LoadLevel());
                        }

                        if (mainPath == null)
                        {
                            // The download is started before polling so the loop can see the file
                            // once it arrives.
                            googlePlayDownloader.FetchOBB();
                            StartCoroutine(LoadLevel());
                        }
                    }
                }
            }
        }
        else
        {
            Complete();
        }
    }

    private IEnumerator LoadLevel()
    {
        while (true)
        {
            string mainPath = googlePlayDownloader.GetMainOBBPath(expPath);
            if (!string.IsNullOrEmpty(mainPath))
            {
                break;
            }

            yield return new WaitForSeconds(0.3f);
        }

        Complete();
    }

    private void Complete()
    {
        IsInitialized = true;
    }
}
