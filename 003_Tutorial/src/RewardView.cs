/*
 * Shows a reward as a grid of part views taken from the pool. Setup returns the previous views,
 * takes new ones and hides them; Show reveals them from a coroutine, and FinishShowAnimation jumps
 * to the end. isShowing marks a reveal in progress and IsShown a finished one. Every entry point
 * stops running coroutines first, so only one reveal or hide runs at a time, and Shown is raised
 * on both the normal and the skipped path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows a reward as a row of its parts. The parts appear after an optional delay, animated one
/// after another or all together, or at once; Shown is raised when all of them are shown, and
/// FinishShowAnimation shows the rest at once.
/// </summary>
public sealed class RewardView : MonoBehaviour
{
    [SerializeField]
    private RewardComponentViewsPool viewsPool;

    [Tooltip("Grid laying out the parts of the reward.")]
    [SerializeField]
    private UIGrid componentsGrid;

    [Tooltip("Time between the animated appearances of two parts.")]
    [SerializeField]
    private float componentsShowInterval = 0.3f;

    private readonly List<RewardComponentView> componentViews = new List<RewardComponentView>();
    private bool isShowing;

    public event EventHandler Shown;

    public bool IsShown { get; private set; }

    public void Setup(VisualizableReward reward)
    {
        AssertUtils.NotNull(reward, "reward");

        StopShowing();
        IsShown = false;
        // The previous reward's views go back to the pool before the reused list is cleared and
        // refilled.
        viewsPool.PutViews(componentViews);
        componentViews.Clear();
        componentViews.AddRange(viewsPool.GetViews(reward, componentsGrid.transform));
        foreach (var view in componentViews)
        {
            view.Hide();
        }

        componentsGrid.Reposition();
    }

    public void Show()
    {
        Show(true);
    }

    public void Show(bool animated)
    {
        Show(animated, 0f, true);
    }

    public void Show(VisualizableReward reward)
    {
        Setup(reward);
        Show();
    }

    public void Show(VisualizableReward reward, bool animated, float delay)
    {
        Setup(reward);
        Show(animated, delay, true);
    }

    public void Show(bool animated, float delay, bool oneByOne)
    {
        StopShowing();
        IsShown = false;
        isShowing = true;
        foreach (var view in componentViews)
        {
            view.Hide();
        }

        StartCoroutine(ShowCoroutine(animated, delay, oneByOne));
    }

    public void Hide(bool animated)
    {
        StopShowing();
        IsShown = false;
        // Coroutines cannot start on an inactive object, so an inactive view hides its parts at
        // once instead.
        if (animated && gameObject.activeInHierarchy)
        {
            StartCoroutine(HideCoroutine());
        }
        else
        {
            foreach (var view in componentViews)
            {
                view.Hide();
            }
        }
    }

    /// <summary>
    /// Does nothing unless the reward is being shown.
    /// </summary>
    public void FinishShowAnimation()
    {
        if (!isShowing)
        {
            return;
        }

        StopShowing();
        foreach (var view in componentViews)
        {
            view.Show(false);
        }

        FinishShowing();
    }

    private IEnumerator ShowCoroutine(bool animated, float delay, bool oneByOne)
    {
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }

        foreach (var view in componentViews)
        {
            view.Show(animated);
            // One by one, three parts with the 0.3 s interval appear at 0, 0.3 and 0.6 s after the
            // delay, and Shown comes at 0.9 s. All together, they appear at once and Shown follows
            // one interval later.
            if (animated && oneByOne)
            {
                yield return new WaitForSeconds(componentsShowInterval);
            }
        }

        if (animated && !oneByOne)
        {
            yield return new WaitForSeconds(componentsShowInterval);
        }

        FinishShowing();
    }

    private IEnumerator HideCoroutine()
    {
        // Parts disappear from the last to the first, one interval apart.
        for (int i = componentViews.Count - 1; i >= 0; i--)
        {
            componentViews[i].Hide();
            yield return new WaitForSeconds(componentsShowInterval);
        }
    }

    private void StopShowing()
    {
        // This stops the reveal and the hide alike. It does not stop the part views' own count
        // coroutines, which run on their objects.
        StopAllCoroutines();
        isShowing = false;
    }

    private void FinishShowing()
    {
        isShowing = false;
        IsShown = true;
        var handler = Shown;
        if (handler != null)
        {
            handler(this, EventArgs.Empty);
        }
    }
}
