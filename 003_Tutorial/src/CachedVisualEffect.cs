/*
 * A pool item that wraps the ManagedVfx on the same GameObject and re-raises its finish event with
 * itself as the sender, so a pool owner can tell which instance ended.
 */
using System;

public sealed class CachedVisualEffect : CacheObject {
    #region Public Properties

    public ManagedVfx Vfx {
        get;
        private set;
    }

    #endregion Public Properties

    #region Events

    public event Action<CachedVisualEffect> FxFinished;

    #endregion Events

    #region MonoBehaviour

    void Awake() {
        Vfx = GetComponent<ManagedVfx>();
        Vfx.FxFinished += Vfx_FXFinished;
    }

    #endregion MonoBehaviour

    #region Public Methods

    public void PlayFx() {
        Vfx.Play();
    }

    #endregion Public Methods

    #region Private Event Handlers

    void Vfx_FXFinished(ManagedVfx vfx) {
        OnFxFinished();
    }

    #endregion Private Event Handlers

    #region Other Methods

    void OnFxFinished() {
        // Copying the handler to a local before the null check avoids invoking a handler list that
        // was emptied in between.
        Action<CachedVisualEffect> handler = FxFinished;
        if (handler != null) {
            handler(this);
        }
    }

    #endregion Other Methods
}
