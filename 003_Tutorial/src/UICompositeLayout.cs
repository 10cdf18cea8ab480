/*
 * Repositions a set of child layouts, either all at once or one after another. Once every child
 * has raised Repositioned, it raises its own Repositioned event and a one-shot callback. Progress
 * is counted in layoutRepositionsFinishedCount, which in sequential mode is also the index of the
 * next layout to start.
 */
using System;
using UnityEngine;
using Dranera.Utils.Unity.Editor;

public sealed class UICompositeLayout : UILayout {

	#region Inspector Fields

	[Tooltip("Array of scripts responsible for layout of UI elements.")]
	[SerializeField]
	private UILayout[] layouts;

	[FieldName("Reposition Sequentially")]
	[Tooltip("Value indicating whether the array of specified layout must be repositioned one after another.")]
	[SerializeField]
	private bool isSequentialReposition;

	#endregion Inspector Fields

	#region Fields

	private int layoutRepositionsFinishedCount;

	private Action onRepositioned;

	private bool isInitialized;

	private bool isRepositionInProgress;

	#endregion Fields

	#region Public methods

	/// <summary>
	/// Calls arriving while a pass is running are ignored, and an empty layouts array finishes at
	/// once.
	/// </summary>
	[ContextMenu("Reposition")]
	public override void Reposition() {
		if (isRepositionInProgress) {
			return;
		}

		Initialize();

		if (layouts.Length > 0) {
			StartReposition();
		} else {
			FinishReposition();
		}
	}

	/// <summary>
	/// While a pass runs, the new callback is dropped rather than kept for later.
	/// </summary>
	public override void Reposition(Action onRepositioned) {
		if (isRepositionInProgress) {
			return;
		}
		
		this.onRepositioned = onRepositioned;
		Reposition();
	}

	#endregion Public methods

	#region Methods

	/// <summary>
	/// Subscribes only once, to the layouts in the array at the first call.
	/// </summary>
	private void Initialize() {
		if (isInitialized) {
			return;
		}

		isInitialized = true;

		foreach (UILayout layout in layouts) {
			layout.Repositioned += Layouts_Repositioned;
		}
	}

	private void StartReposition() {
		isRepositionInProgress = true;
		layoutRepositionsFinishedCount = 0;

		if (isSequentialReposition) {
			StartSequentialReposition();
		} else {
			StartConcurrentReposition();
		}
	}

	private void StartSequentialReposition() {
		RepositionNextLayout();
	}

	private void StartConcurrentReposition() {
		foreach (UILayout layout in layouts) {
			layout.Reposition();
		}
	}

	/// <summary>
	/// Child layouts that raise Repositioned synchronously make this chain nest one call deeper per
	/// layout.
	/// </summary>
	private void RepositionNextLayout() {
		layouts[layoutRepositionsFinishedCount].Reposition();
	}

	/// <summary>
	/// The flag is cleared before notifying, so handlers may start a new pass.
	/// </summary>
	private void FinishReposition() {
		isRepositionInProgress = false;

		OnRepositioned();
		InvokeOnRepositionedCallback();
	}

	/// <summary>
	/// Clearing the field before the call makes the callback fire once, and lets a callback that
	/// starts a new reposition store its own.
	/// </summary>
	private void InvokeOnRepositionedCallback() {
		if (onRepositioned != null) {
			Action handler = onRepositioned;

			onRepositioned = null;
			handler();
		}
	}

	/// <summary>
	/// Events from children repositioned outside a pass are ignored.
	/// </summary>
	private void Layouts_Repositioned() {
		if (!isRepositionInProgress) {
			return;
		}

		layoutRepositionsFinishedCount++;

		bool isRepositionFinished = layoutRepositionsFinishedCount == layouts.Length;

		if (isRepositionFinished) {
			FinishReposition();
		} else if (isSequentialReposition) {
			RepositionNextLayout();
		}
	}

	#endregion Methods
}
