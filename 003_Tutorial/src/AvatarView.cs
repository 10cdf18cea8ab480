/*
 * Shows an avatar picture from a URL on a child UITexture. It tries a local file cache first and
 * downloads the image only when that fails. Initialize and OnEnable both lead to LoadTexture, and
 * needUpdate records whether the URL changed since the last successful load. A successful download
 * is shown and saved as a JPG under the file name from the URL path. A failed download falls back
 * to the default texture that InitializeAvatarTexture sets.
 */
using System.Collections;
using System.IO;

using UnityEngine;

[RequireComponent(typeof(UITexture))]
public sealed class AvatarView : MonoBehaviour
{
    private Texture defaultTexture;
    private string cachedAvatarUrl;
    private Texture2D cachedTexture;
    private UITexture avatarTexture;
    private bool needUpdate;

    public void Initialize(string avatarUrl)
    {
        // Empty URLs and any URL containing ".gif" are ignored, so the current picture stays.
        if (string.IsNullOrEmpty(avatarUrl) || avatarUrl.Contains(".gif"))
        {
            return;
        }

        // The flag is OR-ed rather than overwritten. A change recorded while the object was
        // inactive still counts as pending when the same URL arrives again.
        needUpdate = needUpdate || cachedAvatarUrl != avatarUrl;
        cachedAvatarUrl = avatarUrl;

        // Coroutines cannot start on an inactive object. OnEnable loads cachedAvatarUrl later
        // instead.
        if (gameObject != null && gameObject.activeInHierarchy)
        {
            LoadTexture(avatarUrl);
        }
    }

    private UITexture AvatarTexture
    {
        get
        {
            if (avatarTexture == null)
            {
                InitializeAvatarTexture();
            }
            return avatarTexture;
        }
    }

    private void OnEnable()
    {
        InitializeAvatarTexture();

        if (!string.IsNullOrEmpty(cachedAvatarUrl))
        {
            LoadTexture(cachedAvatarUrl);
        }
    }

    private void LoadTexture(string avatarUrl)
    {
        // With an update pending, the disk cache is tried first and the download runs only on a
        // miss. Without one, a texture already in memory is shown again, or else only the disk
        // cache is tried.
        if (needUpdate)
        {
            cachedTexture = LoadFromCache(avatarUrl);
            if (cachedTexture == null)
            {
                StartCoroutine(ImageDownload(avatarUrl));
            }
        }
        else
        {
            if (cachedTexture == null)
            {
                cachedTexture = LoadFromCache(avatarUrl);
            }
            else
            {
                AvatarTexture.mainTexture = cachedTexture;
            }
        }

        cachedAvatarUrl = avatarUrl;
    }

    private Texture2D LoadFromCache(string avatarUrl)
    {
        // The key is the file name alone. A URL whose path is /u1/avatar.jpg is stored and looked
        // up as avatar.jpg.
        var filename = GetFilenameFromUrl(avatarUrl);
        var buffer = NGUITools.Load(filename);
        Texture2D textureFromCache = null;

        if (buffer != null)
        {
            // LoadImage replaces the 100x100 size and format with those of the decoded image.
            textureFromCache = new Texture2D(100, 100, TextureFormat.RGB24, false);
            textureFromCache.LoadImage(buffer);
            // A cache hit already shows the texture and clears needUpdate, so callers only check
            // the result for null.
            AvatarTexture.mainTexture = textureFromCache;
            needUpdate = false;
        }

        return textureFromCache;
    }

    private IEnumerator ImageDownload(string avatarUrl)
    {
        var www = new WWW(avatarUrl);
        yield return www;

        // If Initialize switched to another URL while this download ran, the stale result is
        // dropped without touching the display.
        if (avatarUrl != cachedAvatarUrl)
        {
            yield break;
        }

        var texture = string.IsNullOrEmpty(www.error) ? www.texture : null;
        if (texture != null)
        {
            cachedTexture = texture;
            AvatarTexture.mainTexture = texture;
            // The image is written at full JPG quality, so the next LoadFromCache for this URL
            // finds it.
            NGUITools.Save(GetFilenameFromUrl(avatarUrl), texture.EncodeToJPG(100));
            needUpdate = false;
        }
        else
        {
            AvatarTexture.mainTexture = defaultTexture;
            Debug.LogWarning(www.error);
        }
    }

    private void InitializeAvatarTexture()
    {
        // Inactive children are included, and the first match is used; this can be this object's
        // own required UITexture.
        var componentsInChildren = GetComponentsInChildren<UITexture>(true);
        if (componentsInChildren.Length == 0)
        {
            Logger.LogError("Can't find avatar texture.", "UI");
        }
        else
        {
            avatarTexture = componentsInChildren[0];

            IResourceHelper resourcesHelper = new ResourcesHelper();

            // The default texture is loaded again on every call, which includes every OnEnable.
            defaultTexture = resourcesHelper.LoadTexture("UI/VK_Default.png");

            avatarTexture.mainTexture = defaultTexture;
        }
    }

    private string GetFilenameFromUrl(string url)
    {
        // System.Uri throws on a relative or malformed URL, so cached and passed URLs must be
        // absolute.
        var generic = new System.Uri(url);
        var resource = generic.AbsolutePath;

        return Path.GetFileName(resource);
    }
}
