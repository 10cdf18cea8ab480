using System;
using UnityEngine;

/// <summary>
/// The filters of the equipment workshop. It holds the group that the workshop shows; a filter
/// button shows the class or set that the group is filtered by. A tap on an unset filter asks to
/// list the group by that filter (selection mode, which a cancel button ends), a tap on a set filter
/// asks to drop it.
/// </summary>
public sealed class EquipmentFilteringView : MonoBehaviour
{
    [Tooltip("Button of the filter by equipment class.")]
    [SerializeField]
    private UIEventButton classFilterButton;

    [Tooltip("Icon of the filter by equipment class.")]
    [SerializeField]
    private UISprite classFilterIcon;

    [Tooltip("Sprite of the filter by equipment class while the group has no class.")]
    [SerializeField]
    private string classFilterSpriteName;

    [Tooltip("Button of the filter by equipment set.")]
    [SerializeField]
    private UIEventButton setFilterButton;

    [Tooltip("Icon of the filter by equipment set.")]
    [SerializeField]
    private UISprite setFilterIcon;

    [Tooltip("Sprite of the filter by equipment set while the group has no set.")]
    [SerializeField]
    private string setFilterSpriteName;

    [Tooltip("Button cancelling the selection of a filter; shown in selection mode only.")]
    [SerializeField]
    private UIEventButton cancelSelectionButton;

    private bool isSelectionMode;

    /// <summary>
    /// Occurs when the player asks to list the current group by a filter type.
    /// </summary>
    public event Action<EquipmentGroupType> FilterTypeSelected;

    /// <summary>
    /// Occurs when the player drops the filter of a type from the current group.
    /// </summary>
    public event Action<EquipmentGroupType> FilterReset;

    /// <summary>
    /// Occurs when the player cancels the selection of a filter.
    /// </summary>
    public event Action FilterSelectionCanceled;

    /// <summary>
    /// Gets the group that the workshop shows.
    /// </summary>
    public EquipmentGroup CurrentEquipmentGroup { get; private set; }

    private void Awake()
    {
        classFilterButton.Click += ClassFilterButton_Click;
        setFilterButton.Click += SetFilterButton_Click;
        cancelSelectionButton.Click += CancelSelectionButton_Click;
    }

    /// <summary>
    /// Makes the group current and shows its filters; any selection of a filter ends.
    /// </summary>
    public void SetupFilters(EquipmentGroup group)
    {
        AssertUtils.NotNull(group, "group");

        CurrentEquipmentGroup = group;
        SetupFilterIcon(classFilterIcon, EquipmentGroupType.EquipmentClass, classFilterSpriteName);
        SetupFilterIcon(setFilterIcon, EquipmentGroupType.EquipmentSetName, setFilterSpriteName);
        CancelFilterSelectionMode();
    }

    public void StartFilterSelectionMode()
    {
        isSelectionMode = true;
        cancelSelectionButton.gameObject.SetActive(true);
    }

    public void CancelFilterSelectionMode()
    {
        isSelectionMode = false;
        cancelSelectionButton.gameObject.SetActive(false);
    }

    public void ShowView()
    {
        gameObject.SetActive(true);
    }

    public void HideView()
    {
        gameObject.SetActive(false);
    }

    private void SetupFilterIcon(UISprite filterIcon, EquipmentGroupType groupType, string defaultSprite)
    {
        string spriteName = CurrentEquipmentGroup.HasContainer(groupType)
            ? CurrentEquipmentGroup.GetContainerIdentity(groupType).GetSpriteName()
            : defaultSprite;

        filterIcon.TrySetSpritePicture(spriteName, true);
    }

    private void HandleFilterClick(EquipmentGroupType groupType)
    {
        if (isSelectionMode)
        {
            OnFilterSelectionCanceled();
        }
        else if (CurrentEquipmentGroup.HasContainer(groupType))
        {
            OnFilterReset(groupType);
        }
        else
        {
            OnFilterTypeSelected(groupType);
        }
    }

    private void ClassFilterButton_Click()
    {
        HandleFilterClick(EquipmentGroupType.EquipmentClass);
    }

    private void SetFilterButton_Click()
    {
        HandleFilterClick(EquipmentGroupType.EquipmentSetName);
    }

    private void CancelSelectionButton_Click()
    {
        OnFilterSelectionCanceled();
    }

    private void OnFilterTypeSelected(EquipmentGroupType groupType)
    {
        var handler = FilterTypeSelected;
        if (handler != null)
        {
            handler(groupType);
        }
    }

    private void OnFilterReset(EquipmentGroupType groupType)
    {
        var handler = FilterReset;
        if (handler != null)
        {
            handler(groupType);
        }
    }

    private void OnFilterSelectionCanceled()
    {
        var handler = FilterSelectionCanceled;
        if (handler != null)
        {
            handler();
        }
    }
}
