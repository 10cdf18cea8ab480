/*
 * Displays pooled cards for owned soldiers and for signatures not yet owned, and lets a toggle
 * switch the owned cards between rating and rarity order. Ordering works by renaming each card
 * from its sort position with a zero-padded number before the layout repositions. Setup only
 * appends cards, so it must be paired with Clear, which unhooks handlers and returns cards to the
 * pools. Tapping an owned card sets a flag, so the next Setup keeps the toggle and scroll instead
 * of recentering and resetting to rating order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;
using UnityEngine;

public sealed class TrooperListView : MonoBehaviour 
{
	/// <summary>
	/// Padding to four digits keeps names such as 0009 and 0010 in numeric order when they are
	/// compared as text.
	/// </summary>
	private const string ITEM_NAME_MASK = "{0:0000} Soldier"; 

	[Tooltip("Button navigating to the previous screen.")]
	[SerializeField]
	private UIEventButton cancelButton;

	[Tooltip("Toggle changing sort type.")]
	[SerializeField]
	private UIToggle sortButton;

	[Tooltip("Scroll view with soldiers.")]
	[SerializeField]
	private UIScrollView scrollView;

	[Tooltip("Object responsible for main layout.")]
	[SerializeField]
	private UILayout mainLayout;

	[Tooltip("Object responsible for layout of collected soldiers'.")]
	[SerializeField]
	private UILayout collectedTroopersLayout;

	[Tooltip("Object responsible for animated layout of collected soldiers.")]
	[SerializeField]
	private UILayoutContentsAnimation collectedTroopersLayoutAnimation;

	[Tooltip("Object responsible for layout of not collected soldiers'.")]
	[SerializeField]
	private UILayout notCollectedTroopersLayout;

	[Tooltip("Object responsible for animated layout of not collected soldiers.")]
	[SerializeField]
	private UILayoutContentsAnimation notCollectedTroopersLayoutAnimation;

	[Tooltip("Root for troopers pool.")]
	[SerializeField]
	private Transform poolRoot;

	[Tooltip("Prefab for collected trooper avatar view.")]
	[SerializeField]
	private UICollectedTrooperListCard collectedTrooperCardPrefab;

	[Tooltip("Card with not collected trooper avatar picture.")]
	[SerializeField]
	private UINotCollectedTrooperListCard notCollectedTrooperCardPrefab;

	private ObjectPool<UICollectedTrooperListCard> collectedTroopersPool;

	private ObjectPool<UINotCollectedTrooperListCard> notCollectedTroopersPool;

    /// <summary>
    /// Set when an owned card is tapped and cleared by the cancel button; it decides whether Setup
    /// resets the scroll and the sort.
    /// </summary>
    private bool isPreviouslyStateSaved;

    private readonly List<UICollectedTrooperListCard> collectedTrooperItemViews = new List<UICollectedTrooperListCard>();
    /// <summary>
    /// Cards currently taken from the pools; Clear returns them.
    /// </summary>
    private readonly List<UINotCollectedTrooperListCard> notCollectedTrooperItemViews = new List<UINotCollectedTrooperListCard>();

    private void Awake()
	{
		collectedTroopersPool = new ObjectPool<UICollectedTrooperListCard>(collectedTrooperCardPrefab, poolRoot);
		notCollectedTroopersPool = new ObjectPool<UINotCollectedTrooperListCard>(notCollectedTrooperCardPrefab, poolRoot);

		cancelButton.Click += CancelButton_Click;
		// SortChanged also runs directly from Setup, so card names match the toggle even when the
		// toggle does not change.
		EventDelegate.Add(sortButton.onChange, SortChanged);
	}

	public void Setup(
		IList<TrooperPresentationData> collectedTroopers,
		IList<SoldierSignature> notCollectedTroopers)
	{
		SetupCollectedTroopers(collectedTroopers);
		SetupNotCollectedTroopers(notCollectedTroopers);

		// This runs before the branch, so on a fresh state the names first reflect the old toggle
		// value. sortButton.Set(false) then switches to rating order and may raise onChange,
		// running SortChanged again.
		SortChanged();
	    if (!isPreviouslyStateSaved)
	    {
            // NOTE: Need to delay reposition since scroll view doesn't have actual layout after activation.
	        RepositionListDelayed();
            sortButton.Set(false);
	    }
	    else
	    {
	        // Returning from a soldier view keeps the current toggle and scroll position, and only
	        // the entry animation is replayed from the first visible card.
	        ShowCollectedTroopersSelective();
	    }

		mainLayout.Reposition();
	}

    public void Clear()
    {
        foreach (var item in collectedTrooperItemViews)
        {
            item.Click -= CollectedTrooperView_Click;
            item.StrongPress -= CollectedTrooperView_StrongPress;

            // Handlers must be removed before pooling, because GetCollectedTrooperView adds them
            // again on reuse and the card would otherwise fire twice.
            collectedTroopersPool.PutObject(item);
        }

        collectedTrooperItemViews.Clear();

        foreach (var item in notCollectedTrooperItemViews)
        {
            notCollectedTroopersPool.PutObject(item);
        }

        notCollectedTrooperItemViews.Clear();
    }

	private void SetupCollectedTroopers(IList<TrooperPresentationData> collectedTroopers)
	{
		foreach (var presentationData in collectedTroopers)
		{
			var card = GetCollectedTrooperView(presentationData);

			collectedTrooperItemViews.Add(card);
		}

		collectedTroopersLayout.Reposition();
		collectedTroopersLayoutAnimation.ShowContents(true);
	}

	private void SetupNotCollectedTroopers(IList<SoldierSignature> notCollectedTroopers)
	{
		for (var i = 0; i < notCollectedTroopers.Count; i++)
		{
			var soldierSignature = notCollectedTroopers.ElementAt(i);
			// The list index doubles as the card's sort name, so not-collected cards keep the
			// presenter's order.
			var card = GetNotCollectedTrooperView(soldierSignature, i);

			notCollectedTrooperItemViews.Add(card);
		}

		notCollectedTroopersLayout.Reposition();
		notCollectedTroopersLayoutAnimation.ShowContents(true);
	}

	private UICollectedTrooperListCard GetCollectedTrooperView(TrooperPresentationData data)
	{
		// Cards are parented under the layout's transform so that the layout positions them.
		var itemView = collectedTroopersPool.GetObject(collectedTroopersLayout.transform);
		itemView.Initialize(data);

		// Scale and position are reset because a pooled card may keep the transform from its
		// previous use.
		itemView.transform.localScale = Vector3.one;
		itemView.transform.localPosition = Vector3.zero;

		itemView.name = string.Format(ITEM_NAME_MASK, data.PositionByRating);

		itemView.Click += CollectedTrooperView_Click;
		itemView.StrongPress += CollectedTrooperView_StrongPress;

		return itemView;
	}

	private UINotCollectedTrooperListCard GetNotCollectedTrooperView(SoldierSignature signature, int sortIndex)
	{
		var itemView = notCollectedTroopersPool.GetObject(notCollectedTroopersLayout.transform);
		itemView.Initialize(signature);

		itemView.transform.localScale = Vector3.one;
		itemView.transform.localPosition = Vector3.zero;

		itemView.name = string.Format(ITEM_NAME_MASK, sortIndex);

		return itemView;
	}
    
    private void RepositionListDelayed()
    {
        StartCoroutine(RepositionListCoroutine());
    }

    private IEnumerator RepositionListCoroutine()
    {
        yield return null;
        scrollView.SetCentered();
        scrollView.ResetPosition();
    }

    private void SortChanged()
	{
		if (sortButton.value)
		{
			// By rarity.
			foreach (var itemView in collectedTrooperItemViews)
			{
				itemView.gameObject.name = string.Format(ITEM_NAME_MASK, itemView.PresentationData.PositionByRarity);
			}
		}
		else
		{
			// By rating.
			foreach (var itemView in collectedTrooperItemViews)
			{
				itemView.gameObject.name = string.Format(ITEM_NAME_MASK, itemView.PresentationData.PositionByRating);
			}
		}

		collectedTroopersLayout.Reposition();
		ShowCollectedTroopersSelective();
	}

	private void FinishAnimation()
	{
		collectedTroopersLayoutAnimation.ShowContents(false);
		notCollectedTroopersLayoutAnimation.ShowContents(false);
	}

	private void ShowCollectedTroopersSelective()
	{
		// Animate only visible card views.
		var startIndex = 0;
		for (var i = 0; i < collectedTrooperItemViews.Count; i++)
		{
			var item = collectedTrooperItemViews[i];
			// Picks the first card whose x lies right of the panel's clip offset, meaning the
			// first one in view. If none does, startIndex stays 0 and the animation starts at the
			// first card.
			if (item.transform.localPosition.x > scrollView.panel.clipOffset.x)
			{
				startIndex = i;
				break;
			}
		}

		collectedTroopersLayoutAnimation.ShowContentsAnimatedSelective(startIndex);
	}

	private void ProcessCollectedItemTap(ISoldier soldier)
	{
		FinishAnimation();
	    isPreviouslyStateSaved = true;

        var preview = new PlayerReserveSoldiersPreview(soldier.Passport, Singleton<PlayerSoldiersDisposition>.Instance.ReserveSoldiersDisposition);
        MenuScreensController.MilitaryBase.ShowPlayerSoldier(preview);
    }

    private void CollectedTrooperView_Click(ISoldier soldier)
    {
        ProcessCollectedItemTap(soldier);
    }

    private void CollectedTrooperView_StrongPress(ISoldier soldier)
    {
        ProcessCollectedItemTap(soldier);
    }

    private void CancelButton_Click()
	{
	    // Clearing the flag makes the next Setup recenter the list and reset the toggle to rating
	    // order.
	    isPreviouslyStateSaved = false;
        MenuScreensController.Back();
	}
}
