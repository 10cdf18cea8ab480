/*
 * Lists the player's draft card stacks as pooled views in a layout inside a scroll view, and
 * forwards back, get-more, open-all and card selection as events. Show returns earlier views to
 * the pool, builds one view per stack, repositions the layout and recenters the scroll view one
 * frame later. The number of stacks decides whether open-all or get-more is shown, and whether the
 * no-cards label appears. EnableInput and DisableInput slide the bottom buttons in and out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class RecruitmentCardsView : MonoBehaviour
{
    [Tooltip("Button closing the workbench screen.")]
    [SerializeField]
    private UIEventButton backButton;

    [Tooltip("Button opening shop on the section with chests.")]
    [SerializeField]
    private UIEventButton getMoreButton;

    [Tooltip("Button opening shop on the section with chests.")]
    [SerializeField]
    private UIEventButton openAllButton;

    [Tooltip("Object responsible for animated transition of the UI.")]
    [SerializeField]
    private UITransition animatedTransition;

    [Tooltip("Object responsible for layout of all UI elements.")]
    [SerializeField]
    private UILayout layout;

    [Tooltip("Object responsible for sliding bottom buttons.")]
    [SerializeField]
    private SlidingObject slidingButtons;

    [SerializeField]
    private UILabel noCardsLabel;

    [Tooltip("The draft card prefab.")]
    [SerializeField]
    private DraftCardsStackView draftCardPrefab;

    [Tooltip("Root for draft cards pool.")]
    [SerializeField]
    private Transform poolRoot;

    [Tooltip("Scroll view with draft cards.")]
    [SerializeField]
    private UIScrollView scrollView;

    public event Action BackButtonClick;
    public event Action GetMoreButtonClick;
    public event Action OpenAllButtonClick;
    public event Action<DraftCard> ItemSelected;

    private ObjectPool<DraftCardsStackView> pool;
    private readonly List<DraftCardsStackView> itemViews = new List<DraftCardsStackView>();

    /// <summary>
    /// Stack count from the last Show. SetupDynamicElements reads it again when EnableInput runs.
    /// </summary>
    private int draftCardItemsCount;

    private void Awake()
    {
        backButton.Click += BackButton_Click;
        getMoreButton.Click += GetMoreButton_Click;
        openAllButton.Click += OpenAllButton_Click;

        // The pool is built from the card prefab, with poolRoot passed as its root transform.
        pool = new ObjectPool<DraftCardsStackView>(draftCardPrefab, poolRoot);
    }

    public void Show(IList<InventoryItemStack<DraftCard>> draftCards)
    {
        // Clear runs first so views from an earlier Show go back to the pool with their handler
        // removed. Otherwise a reused view would be subscribed twice and raise ItemSelected twice
        // per click.
        Clear();

        draftCardItemsCount = draftCards.Count;
        ShowItems(draftCards);
        SetupDynamicElements();

        animatedTransition.Show(false);
    }
	
	public void Hide()
    {
		animatedTransition.Hide(true);
	}

    public void EnableInput()
    {
        slidingButtons.Show(false);

        // Button visibility is set again from the stack count stored by the last Show.
        SetupDynamicElements();
    }

    public void DisableInput()
    {
        slidingButtons.Hide(true);
    }

    private void Clear()
    {
        // Each view is unsubscribed before it goes back to the pool, so a later reuse starts with
        // no handler from this list.
        foreach (var itemView in itemViews)
        {
            itemView.Selected -= DraftCardView_Selected;
            pool.PutObject(itemView);
        }

        itemViews.Clear();
    }

    private DraftCardsStackView GetDraftCardView(InventoryItemStack<DraftCard> itemStack)
    {
        // Views are parented under the layout so that layout.Reposition arranges them.
        var view = pool.GetObject(layout.transform);

        view.Setup(itemStack);

        // Scale and position are reset so each view starts from the same local transform, whatever
        // it had before.
        view.transform.localScale = Vector3.one;
        view.transform.localPosition = Vector3.zero;

        view.name = itemStack.Item.ToString();
        view.Selected += DraftCardView_Selected;

        return view;
    }

    private void ShowItems(IList<InventoryItemStack<DraftCard>> draftCardStacks)
    {
        foreach (var item in draftCardStacks)
        {
            var view = GetDraftCardView(item);
            itemViews.Add(view);            
        }

        layout.Reposition();
        // The scroll view is reset through a coroutine, after the Reposition call above.
        RepositionListDelayed();
    }

    private void SetupDynamicElements()
    {
        // With 0 stacks, get-more and the no-cards label are shown and open-all is hidden. With 3
        // stacks it is the reverse.
        if (draftCardItemsCount > 0)
        {
            getMoreButton.gameObject.SetActive(false);
            openAllButton.gameObject.SetActive(true);
            noCardsLabel.gameObject.SetActive(false);
        }
        else
        {
            getMoreButton.gameObject.SetActive(true);
            openAllButton.gameObject.SetActive(false);
            noCardsLabel.gameObject.SetActive(true);
        }
    }

    private void RepositionListDelayed()
    {
        StartCoroutine(RepositionListCoroutine());
    }

    private IEnumerator RepositionListCoroutine()
    {
        // Yielding null delays the scroll reset until the next frame, after the layout has
        // repositioned the new views.
        yield return null;
        scrollView.ResetPosition();
        scrollView.SetCentered();
    }

    private void DraftCardView_Selected(DraftCard item)
    {
        OnItemSelected(item);
    }
    
    private void GetMoreButton_Click()
    {
        OnGetMoreButtonClick();
    }

    private void BackButton_Click()
    {
        OnBackButtonClick();
    }
    
    private void OpenAllButton_Click()
    {
        OnOpenAllButtonClick();
    }

    private void OnBackButtonClick()
    {
        var handle = BackButtonClick;
        if (handle != null)
        {
			handle();
        }
    }
	
    private void OnItemSelected(DraftCard item)
    {
        var handler = ItemSelected;
        if (handler != null)
        {
            handler(item);
        }
    }

    private void OnGetMoreButtonClick()
    {
        var handler = GetMoreButtonClick;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnOpenAllButtonClick()
    {
        var handler = OpenAllButtonClick;
        if (handler != null)
        {
            handler();
        }
    }
}
