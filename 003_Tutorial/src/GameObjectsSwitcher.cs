/*
 * Connects the forward and back buttons and horizontal swipes to an EntitySwitcher, keeps each
 * button's state in line with whether that direction is possible, and re-raises each move as
 * SwitchForward or SwitchBackward. Input that arrives before Setup is ignored because no switcher
 * exists yet.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public sealed class GameObjectsSwitcher<T>
{
	private readonly UIEventButton switchBackwardButton;
	private readonly UIEventButton switchForwardButton;

	private EntitySwitcher<T> switcher;

	public GameObjectsSwitcher(ISwipeTracker swipeTracker, UIEventButton switchForwardButton, UIEventButton switchBackwardButton)
	{
		this.switchBackwardButton = switchBackwardButton;
		this.switchForwardButton = switchForwardButton;

		this.switchBackwardButton.Click += SwitchBackwardButton_Click;
		this.switchForwardButton.Click += SwitchForwardButton_Click;
		swipeTracker.Swipe += SwipeTracker_Swipe;
	}

	public event Action<T> SwitchBackward;

	public event Action<T> SwitchForward;

	public T CurrentObject
	{
		get { return switcher.CurrentEntity; }
	}

	/// <summary>
	/// CurrentEntity is set before subscribing, so no move event fires for the initial selection;
	/// each call replaces the switcher.
	/// </summary>
	public void Setup(IEnumerable<T> objects, T current)
	{
		switcher = new EntitySwitcher<T>(objects);
		switcher.CurrentEntity = current;
		switcher.MovedForward += OnMovedForward;
		switcher.MovedBackward += OnMovedBackward;

		UpdateScrollArrows();
	}

	/// <summary>
	/// The arrows are updated before listeners are notified, so handlers see the new button states.
	/// </summary>
	private void OnMovedBackward(T slot)
	{
		UpdateScrollArrows();
		if (SwitchBackward != null)
		{
			SwitchBackward(slot);
		}
	}

	private void OnMovedForward(T slot)
	{
		UpdateScrollArrows();
		if (SwitchForward != null)
		{
			SwitchForward(slot);
		}
	}

	private void UpdateScrollArrows()
	{
		switchBackwardButton.SetState(switcher.CanMoveBackward);
		switchForwardButton.SetState(switcher.CanMoveForward);
	}

	/// <summary>
	/// A swipe with positive x moves backward and one with negative x moves forward; zero x does
	/// nothing.
	/// </summary>
	private void SwipeTracker_Swipe(Vector2 delta)
	{
		if (switcher == null)
		{
			return;
		}

		if (delta.x > 0)
		{
			switcher.MoveBackward();
		}

		if (delta.x < 0)
		{
			switcher.MoveForward();
		}
	}

	private void SwitchBackwardButton_Click()
	{
		if (switcher != null)
		{
			switcher.MoveBackward();
		}
	}

	private void SwitchForwardButton_Click()
	{
		if (switcher != null)
		{
			switcher.MoveForward();
		}
	}
}
