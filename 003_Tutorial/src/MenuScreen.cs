/*
 * Base component for one menu screen. Show and Hide switch a root GameObject on or off and keep
 * IsActive in step with it. When the screen is set to blur, the shared blurred background is shown
 * and hidden along with the screen. Back passes control to the controller's history navigation.
 */
using UnityEngine;

public abstract class MenuScreen : MonoBehaviour
{
    [SerializeField]
    private GameObject root;

    [SerializeField]
    private bool isCameraControllerAllowed;

    [SerializeField]
    private bool isGestureNavigationAllowed;

    [SerializeField]
    private bool isBackgroundBlured;

    public bool IsActive { get; protected set; }

    public virtual bool IsCameraControllerEnabled
    {
        get { return isCameraControllerAllowed; }
    }

    public virtual bool IsGestureNavigationAllowed
    {
        get { return isGestureNavigationAllowed; }
    }

    protected virtual void Awake()
    {
        // IsActive starts from the root's own active flag, so a root left enabled in the scene
        // already counts as shown, and a first Show does nothing.
        IsActive = root.activeSelf;
    }

    public virtual void Show()
    {
        // The guard makes repeated Show calls harmless and keeps each blur Show paired with a
        // single blur Hide.
        if (!IsActive)
        {
            IsActive = true;
            root.SetActive(true);

            if (isBackgroundBlured)
            {
                Singleton<BlurredBackground>.Instance.Show();
            }
        }
    }

    public virtual void Hide()
    {
        if (IsActive)
        {
            IsActive = false;
            root.SetActive(false);

            if (isBackgroundBlured)
            {
                Singleton<BlurredBackground>.Instance.Hide();
            }
        }
    }

    public virtual void Back()
    {
        MenuScreensController.Back();
    }
}
