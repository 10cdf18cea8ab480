using Dranera.Utils.Unity.Editor;
using UnityEngine;

public sealed class FeatureConfiguration : ScriptableSingleton<FeatureConfiguration>
{
    #region Inspector settings

    [SerializeField]
    [FieldName("Camera parallax")]
    [Tooltip("Value indicating whether the camera parallax is enabled or not.")]
    private bool isCameraParallaxEnabled = true;

    [SerializeField]
    [FieldName("Force touch")]
    [Tooltip("Value indicating whether the touch force is enabled or not.")]
    private bool isTouchForceEnabled = true;

    [SerializeField]
    [FieldName("Battle Shaky Camera")]
    [Tooltip("Value indicating whether 'shaky camera' effect is enabled for battle camera.")]
    private bool isBattleShakyCameraEnabled;

    [SerializeField]
    [FieldName("Android binary splitting")]
    [Tooltip("Value indicating whether the splitting of android application binary is required for correct work.")]
    private bool isAndroidBinarySplittingRequired = true;

    [SerializeField]
    [FieldName("Enable tutorial")]
    [Tooltip("Value indicating whether the game's tutorial is enabled.")]
    private bool isTutorialEnabled = true;

    [SerializeField]
    [FieldName("Tutorial debug")]
    [Tooltip("Value indicating whether the game's tutorial is enabled.")]
    private bool isTutorialDebugEnabled = true;

    [SerializeField]
    [Tooltip("Value indicating whether chat is enabled.")]
    [FieldName("Chat")]
    private bool isChatEnabled;
    
    [SerializeField]
    [Tooltip("Value indicating whether fps can be changed during runtime.")]
    [FieldName("Dynamic FPS")]
    private bool isDynamicFpsSupported = true;

#endregion

    public bool IsAndroidBinarySplittingRequired
    {
        get
        {
            return true;
        }
    }

    public bool IsTutorialEnabled
    {
        get
        {
#if DEBUG
            return isTutorialEnabled;
#else
        return true;
#endif
        }
    }

    public bool IsTutorialDebugEnabled
    {
        get
        {
#if DEBUG
            return isTutorialDebugEnabled;
#else
        return false;
#endif
        }
    }

    public bool IsChatEnabled
    {
        get
        {
            return isChatEnabled;
        }
    }

    public bool IsTouchForceEnabled
    {
        get
        {
            return isTouchForceEnabled;
        }
    }

    public bool IsCameraParallaxEnabled
    {
        get
        {
#if UNITY_ANDROID
            return false;
#else
            return isCameraParallaxEnabled;
#endif
        }
    }

    public bool IsDynamicFpsSupported
    {
        get
        {
            return isDynamicFpsSupported;
        }
    }

    public bool IsBattleShakyCameraEnabled
    {
        get
        {
            return isBattleShakyCameraEnabled;
        }
    }
}
