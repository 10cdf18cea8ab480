using UnityEngine;

/// <summary>
/// An equipment item in a soldier's slot; a tap on it goes to Button_Click.
/// </summary>
public class EquipmentItemInSlotView : MonoBehaviour
{
    [Tooltip("Object responsible for visualization of the unique properties of the equipment item.")]
    [SerializeField]
    private EquipmentItemUniquenessView uniquenessView;

    [Tooltip("Button tracking taps on the item.")]
    [SerializeField]
    private UIEventButton button;

    private void Awake()
    {
        button.Click += Button_Click;
    }

    /// <summary>
    /// Shows the item; its set icon is highlighted when the soldier has the whole set on.
    /// </summary>
    public virtual void Setup(EquipmentItemFittingRoom itemFittingRoom)
    {
        uniquenessView.Setup(itemFittingRoom.Item);

        if (itemFittingRoom.IsCompleteSet)
        {
            uniquenessView.HighlightSetIcon();
        }
    }

    /// <summary>
    /// A tap on an item that is only shown does nothing; the player's items open their info.
    /// </summary>
    protected virtual void Button_Click()
    {
    }
}
