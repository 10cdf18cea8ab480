/*
 * Re-centers a scroll view each time its content layout repositions. After delay seconds of
 * unscaled real time it centers the view and, if the content does not fit, resets the scroll
 * position. Each reposition starts its own delayed update.
 */
using System.Collections;
using UnityEngine;

public class UIScrollableContent : MonoBehaviour
{
    [SerializeField]
    private UIScrollView scrollView;

    [SerializeField]
    private UILayout contentLayout;

    [SerializeField]
    private float delay = 0.1f;

    private void Awake()
    {
        contentLayout.Repositioned += ContentLayout_Repositioned;
    }

    [ContextMenu("Set Centered")]
    public void SetCentered()
    {
        scrollView.SetCentered();
    }

    private void SetupDragging()
    {
        scrollView.SetCentered();
        if (!scrollView.IsFitList())
        {
            scrollView.ResetPosition();
        }
    }

    private IEnumerator UpdateScrollView()
    {
        yield return new WaitForSecondsRealtime(delay);
        SetupDragging();
    }

    private void ContentLayout_Repositioned()
    {
        StartCoroutine(UpdateScrollView());
    }
}
