using System;

namespace QuickGraph
{
    /// <summary>
    /// Handles the cancellation state of algorithms
    /// </summary>
    public interface ICancelManager : IService
    {
        /// <summary>
        /// Occurs when cancel requested.
        /// </summary>
        event EventHandler CancelRequested;

        /// <summary>
        /// Cancels the current computation.
        /// </summary>
        void Cancel();

        /// <summary>
        /// Gets a value indicating whether the current computation is cancelling.
        /// </summary>
        /// <value><c>true</c> if this instance is cancelling; otherwise, <c>false</c>.</value>
        bool IsCancelling { get; }

        /// <summary>
        /// Occurs when cancel reseted.
        /// </summary>
        event EventHandler CancelReseted;

        /// <summary>
        /// Resets the cancel.
        /// </summary>
        void ResetCancel();
    }
}
