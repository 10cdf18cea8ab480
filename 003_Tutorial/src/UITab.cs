/*
 * Tab switching. UITabControl keeps parallel lists of pages and buttons, with the list position as
 * the tab index, and tells each button its index. On a click it deselects the current tab, selects
 * the new one and raises PageSwitched with the new and previous index. A click on a disabled
 * button is passed on as DisabledPageSelected instead. Pages toggle their contents or run a
 * transition when selected, and appearance switchers restyle buttons for the active state. Tabs
 * added at runtime are reparented into containers, and the buttons are laid out again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dranera.Utils.Unity.Editor;

public sealed class TabPageSwitchedEventArgs : EventArgs
{
	public TabPageSwitchedEventArgs(int currentTab)
	{
		// With no prior tab, PreviousTab is -1, the same value as UITabControl.NONE_PAGE_INDEX.
		HasPrevious = false;

		CurrentTab = currentTab;
		PreviousTab = -1;
	}

	public TabPageSwitchedEventArgs(int currentTab, int previousTab)
	{
		HasPrevious = true;

		CurrentTab = currentTab;
		PreviousTab = previousTab;
	}

	public int PreviousTab { get; private set; }
	public int CurrentTab { get; private set; }
	public bool HasPrevious { get; private set; }
}

public abstract class TabSwitchingControl : MonoBehaviour
{
	public abstract event Action<TabPageSwitchedEventArgs> PageSwitched;

	public abstract void SelectPage(int pageIndex);
}

public abstract class UIControlAppearanceSwitcher : MonoBehaviour
{
	public abstract bool IsActive { get; set; }
}

public class UITabButton : MonoBehaviour
{
	[Tooltip("Button tracking input.")]
	[SerializeField]
	private UIEventButton button;

	[Tooltip("Object responsible for switching of appearance of the UI control depending on its active-state.")]
	[SerializeField][OptionalProperty]
	private UIControlAppearanceSwitcher appearanceSwitcher;

	[Tooltip("Widget that chabges control opacity")]
	[SerializeField, OptionalProperty]
	private UIWidget transparancyControlWidget;

	/// <summary>
	/// Position of this button in the tab control's lists; set through SetIndex and sent with both
	/// click events.
	/// </summary>
	private int index;

	public event Action<int> Clicked;
	public event Action<int> ClickedToDisabled;

	private void Awake()
	{
		button.Click += Button_Click;
	}

	public void SetIndex(int tabIndex)
	{
		this.index = tabIndex;
	}

	/// <summary>
	/// Active puts the button in the Selected state. Inactive reapplies whatever button.IsEnabled
	/// reports through SetEnabled, which also restores the opacity.
	/// </summary>
	public void SetActive(bool isActive)
	{
		if (appearanceSwitcher)
		{
			appearanceSwitcher.IsActive = isActive;
		}
		if (isActive)
		{
			button.SetState(UIEventButton.UIEventButtonState.Selected);
		}
		else
		{
			SetEnabled(button.IsEnabled);
		}
	}

	public void SetEnabled(bool isEnabled)
	{
		var state = isEnabled == true ? UIEventButton.UIEventButtonState.Enabled : UIEventButton.UIEventButtonState.Disabled;
		button.SetState(state);

		if (transparancyControlWidget)
		{
			// Disabled tabs are drawn at half opacity when a transparency widget is assigned.
			transparancyControlWidget.alpha = isEnabled ? 1 : 0.5f;
		}
	}

	/// <summary>
	/// Clicks arrive whether or not the button is enabled; button.IsEnabled decides which of the
	/// two events is raised.
	/// </summary>
	private void Button_Click()
	{
		if(button.IsEnabled == true)
		{
			OnClicked();
		}
		else
		{
			OnClickedToDisabled();
		}
	}

	protected void OnClicked()
	{
		var handler = Clicked;
		if (handler != null)
		{
			handler(index);
		}
	}

	private void OnClickedToDisabled()
	{
		var handler = ClickedToDisabled;
		if (handler != null)
		{
			handler(index);
		}
	}
}

public sealed class UITabControl : TabSwitchingControl
{
	/// <summary>
	/// Marks that no page is selected; GetPageIndex also returns it for a page that is not in the
	/// list.
	/// </summary>
	public const int NONE_PAGE_INDEX = -1;

	[Tooltip("Parent object for all pages (necessary only in case if adding tabs at runtime).")]
	[OptionalProperty]
	[SerializeField]
	private Transform pagesContainer;

	[Tooltip("Parent object for all buttons (necessary only in case if adding tabs at runtime).")]
	[SerializeField][OptionalProperty]
	private Transform buttonsContainer;

	[Tooltip("Object managing layout of the buttons (necessary only in case if adding tabs at runtime).")]
	[OptionalProperty]
	[SerializeField]
	private UILayout buttonsLayout;

	[Tooltip("List of all pages of the tab control.")]
	[SerializeField]
	private List<UITabPage> pages = new List<UITabPage>();

	[Tooltip("List of all buttons of the tab control.")]
	[SerializeField]
	private List<UITabButton> tabButtons = new List<UITabButton>();

	/// <summary>
	/// Initial value from the inspector. InitializePages clamps it, so with 3 pages, -1 becomes 0
	/// and 5 becomes 2.
	/// </summary>
	[Tooltip("Index of initially selected page.")]
	[SerializeField]
	private int selectedPageIndex = NONE_PAGE_INDEX;
	public override event Action<TabPageSwitchedEventArgs> PageSwitched;
	public event Action<int> DisabledPageSelected;

	public bool HasSelectedPage { get { return IsValidPageIndex(this.selectedPageIndex); } }

	/// <summary>
	/// Gets currently selected page index.
	/// </summary>
	public int SelectedPage { get { return this.selectedPageIndex; } }

	public IEnumerable<UITabPage> Pages { get { return pages; } }

	/// <summary>
	/// Throws IndexOutOfRangeException for an index outside the list, and also when the stored page
	/// is a destroyed Unity object, because the check uses Unity's bool conversion.
	/// </summary>
	public UITabPage this[int index]
	{
		get
		{
			var page = this.GetPage(index);
			if (page)
			{
				return page;
			}
			throw new IndexOutOfRangeException(string.Format("There is no page with index {0}.", index));
		}
	}

	/// <summary>
	/// Buttons are wired first so that clicks work; then every page except the initial one is
	/// deselected.
	/// </summary>
	private void Start()
	{
		InitializeButtons();
		InitializePages();
	}

	public override void SelectPage(int pageIndex)
	{
		SwitchPage(pageIndex);
	}

	public void SelectPage(UITabPage page)
	{
		SelectPage(GetPageIndex(page));
	}

	/// <summary>
	/// Disabling the selected page first switches to page 0 and raises PageSwitched. If page 0 is
	/// the selected page, SwitchPage sees no change and it stays selected.
	/// </summary>
	public void SetPageEnabled(int pageIndex, bool isEnabled)
	{
		if (!isEnabled && pageIndex == selectedPageIndex)
		{
			SelectPage(0);
		}

		SetTabEnabled(pageIndex, isEnabled);
	}

	public void DeselectCurrentPage()
	{
		if (this.HasSelectedPage)
		{
			this.DeselectTab(this.selectedPageIndex);
			this.selectedPageIndex = NONE_PAGE_INDEX;
		}
	}

	/// <summary>
	/// The new index equals the current page count, so the button and the page take the same
	/// position in their lists. Containers and layout must be assigned for this call, and the new
	/// tab starts deselected.
	/// </summary>
	public void AddTab(UITabButton button, UITabPage page)
	{
		var newTabIndex = pages.Count;
		AddButton(button, newTabIndex);
		AddPage(page);

		DeselectTab(newTabIndex);
	}

	/// <summary>
	/// The lists are emptied first, then every child of both containers is destroyed, including
	/// children that were not in the lists.
	/// </summary>
	public void Clear()
	{
		pages.Clear();
		tabButtons.Clear();
		selectedPageIndex = -1;

		DestroyPages();
		DestroyButtons();
	}

	public bool IsSelected(int pageIndex)
	{
		return HasSelectedPage && pageIndex == selectedPageIndex;
	}

	/// <summary>
	/// Selects a tab without raising PageSwitched; an invalid index leaves no page selected.
	/// </summary>
	public void SelectPageWithoutSwitching(int pageIndex)
	{
		DeselectCurrentPage();
		SelectTab(pageIndex);
	}

	private void InitializeButtons()
	{
		for (var i = 0; i < tabButtons.Count; ++i)
		{
			var tabButton = tabButtons[i];
			tabButton.SetIndex(i);
			tabButton.Clicked += TabButton_Clicked;
			tabButton.ClickedToDisabled += TabButton_ClickedToDisabled;
		}
	}

	private void InitializePages()
	{
		foreach (var page in pages)
		{
			var index = GetPageIndex(page);
			if (index != selectedPageIndex)
			{
				DeselectTab(index);
			}
		}

		// With no pages the result is 0, but HasSelectedPage stays false and SelectTab does
		// nothing.
		selectedPageIndex = Mathf.Clamp(this.selectedPageIndex, 0, pages.Count - 1);

		SelectTab(this.selectedPageIndex);
	}

	private void AddButton(UITabButton button, int index)
	{
		tabButtons.Add(button);
		button.transform.SetParent(buttonsContainer);
		button.SetIndex(index);
		button.Clicked += TabButton_Clicked;
		button.ClickedToDisabled += TabButton_ClickedToDisabled;
		// The layout is recalculated after each added button.
		buttonsLayout.Reposition();
	}

	private void AddPage(UITabPage page)
	{
		pages.Add(page);
		page.transform.SetParent(pagesContainer);
		page.transform.Reset(true);
	}

	private void DestroyPages()
	{
		pagesContainer.DestroyChildren();
	}

	private void DestroyButtons()
	{
		buttonsContainer.DestroyChildren();
	}

	private int GetPageIndex(UITabPage page)
	{
		for (var i = 0; i < pages.Count; ++i)
		{
			// Compares by reference, so only the same page instance matches; if no page matches,
			// the method returns -1.
			if (object.ReferenceEquals(page, pages[i]))
			{
				return i;
			}
		}

		return NONE_PAGE_INDEX;
	}

	private bool IsValidPageIndex(int tabIndex)
	{
		return (tabIndex >= 0) && (tabIndex < this.pages.Count);
	}

	private UITabPage GetPage(int pageIndex)
	{
		if (IsValidPageIndex(pageIndex))
		{
			return this.pages[pageIndex];
		}

		return null;
	}

	private void SwitchPage(int pageIndex)
	{
		if (pageIndex != this.selectedPageIndex)
		{
			// The event arguments are built before deselecting, while the old index is still
			// stored. With no prior selection they carry HasPrevious false.
			var eventArgs = this.HasSelectedPage ? new TabPageSwitchedEventArgs(pageIndex, this.selectedPageIndex) : new TabPageSwitchedEventArgs(pageIndex);

			this.DeselectCurrentPage();
			this.SelectTab(pageIndex);
			// An invalid index still deselects the current tab and raises PageSwitched, which
			// leaves no page selected.
			this.OnPageSwitched(eventArgs);
		}
	}

	private void SelectTab(int tabIndex)
	{
		// The index is checked only against pages, so tabButtons must have at least as many
		// entries as pages.
		if (IsValidPageIndex(tabIndex))
		{
			this.selectedPageIndex = tabIndex;

			var page = pages[tabIndex];
			page.SetSelected(true);
			tabButtons[tabIndex].SetActive(true);
		}
	}

	private void DeselectTab(int tabIndex)
	{
		if (IsValidPageIndex(tabIndex))
		{
			pages[tabIndex].SetSelected(false);
			tabButtons[tabIndex].SetActive(false);
		}
	}

	private void SetTabEnabled(int tabIndex, bool isActive)
	{
		if(IsValidPageIndex(tabIndex))
		{
			tabButtons[tabIndex].SetEnabled(isActive);
		}
	}

	private void TabButton_Clicked(int tabButtonIndex)
	{
		SwitchPage(tabButtonIndex);
	}

	private void TabButton_ClickedToDisabled(int pageIndex)
	{
		OnDisabledPageSelected(pageIndex);
	}

	private void OnPageSwitched(TabPageSwitchedEventArgs e)
	{
		var handler = PageSwitched;
		if (handler != null)
		{
			handler(e);
		}
	}

	private void OnDisabledPageSelected(int pageIndex)
	{
		var handler = DisabledPageSelected;
		if (handler != null)
		{
			handler(pageIndex);
		}
	}
}

public class UITabPage : MonoBehaviour
{
	[OptionalProperty]
	[Tooltip("The game object having contents of the page as children.")]
	[SerializeField]
	private GameObject contents;

	public event Action Selected;
	public event Action Deselected;

	public string Name { get; private set; }
	public string IconName { get; private set; }

	public void Setup(string name, string iconName)
	{
		IconName = iconName;
		Name = name;
	}

	/// <summary>
	/// OnStateChanged runs before the Selected or Deselected event, so handlers see the contents
	/// already switched.
	/// </summary>
	public void SetSelected(bool isSelected)
	{
		OnStateChanged(isSelected);

		if (isSelected)
		{
			OnSelected();
		}
		else
		{
			OnDeselected();
		}
	}

	protected void SetActiveContents(bool isActive)
	{
		if (contents)
		{
			contents.SetActive(isActive);
		}
	}

	/// <summary>
	/// By default this only toggles the contents object; a subclass can replace it with its own
	/// behaviour.
	/// </summary>
	protected virtual void OnStateChanged(bool isSelected)
	{
		SetActiveContents(isSelected);
	}

	private void OnSelected()
	{
		var handler = Selected;
		if (handler != null)
		{
			handler();
		}
	}

	private void OnDeselected()
	{
		var handler = Deselected;
		if (handler != null)
		{
			handler();
		}
	}
}

public sealed class UITransitioningTabPage : UITabPage
{
	[Tooltip("Component responsible for transitioning of UI contents on the page to the shown/hidden state.")]
	[SerializeField]
	private UITransition uiTransition;

	/// <summary>
	/// Does not call the base method, so the contents object is left alone and the transition shows
	/// or hides the page.
	/// </summary>
	protected override void OnStateChanged(bool isSelected)
	{
		if(isSelected)
		{
			this.uiTransition.Show(false);
		}
		else
		{
			this.uiTransition.Hide(false);
		}
	}
}

public sealed class UIAdjustableTabButton : UITabButton
{
	[SerializeField]
	private UILabel nameLabel;

	[OptionalProperty]
	[SerializeField]
	private UISprite icon;

	public void Setup(string name, string iconName)
	{
		SetName(name);
		SetIcon(iconName);
	}

	private void SetName(string tabName)
	{
		// An empty name hides the label instead of setting its text.
		if(tabName.Equals(string.Empty))
		{
			nameLabel.gameObject.SetActive(false);
		}
		else
		{
			nameLabel.text = tabName;
		}
	}

	private void SetIcon(string iconName)
	{
		// The icon is optional; without it the icon name is ignored.
		if(icon)
		{
			if(iconName.Equals(string.Empty))
			{
				icon.gameObject.SetActive(false);
			}
			else
			{
				icon.TrySetSpritePicture(iconName, true);
			}
		}
	}
}

public class UITabButtonAppearanceSwitcher : UIControlAppearanceSwitcher
{
	[SerializeField][OptionalProperty]
	private UISprite inactiveBackground;

	[SerializeField][OptionalProperty]
	private UISprite activeBackground;

	private bool isActive;

	public override bool IsActive
	{
		get
		{
			return isActive;
		}
		set
		{
			this.isActive = value;
			// The active and inactive backgrounds cross-fade through alpha, and either one may be
			// left unassigned.
			if(activeBackground)
			{
				activeBackground.alpha = (value == true ? 1.0f : 0.0f);
			}
			if(inactiveBackground)
			{
				inactiveBackground.alpha = (value == true ? 0.0f : 1.0f);
			}
		}
	}
}

public sealed class UITabDifficultyAppearanceSwitcher : UIControlAppearanceSwitcher
{
	[SerializeField]
	private UISprite inactiveBackground;

	[SerializeField]
	private UISprite activeBackground;

	[SerializeField]
	private UILabel label;

	private bool isActive;

	[SerializeField]
	private Vector2 activeLabelPosition = new Vector2(0f, 0f);

	[SerializeField]
	private Vector2 inactiveLabelPosition = new Vector2(0f, 0f);


	public override bool IsActive
	{
		get
		{
			return this.isActive;
		}
		set
		{
			isActive = value;
			// Unlike the alpha-based switcher, this one toggles the background objects and moves
			// the label between two serialized positions.
			activeBackground.gameObject.SetActive(this.isActive);
			inactiveBackground.gameObject.SetActive(!this.isActive);
			label.transform.localPosition = this.isActive ? this.activeLabelPosition : this.inactiveLabelPosition;
		}
	}
}

public class UITabUnderlinedSwitcher : UITabButtonAppearanceSwitcher
{
	[SerializeField]
	private GameObject underlineSprite;

	public override bool IsActive
	{
		get
		{
			return base.IsActive;
		}
		set
		{
			// The base cross-fade runs first, then the underline is shown only while the tab is
			// active.
			base.IsActive = value;
			underlineSprite.SetActive(value);
		}
	}
}
