/*
 * Base for layouts that position child items: it declares both Reposition overloads and an empty
 * default GetItems. OnRepositioned raises Repositioned for subclasses to signal that a pass has
 * ended.
 */
using System;
using System.Collections.Generic;

public abstract class UILayout : UIWidgetContainer, IUILayout {

	#region Events

	public event Action Repositioned;

	#endregion Events

	#region Public methods

	public abstract void Reposition();

	public abstract void Reposition(Action onRepositioned);

	public virtual IList<UILayoutItem> GetItems() {
		return new UILayoutItem[0];
	}

	#endregion Public methods

	#region Methods

	protected void OnRepositioned() {
		Action handler = Repositioned;

		if (handler != null) {
			handler();
		}
	}

	#endregion Methods
}
