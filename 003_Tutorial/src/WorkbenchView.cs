/*
 * Lists chest stacks as pooled ChestsStackView items inside a layout and scroll view. It switches
 * between the Get More button plus the empty label and the Open All button, depending on how many
 * stacks there are. Every click, including item selection, is gated by isInputEnabled, which the
 * presenter sets through EnableInput and DisableInput. While input is off, a collider object
 * covers the UI and the bottom buttons slide away.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public sealed class WorkbenchView : MonoBehaviour
{
    [Tooltip("Button closing the workbench screen.")]
    [SerializeField]
    private UIEventButton homeButton;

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

    [Tooltip("Object responsible for lock UI collider.")]
    [SerializeField]
    private GameObject colliderObject;
    
    [Tooltip("Object responsible for sliding bottom buttons.")]
    [SerializeField]
    private SlidingObject slidingButtons;

    [Tooltip("The chest prefab.")]
    [SerializeField]
    private ChestsStackView chestPrefab;

    [Tooltip("Root for chests pool.")]
    [SerializeField]
    private Transform poolRoot;

    [Tooltip("Scroll view with chests.")]
    [SerializeField]
    private UIScrollView scrollView;

    [Tooltip("Label showing that player has no chests in inventory.")]
    [SerializeField]
    private UILabel noChestsLabel;

    private ObjectPool<ChestsStackView> pool;

    /// <summary>
    /// Item views currently on screen. ShowItems unsubscribes each one and returns it to the pool.
    /// </summary>
    private readonly List<ChestsStackView> itemViews = new List<ChestsStackView>();

    /// <summary>
    /// False until EnableInput is called, so clicks are ignored before then.
    /// </summary>
    private bool isInputEnabled;

    /// <summary>
    /// Number of stacks passed to the last ShowItems call, not the total number of chests.
    /// </summary>
    private int chestItemsCount;


    /// <summary>
    /// Occurs when player clicks on the home button.
    /// </summary>
    public event Action HomeButtonClick;

    /// <summary>
    /// Occurs when player clicks on the button with label "Get More".
    /// </summary>
    public event Action GetMoreButtonClick;

    /// <summary>
    /// Occurs when player clicks on the button with label "Open All".
    /// </summary>
    public event Action OpenAllButtonClick;

    /// <summary>
    /// Occurs when player select an item in the workbench.
    /// </summary>
    public event Action<Chest> ItemSelected;


    private void Awake()
    {
        homeButton.Click += HomeButton_Click;
        getMoreButton.Click += GetMoreButton_Click;
        openAllButton.Click += OpenAllButton_Click;

        pool = new ObjectPool<ChestsStackView>(chestPrefab, poolRoot);
    }
    
    public void ShowItems(IList<InventoryItemStack<Chest>> chestsStack)
    {
        // Clearing first returns old views to the pool, so items are not shown twice.
        Clear();
        chestItemsCount = chestsStack.Count;

        ShowWorkbenchItems(chestsStack);
        SetupDynamicElements();
        animatedTransition.Show(false);
    }

    public void Hide()
    {
        animatedTransition.Hide(true);
    }

    public void EnableInput()
    {
        isInputEnabled = true;
        colliderObject.SetActive(false);
        slidingButtons.Show(false);
        // Buttons are re-chosen from the last count, because the sliding buttons have just been
        // shown.
        SetupDynamicElements();
    }

    public void DisableInput()
    {
        isInputEnabled = false;
        colliderObject.SetActive(true);
        slidingButtons.Hide(false);
    }


    private void Clear()
    {
        foreach (var workbenchItemView in itemViews)
        {
            // The handler is removed before pooling, or a reused view would raise Selected twice.
            workbenchItemView.Selected -= WorkbenchItemView_Selected;
            pool.PutObject(workbenchItemView);
        }

        itemViews.Clear();
    }

    private ChestsStackView GetChestView(InventoryItemStack<Chest> itemStack)
    {
        // The pooled view is parented under the layout so Reposition arranges it.
        var chestView = pool.GetObject(layout.transform);

        chestView.Setup(itemStack);

        // A pooled view may keep an old scale or position, so both are reset before the layout
        // places it.
        chestView.transform.localScale = Vector3.one;
        chestView.transform.localPosition = Vector3.zero;
        chestView.name = itemStack.Item.ToString();

        chestView.Selected += WorkbenchItemView_Selected;

        return chestView;
    }

    private void SetupDynamicElements()
    {
        // Example: three stacks show Open All and hide Get More and the label, while zero stacks
        // do the reverse.
        if (chestItemsCount > 0)
        {
            getMoreButton.gameObject.SetActive(false);
            openAllButton.gameObject.SetActive(true);
            noChestsLabel.gameObject.SetActive(false);
            return;
        }

        getMoreButton.gameObject.SetActive(true);
        openAllButton.gameObject.SetActive(false);
        noChestsLabel.gameObject.SetActive(true);
    }


    private void ShowWorkbenchItems(IList<InventoryItemStack<Chest>> chestsStack)
    {
        foreach (var chest in chestsStack)
        {
            var itemView = GetChestView(chest);
            itemViews.Add(itemView);
        }

        layout.Reposition();

        // The scroll view is reset and centered one frame later, after the layout change from
        // Reposition.
        RepositionListDelayed();
    }

    private void RepositionListDelayed()
    {
        StartCoroutine(RepositionListCoroutine());
    }

    private IEnumerator RepositionListCoroutine()
    {
        // Returning null resumes the coroutine on the next frame.
        yield return null;
        scrollView.ResetPosition();
        scrollView.SetCentered();
    }
    

    private void WorkbenchItemView_Selected(Chest chest)
    {
        // Item selection is dropped while input is disabled.
        if (isInputEnabled)
        {
            OnChestSelected(chest);
        }
    }

    private void GetMoreButton_Click()
    {
        if (isInputEnabled)
        {
            OnGetMoreButtonClick();
        }
    }

    private void HomeButton_Click()
    {
        if (isInputEnabled)
        {
            OnHomeButtonClick();
        }
    }

    private void OpenAllButton_Click()
    {
        if (isInputEnabled)
        {
            OnOpenAllButtonClick();
        }
    }

    private void OnHomeButtonClick()
    {
        // The event is copied to a local before the null check, so an unsubscribe in between
        // cannot cause a null call.
        var handler = HomeButtonClick;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnChestSelected(Chest item)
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
