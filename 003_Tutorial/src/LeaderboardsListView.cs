/*
 * Displays leaderboard rows taken from an object pool and relays row clicks as player ids. Setup
 * takes a row from the lazily created pool for each stats entry, resets its transform, colors it
 * by index and subscribes to its click. Setup does not return earlier rows, so Hide, which returns
 * every tracked row and unsubscribes from it, has to run before the next Setup. Show waits one
 * frame, repositions the layout, scrolls to the start in the layout callback and fades the list
 * in, while Hide sets alpha to zero at once.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using Dranera.Troopers.Client;
using System.Linq;
using Dranera.PocketStrike.Options;
using Dranera.Utils.Unity.Editor;
using UnityEngine;

public class LeaderboardsListView : MonoBehaviour
{
    public event Action<string> LeaderboardItemClicked;

    private const float FADE_DURATION = 0.2f;

    [SerializeField]
    private LeaderboardItemView itemPrefab;
    [SerializeField]
    private Transform poolRoot;
    [SerializeField]
    private Transform tableRoot;
    [SerializeField]
    private UILayout layout;
    [SerializeField]
    private GameColorsSettings colors;
    [SerializeField]
    private GameObject emptyLeaderboardMessageRoot;
    [SerializeField]
    private UIScrollView scrollView;

    private ObjectPool<LeaderboardItemView> pool;

    /// <summary>
    /// Created on first access from itemPrefab with poolRoot as the pool's parent.
    /// </summary>
    private ObjectPool<LeaderboardItemView> Pool
    {
        get
        {
            if (pool == null)
            {
                pool = new ObjectPool<LeaderboardItemView>(itemPrefab, poolRoot);
            }
            return pool;
        }
    }

    /// <summary>
    /// Tracks the rows taken in Setup so that Hide can unsubscribe from them and return them.
    /// </summary>
    private readonly BetterList<LeaderboardItemView> views = new BetterList<LeaderboardItemView>();

    public void Setup(IList<Dranera.Troopers.Common.ArenaPlayerStats> playerStats)
    {
        // The empty message is shown exactly when the list has no entries.
        emptyLeaderboardMessageRoot.SetActive(!playerStats.Any());
        for (int i = 0; i < playerStats.Count; i++)
        {
            var stats = playerStats[i];
            var view = Pool.GetObject(tableRoot);
            view.transform.Reset();
            // The background color is chosen by the row's index.
            view.Setup(stats, i, colors.LeaderboardsPopup.GetItemBackgroundColor(i));

            view.Clicked += LeaderboardItem_Clicked;
            views.Add(view);
        }
    }

    public void Show()
    {
        StartCoroutine(AppearCoroutine());
    }

    public void Hide()
    {
        UIRect rect = GetComponent<UIRect>();
        if (rect != null)
        {
            rect.alpha = 0;
        }
        ReturnPoolItems();
    }

    private IEnumerator AppearCoroutine()
    {
        // Yielding null resumes the coroutine on the next frame.
        yield return null;
        layout.Reposition(ScrollToBeginning);
        // Tweens alpha up to 1 over FADE_DURATION, 0.2 seconds, starting from whatever alpha Hide
        // left.
        TweenAlpha.Begin(gameObject, FADE_DURATION, 1);
    }

    private void ScrollToBeginning()
    {
        scrollView.ResetPosition();
        scrollView.SetDragAmount(0f, 0f, false);
    }

    private void ReturnPoolItems()
    {
        // When no rows are tracked, nothing is returned and the scroll position is left as it is.
        if (views != null && views.size > 0)
        {
            foreach (var view in views)
            {
                // Unsubscribing before returning a view means a pooled view reused by a later
                // Setup raises the event only once per click.
                view.Clicked -= LeaderboardItem_Clicked;
                Pool.PutObject(view);
            }

            views.Clear();
            scrollView.ResetPosition();
        }
    }

    void LeaderboardItem_Clicked(string playerId)
    {
        OnLeaderboardItemClicked(playerId);
    }

    void OnLeaderboardItemClicked(string playerId)
    {
        if (this.LeaderboardItemClicked != null)
        {
            this.LeaderboardItemClicked(playerId);
        }
    }
}
