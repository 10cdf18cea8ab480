/*
 * Runs the equipment inventory browser. It keeps the root group of all items, reads the group
 * currently open from the filtering view, and passes that group's contents to the groups view.
 * Picking a multi-item group opens it, and picking a single-item group raises
 * EquipmentItemSelected. Filter events regroup the current group or step back to its container.
 * Refresh re-reads the current group and falls back to its container once the group is empty.
 * SetAllItemsGroup must run before ShowEquipment, which subgroups allItemsGroup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dranera.Unity;
using Dranera.Troopers.Common;
using Dranera.Unity.UI.Extensions;

public sealed class EquipmentWorkshopView : MonoBehaviour 
{
    [Tooltip("View responsible for visualizing of the soldier equipment groups list.")]
    [SerializeField]
    private EquipmentGroupsView equipmentGroupsView;

    [Tooltip("View responsible for visualizing of the soldier equipment filtering.")]
    [SerializeField]
    private EquipmentFilteringView equipmentFilteringView;

    [Tooltip("Label shown when inventory with equipment is empty.")]
    [SerializeField]
    private GameObject emptyLabelRoot;

    private EquipmentGroup allItemsGroup;
    /// <summary>
    /// The grouping used for the contents last shown. Refresh reuses it, so a chosen regrouping
    /// survives inventory changes.
    /// </summary>
    private EquipmentGroupType currentGroupFilter;

    public event Action<EquipmentItem> EquipmentItemSelected;
    public event Action<EquipmentItem> EquipmentStrongPressed;

    private void Awake()
    {
        equipmentGroupsView.EquipmentGroupSelected += EquipmentGroupsView_EquipmentGroupSelected;
        equipmentGroupsView.EquipmentStrongPressed += EquipmentGroupsView_EquipmentStrongPressed;
        equipmentFilteringView.FilterTypeSelected += EquipmentFilteringView_FilterTypeSelected;
        equipmentFilteringView.FilterReset += EquipmentFilteringView_FilterReset;
        equipmentFilteringView.FilterSelectionCanceled += EquipmentFilteringView_FilterSelectionCanceled;
    }

    public void SetAllItemsGroup(EquipmentGroup allItemsGroup)
    {
        this.allItemsGroup = allItemsGroup;
        ShowGroupContents(allItemsGroup, EquipmentGroupType.EquipmentItemIdentity);
    }

    public void Refresh()
    {
        var currentGroup = equipmentFilteringView.CurrentEquipmentGroup;
        // Refresh works on the refreshed copy of the open group, so item counts reflect the
        // current inventory.
        Refresh(currentGroup.GetRefreshed());
    }

    public void ShowEquipment(EquipmentItemClass equipmentItemsClass)
    {
        IEquipmentFilter filter = GetFilterForGroup(equipmentItemsClass);
        EquipmentGroup group = allItemsGroup.GetSubgroup(filter);

        // An empty class subgroup only shows a hint and leaves the current view unchanged.
        if (group.ItemsCount > 0)
        {
            ShowGroupContents(group, EquipmentGroupType.EquipmentItemIdentity);
        }
        else
        {
            ShowGroupIsEmptyHint(group);
        }
    }

    private void Refresh(EquipmentGroup refreshedCurrentGroup)
    {
        if (refreshedCurrentGroup.ItemsCount > 0)
        {
            IList<EquipmentGroup> contents = refreshedCurrentGroup.GetContents(currentGroupFilter);
            equipmentFilteringView.SetupFilters(refreshedCurrentGroup);
            // A grouping other than the default one is shown only in filter selection mode, which
            // SetupFilters ends.
            if (currentGroupFilter != EquipmentGroupType.EquipmentItemIdentity)
            {
                equipmentFilteringView.StartFilterSelectionMode();
            }
            equipmentGroupsView.Setup(contents);
            // The empty label can still appear when the group has items but the current grouping
            // yields no contents.
            SetupEmptyView(!contents.Any());
        }
        else
        {
            // Once the open group has no items left, the view steps up to its container and drops
            // back to the default grouping, because ShowGroupContents resets currentGroupFilter.
            EquipmentGroup parentGroup = refreshedCurrentGroup.GetContainer();
            ShowGroupContents(parentGroup, EquipmentGroupType.EquipmentItemIdentity);
        }
    }

    private IEquipmentFilter GetFilterForGroup(EquipmentItemClass equipmentItemsClass)
    {
        return new EquipmentFilter(new EquipmentClassGroupIdentity(equipmentItemsClass));
    }

    private void ShowGroupContents(EquipmentGroup group, EquipmentGroupType filter)
    {
        IList<EquipmentGroup> contents = group.GetContents(filter);
        SetupEmptyView(!contents.Any());
        currentGroupFilter = filter;
        equipmentFilteringView.SetupFilters(group);
        equipmentGroupsView.Setup(contents);
    }

    private void ShowCurrentGroupContainer(EquipmentGroupType extraFilter)
    {
        EquipmentGroup currentGroup = equipmentFilteringView.CurrentEquipmentGroup;
        // The reset filter's grouping type is passed to GetContainer, while the container is then
        // shown with the default grouping.
        EquipmentGroup parentGroup = currentGroup.GetContainer(extraFilter);
        ShowGroupContents(parentGroup, EquipmentGroupType.EquipmentItemIdentity);
    }

    private void ShowGroupIsEmptyHint(EquipmentGroup group)
    {
        string hint = HintLocUtils.GetEquipmentGroupEmptyHint(group);
        Singleton<UIHintController>.Instance.ShowHint(hint, (Color)Constants.Colors.WHITE);
    }

    private void SetupEmptyView(bool isEmpty)
    {
        // The empty label and the filtering view are never shown together.
        if (isEmpty)
        {
            emptyLabelRoot.SetActive(true);
            equipmentFilteringView.HideView();
        }
        else
        {
            equipmentFilteringView.ShowView();
            emptyLabelRoot.SetActive(false);
        }
    }

    private void EquipmentGroupsView_EquipmentGroupSelected(EquipmentGroup group)
    {
        // Three cases: a single-item group reports its item, a non-empty group is opened, and an
        // empty group only shows a hint.
        if (group.IsUniqueEquipmentItemQuantity)
        {
            OnEquipmentItemSelected(group.GetItem());
        }
        else if (group.ItemsCount > 0)
        {
            ShowGroupContents(group, EquipmentGroupType.EquipmentItemIdentity);
        }
        else
        {
            ShowGroupIsEmptyHint(group);
        }
    }

    private void EquipmentGroupsView_EquipmentStrongPressed(EquipmentGroup group)
    {
        // Strong presses on groups holding more than one item are ignored.
        if (group.IsUniqueEquipmentItemQuantity)
        {
            OnStrongPressed(group.GetItem());
        }
    }

    private void EquipmentFilteringView_FilterTypeSelected(EquipmentGroupType groupType)
    {
        ShowGroupContents(equipmentFilteringView.CurrentEquipmentGroup, groupType);
        // Selection mode is started after ShowGroupContents, because the SetupFilters call inside
        // it would end the mode again.
        equipmentFilteringView.StartFilterSelectionMode();
    }

    private void EquipmentFilteringView_FilterReset(EquipmentGroupType groupType)
    {
        ShowCurrentGroupContainer(groupType);
    }

    private void EquipmentFilteringView_FilterSelectionCanceled()
    {
        // Cancelling shows the current group with the default grouping again.
        ShowGroupContents(equipmentFilteringView.CurrentEquipmentGroup, EquipmentGroupType.EquipmentItemIdentity);
        equipmentFilteringView.CancelFilterSelectionMode();
    }


    private void OnEquipmentItemSelected(EquipmentItem item)
    {
        var handler = EquipmentItemSelected;
        if (handler != null)
        {
            handler(item);
        }
    }

    private void OnStrongPressed(EquipmentItem item)
    {
        var handler = EquipmentStrongPressed;
        if (handler != null)
        {
            handler(item);
        }
    }
}
