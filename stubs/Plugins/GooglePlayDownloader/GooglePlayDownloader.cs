// Stand-in for the Google Play expansion-file (OBB) downloader: off Android there is no expansion
// storage, and the licence check that a download needs always refuses.
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Finds the app's main expansion file and fetches it when missing. This process is no Android
/// device, so it has no expansion folder; a fetch is refused by the licence check.
/// </summary>
public class GooglePlayDownloader
{
    public GooglePlayDownloader(string base64PublicKey)
    {
    }

    public bool RunningOnAndroid()
    {
        return Application.platform == RuntimePlatform.Android;
    }

    /// <summary>
    /// The folder of the app's expansion files: none off Android.
    /// </summary>
    public string GetExpansionFilePath()
    {
        return null;
    }

    /// <summary>
    /// The main expansion file ("main.&lt;version&gt;.&lt;package&gt;.obb") in the folder, or null.
    /// </summary>
    public string GetMainOBBPath(string expansionFilePath)
    {
        if (string.IsNullOrEmpty(expansionFilePath) || !Directory.Exists(expansionFilePath))
        {
            return null;
        }

        return Directory.GetFiles(expansionFilePath, "main.*.obb").OrderBy(f => f).FirstOrDefault();
    }

    /// <summary>
    /// Fetches nothing: the licence check refuses the download.
    /// </summary>
    public void FetchOBB()
    {
        Debug.LogWarning("Expansion file download refused: the licence check failed.");
    }
}
