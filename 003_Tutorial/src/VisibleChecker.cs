/*
 * Activates a child object only while this object's NGUI widget is visible. The check runs on the
 * physics tick and also in edit mode.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
[ExecuteInEditMode]
public sealed class VisibleChecker : MonoBehaviour
{
    [SerializeField]
    private GameObject child;

    private UIWidget widget;

    #region Unity Methods

    private void Awake()
    {
        this.widget = GetComponent<UIWidget>();
    }
    private void FixedUpdate()
    {
        if (child != null)
        {
            child.SetActive(widget.isVisible);
        }
    }
    #endregion
}
