using UnityEngine;

/// <summary>
/// An item stack of a reward; when animated it grows from nothing to its full size.
/// </summary>
public sealed class InventoryItemRewardComponentView : RewardComponentView
{
    [SerializeField]
    private InventoryItemStackView itemStackView;

    [Tooltip("Time in which the item grows to its size.")]
    [SerializeField]
    private float appearDuration = 0.3f;

    public void Setup(InventoryItemStack<IInventoryItem> itemStack)
    {
        itemStackView.SetItemStack(itemStack);
    }

    protected override void ShowValueAnimated()
    {
        transform.localScale = Vector3.zero;
        TweenScale.Begin(gameObject, appearDuration, Vector3.one);
    }

    protected override void ShowValueImmediately()
    {
        var tween = GetComponent<TweenScale>();
        if (tween != null)
        {
            tween.enabled = false;
        }

        transform.localScale = Vector3.one;
    }
}
