/*
 * Shows one medal in the medals grid and reports taps on it, in the same way as the consumable
 * slot, but through a medal stack view that also carries medal part progress. ShowItem takes a
 * representation holding a medal stack and a medal part stack. A different or first medal is
 * applied inside a UIRedraw callback, and the same medal is applied directly. HideItem hides the
 * view and resets it so that Medal becomes null, and each click raises ItemSelected with the
 * current medal.
 */
using UnityEngine;
using System;
using Dranera.Troopers.Client.Logic;
using Dranera.Utils.Unity;

public class InventoryMedalSlot : MonoBehaviour
{
    public event Action<Medal> ItemSelected;

    [SerializeField]
    [Tooltip("Object responsible for visualization stack of items.")]
    private InventoryMedalStackView medalStackView;

    [SerializeField]
    [Tooltip("Interaction button.")]
    private UIEventButton button;

    [SerializeField]
    [Tooltip("Object responsible for redraw of the stack item view.")]
    private UIRedraw stackItemViewRedraw;

    [SerializeField]
    [Tooltip("Object responsible for showing/hiding of the item stack view.")]
    private UITransition stackItemViewTransition;

    [SerializeField]
    [Tooltip("Object responsible for playing animation of increasing of a count of items in slot.")]
    private UIControlAnimation countChangedAnimation;

    public Medal Medal
    {
        get { return this.medalStackView.Medal; }
    }

    public bool IsEmpty
    {
        get { return this.medalStackView.Medal == null; }
    }

    void Awake()
    {
        this.button.Click += Button_Click;
    }

    public void ShowItem(InventoryMedalRepresentationData medalRepresentationData)
    {
        // Only the medal itself decides whether a redraw is needed; a change in the part stack
        // alone never triggers one.
        if (this.IsItemChanged(medalRepresentationData.MedalStack.Item))
        {
            this.stackItemViewRedraw.Redraw(() => SetItemsQuantity(medalRepresentationData));
        }
        else
        {
            SetItemsQuantity(medalRepresentationData);
        }
    }

    public void HideItem()
    {
        // Read before Reset clears the medal, so the flag tells whether the slot already held
        // nothing.
        this.stackItemViewTransition.Hide(this.medalStackView.Medal == null);
        this.medalStackView.Reset();
    }

    private bool IsItemChanged(Medal item)
    {
        // A null current medal counts as changed, so a fresh or hidden slot always redraws.
        return this.medalStackView.Medal == null || !item.IsIdentical(this.medalStackView.Medal);
    }

    private void SetItemsQuantity(InventoryMedalRepresentationData medalRepresentationData)
    {
        InventoryItemStack<Medal> medalStack = medalRepresentationData.MedalStack;

        // Computed before Setup replaces the stack. For example, if the same medal goes from count
        // 1 to 2, the animation plays; a change only in part count does not, because only
        // MedalsCount is compared.
        bool animate = medalStack.Item.IsIdentical(this.medalStackView.Medal) && this.medalStackView.MedalsCount != medalStack.Count;
        this.medalStackView.Setup(medalRepresentationData);

        if (animate)
        {
            this.countChangedAnimation.Play();
        }
    }

    void Button_Click()
    {
        OnItemSelected();
    }

    private void OnItemSelected()
    {
        if (this.ItemSelected != null)
        {
            // Passes the current medal, which is null when the slot is empty.
            this.ItemSelected(this.Medal);
        }
    }
}
