/*
 * Hands out pooled visual effects by EffectType and returns them to the pool when done. Each
 * request maps the type to a pool name, takes an instance and parents it under the default active
 * root. The ShowFx variants then place and play the effect, register a finish callback and return
 * it to the pool automatically when it finishes. The GetFx variants only hand the effect out, and
 * the caller returns it through PutFx. The pool is created in Start, so these calls work only
 * after Start has run.
 */
using Random = System.Random;
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class SoldierVfxManager : Singleton<SoldierVfxManager> {
    #region Inspector

    [Tooltip("Parent for all effects, which are currently in pool.")]
    [SerializeField] private Transform poolRoot;
    
    [Tooltip("Default parent for all effects, which are not currently in pool.")]
    [SerializeField] private Transform activeObjectsDefaultRoot;

    [Tooltip("Array of all VFXs' prefabs which are to be put in the pull at start.")]
    [SerializeField] private PoolItem[] objectsPrefabs;
    
    #endregion Inspector

    #region Fields

    CacheObjectsPool cache;

    /// <summary>
    /// Holds one pending callback per instance. A new play of the same instance replaces the entry,
    /// and entries are removed when the effect finishes.
    /// </summary>
    readonly Dictionary<CachedVisualEffect, Action> finishCallbacks = new Dictionary<CachedVisualEffect, Action>();

    #endregion Fields

    #region MonoBehaviour

    void Start() {
        cache = new CacheObjectsPool(poolRoot, objectsPrefabs);
    }

    #endregion MonoBehaviour

    #region Public Methods
    
    public void ShowFx(EffectType effectType, PivotInfo globalPivot, Action onFinish = null) {
        var cachedFx = GetCachedFx(effectType);
        ShowFx(cachedFx, globalPivot, onFinish);
    }

    /// <summary>
    /// The effect is parented under the given transform, and the local pivot is applied relative
    /// to it.
    /// </summary>
    public void ShowFx(EffectType effectType, Transform parent, PivotInfo localPivot, Action onFinish = null) {
        var cachedFx = GetCachedFx(effectType);
        cachedFx.transform.SetParent(parent);
        cachedFx.transform.SetPivot(localPivot, isGlobal: false);
        PlayCachedFx(cachedFx, onFinish);
    }

    public ManagedVfx GetFx(EffectType effectType) {
        var cachedFx = GetCachedFx(effectType);
        return cachedFx.Vfx;
    }

    public ManagedVfx GetFx(EffectType effectType, PivotInfo globalPivot) {
        var cachedFx = GetCachedFx(effectType);
        cachedFx.transform.SetPivot(globalPivot, isGlobal: true);
        return cachedFx.Vfx;
    }

    public void PutFx(ManagedVfx vfx) {
        // Effects that carry a CachedVisualEffect go back to the pool, and any other effect is
        // destroyed.
        var component = vfx as MonoBehaviour;
        var cachedVfx = component.GetComponent<CachedVisualEffect>();
        if (cachedVfx) {
            cache.PutObject(cachedVfx);
        } else {
            Destroy(component.gameObject);
        }
    }

    #endregion Public Methods

    #region Other Methods

    void ShowFx(CachedVisualEffect cachedFx, PivotInfo globalPivot, Action onFinish = null) {
        cachedFx.transform.SetPivot(globalPivot, isGlobal: true);
        PlayCachedFx(cachedFx, onFinish);
    }

    void PlayCachedFx(CachedVisualEffect cachedFx, Action onFinish) {
        // The handler unsubscribes itself on finish, so a reused instance carries at most one
        // subscription per play. The onFinish callback is called once the effect is back in the pool.
        finishCallbacks[cachedFx] = onFinish;
        cachedFx.FxFinished += CachedVfx_FxFinished;
        cachedFx.PlayFx();
    }

    string GetVfxResourceName(EffectType effectType) {
        switch (effectType) {
            // Some types map to a differently named pool entry: KeenEye becomes "KeenEyeLaser" and
            // Ricochet becomes "RicochetProjectileFlight". All others use the enum name.
            case EffectType.KeenEye: return EffectType.KeenEye + "Laser";
            case EffectType.Ricochet: return EffectType.Ricochet + "ProjectileFlight";
            default: return effectType.ToString();
        }
    }

    CachedVisualEffect GetCachedFx(EffectType effectType) {
        var vfxName = GetVfxResourceName(effectType);
        var cachedFx = (CachedVisualEffect)cache.GetObject(vfxName);
        // This reparents the effect away from the pool root, so callers that want a different
        // parent must set it afterwards, as the Transform overload of ShowFx does.
        cachedFx.transform.SetParent(activeObjectsDefaultRoot);
        return cachedFx;
    }
    #endregion Other Methods

    #region Private Event Handlers

    void CachedVfx_FxFinished(CachedVisualEffect cachedVfx) {
        // The effect is returned to the pool before the callback runs, so the callback must not
        // keep using this instance.
        cachedVfx.FxFinished -= CachedVfx_FxFinished;
        cache.PutObject(cachedVfx);
        Action onFinish;
        if (finishCallbacks.TryGetValue(cachedVfx, out onFinish)) {
            finishCallbacks.Remove(cachedVfx);
            if (onFinish != null) onFinish();
        }
    }
    #endregion Private Event Handlers
}
