using System;
using UnityEngine;


/// <summary>
/// Object responsible for animated showing and hiding of something.
/// </summary>
public abstract class UITransition: MonoBehaviour
{
    /// <summary>
    /// Event called when the show animation has finished.
    /// </summary>
    public event Action Shown;

    /// <summary>
    /// Event called when the hide animation has finished.
    /// </summary>
    public event Action Hidden;

    #region Public methods

    /// <summary>
    /// Gets a value indicating whether this transition is currently in progress.
    /// </summary>
    /// <value><c>true</c> if this transition is in progress; otherwise, <c>false</c>.</value>
    public abstract bool IsInProgress { get; }

    /// <summary>
    /// Gets a value indicating whether the animated object is visible on the screen.
    /// </summary>
    /// <value><c>true</c> if this instance is visible; otherwise, <c>false</c>.</value>
    public abstract bool IsVisible { get; }

    /// <summary>
    /// Gets or sets the duration of the transition.
    /// </summary>
    /// <value>The duration of the transition.</value>
    public abstract float AnimDuration { get; set; }

    /// <summary>
    /// Show the specified isInstant.
    /// </summary>
    /// <param name="isInstant">If set to <c>true</c> transition has immediate effect.</param>
    public abstract void Show(bool isInstant = false);

    /// <summary>
    /// Hide the specified isInstant.
    /// </summary>
    /// <param name="isInstant">If set to <c>true</c> transition has immediate effect.</param>
    public abstract void Hide(bool isInstant = false);

    /// <summary>
    /// Does nothing unless overridden; used to stop a transition part way without raising events.
    /// </summary>
    public virtual void Interrupt()
    {        
    }

    #endregion


    #region Protected methods

    /// <summary>
    /// Immediately shows the specified transition with no animations applying.
    /// </summary>
    protected abstract void ShowImmediately();

    /// <summary>
    /// Immediately hides the specified transition with no animations applying.
    /// </summary>
    protected abstract void HideImmediately();

    /// <summary>
    /// Raises the Shown event.
    /// </summary>
    protected void OnShown()
    {
        // Copies the delegate first, so a handler removed on another thread between the check and
        // the call does not cause a null call.
        var handler = Shown;
        if (handler != null)
        {
            handler();
        }
    }

    /// <summary>
    /// Raises the Hidden event.
    /// </summary>
    protected void OnHidden()
    {
        var handler = Hidden;
        if (handler != null)
        {
            handler();
        }
    }

    #endregion
}
