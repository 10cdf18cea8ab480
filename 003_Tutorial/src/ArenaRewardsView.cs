/*
 * Shared base for the arena reward pages. ShowItems stores the item views and asks the layout to
 * reposition. When that finishes, each item is shown, the contents animation plays, and on the
 * first finish since enabling, the scroll view centers the current item.
 */
using System.Collections;
using UnityEngine;

public abstract class ArenaRewardsView : MonoBehaviour
{
    [SerializeField]
    private UIScrollView scrollView;

    [SerializeField]
    private UILayout layout;

    [SerializeField]
    private UILayoutContentsAnimation layoutAnimation;

    /// <summary>
    /// Offset passed to the scroll view when centering the current item.
    /// </summary>
    private const float SCREEN_EDGE_CENTER_OFFSET = 10;

    private ArenaRewardItemView[] views;

    private bool isShown;

    protected void ShowItems(ArenaRewardItemView[] views)
    {
        this.views = views;
        RepositionLayout();
    }

    /// <summary>
    /// Clears the flag so the next show after re-enabling scrolls to the current item again.
    /// </summary>
    private void OnDisable()
    {
        isShown = false;
    }

    private void RepositionLayout()
    {
        layout.Reposition(FinishReposition);
    }

    private void FinishReposition()
    {
        foreach (ArenaRewardItemView itemView in views)
        {
            itemView.Show();
        }

        // Repeated repositions while enabled do not move the scroll position back.
        if (isShown == false)
        {
            isShown = true;
            StartCoroutine(ScrollToCurrent());
        }

        layoutAnimation.ShowContents(true);
    }

    private IEnumerator ScrollToCurrent()
    {
        // Waits one frame before reading item positions for the scroll.
        yield return null;
        Transform current = GetCurrentItem();
        scrollView.ScrollItemToHorizontalCenter(current, SCREEN_EDGE_CENTER_OFFSET);
    }

    private Transform GetCurrentItem()
    {
        if (views != null)
        {
            for (int i = 0; i < views.Length; i++)
            {
                var view = views[i];

                if (view.IsCurrent)
                {
                    return view.transform;
                }
            }
        }

        // Used when no view reports IsCurrent: the first item is centered.
        return views[0].transform;
    }
}
