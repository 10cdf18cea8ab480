/*
 * Base class for pages in a sliding pages control. It keeps the page's enabled flag in step with
 * the control and reacts when the user selects this page while it is disabled. Subclasses override
 * OnDisabledSelected and ProcessBack.
 */
using Dranera.Utils.Unity.Editor;
using UnityEngine;

public abstract class UIPage : MonoBehaviour
{
    [SerializeField]
    private UISlidingPagesControl pagesSlidingControl;
    
    [SerializeField]
    private bool isEnabled = true;

    [SerializeField]
    [OptionalProperty]
    private Transform root;

    public Transform Root
    {
        get
        {
            // Root is optional: when it is unset, the page's own transform is used and cached.
            if (root == null)
            {
                root = transform;
            }

            return root;
        }
    }

    protected UISlidingPagesControl PagesSlidingControl
    {
        get { return pagesSlidingControl; }
    }

    public bool IsEnabled
    {
        get { return isEnabled; }
    }

    private void Awake()
    {
        pagesSlidingControl.DisabledPageSelected += PagesSlidingControl_DisabledPageSelected;
    }

    public void SetPageEnabled(bool isEnabled)
    {
        // The local flag and the control's state are updated together, so IsEnabled matches what
        // the control shows.
        this.isEnabled = isEnabled;
        pagesSlidingControl.SetPageEnabled(this, isEnabled);
    }

    public virtual void ProcessBack()
    {
    }

    protected virtual void OnDisabledSelected()
    {
    }

    private void PagesSlidingControl_DisabledPageSelected(UIPage page)
    {
        // The control raises this event for any disabled page, so only the page that was selected
        // responds.
        if (page == this)
        {
            OnDisabledSelected();
        }
    }
}
