/*
 * Flies pooled trooper cards to one shared pivot, one card per settings entry. Each card has its
 * own start position and normalized duration and shows its soldier signature on a UITrooperCard.
 * Each finished card unsubscribes, goes back to the pool, and triggers the optional effects
 * playback with a finish sound, which is None here. Awake must run before PlayFx, because the pool
 * is created there.
 */
using System.Collections.Generic;
using System.Linq;

using Dranera.Troopers.Common;
using Dranera.Utils.Unity.Editor;

using UnityEngine;

public sealed class SoldierAvatarsCollectFxSystem : MonoBehaviour
{
    [Tooltip("Transform of the end pivot of collect FX.")]
    [SerializeField]
    private Transform fxEndPointPivot;

    [Tooltip("Settings of the collect FX playback.")]
    [SerializeField]
    private CollectFxSettings fxSettings;

    [Tooltip("Prefab of the collect FX.")]
    [SerializeField]
    private CollectFx collectFx;

    [Tooltip("Parent transform for all active FX objects.")]
    [SerializeField]
    private Transform activeFxRoot;

    [Tooltip("Root object for pool of FXes.")]
    [SerializeField]
    private Transform fxPool;

    [Tooltip("Object playing back animation when reward is collected.")]
    [OptionalProperty]
    [SerializeField]
    private UIEffectsPlayback effectsPlayback;

    private ObjectPool<CollectFx> collectFXPool;

    private void Awake()
    {
        collectFXPool = new ObjectPool<CollectFx>(collectFx, fxPool);
    }

    public void PlayFx(IEnumerable<SoldierAvatarFxVisualizationSettings> fxVisualizationSettings)
    {
        // The pivot position is read once per call; moving the pivot during a flight does not
        // redirect cards already flying.
        var endPoint = GetFxEndPoint();

        // The sequence is enumerated once, and an empty one plays nothing.
        foreach (var nextFxVS in fxVisualizationSettings)
        {
            var soldierSignature = nextFxVS.SoldierSignature;
            var fx = GetFxObject(soldierSignature);
            Play(fx, nextFxVS.FxStartPositionGlobal, endPoint, nextFxVS.FxNormalizedDuration);

            PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(GetFxStartedSfx());
        }
    }

    private void Play(CollectFx fx, Vector3 from, Vector3 to, float normalizedDuration)
    {
        // Each Play adds one handler that Fx_Completed removes before pooling, so reused cards
        // never carry duplicate handlers.
        fx.Completed += Fx_Completed;
        fx.Play(from, to, fxSettings, normalizedDuration);
    }

    private AudioKeys.UISfx GetFxStartedSfx()
    {
        return AudioKeys.UISfx.None;
    }

    private AudioKeys.UISfx GetFxFinishedSfx()
    {
        return AudioKeys.UISfx.None;
    }

    private void Fx_Completed(CollectFx fx)
    {
        fx.Completed -= Fx_Completed;
        ReturnFxToPool(fx);

        // This runs once per card, so a batch of three cards plays the effect three times.
        if (effectsPlayback)
        {
            effectsPlayback.Play();
            PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(GetFxFinishedSfx());
        }
    }

    private Vector3 GetFxEndPoint()
    {
        return fxEndPointPivot.position;
    }

    private CollectFx GetFxObject(SoldierSignature soldierSignature)
    {
        var fxObject = collectFXPool.GetObject(activeFxRoot);
        var uiTrooperCard = fxObject.GetComponent<UITrooperCard>();
        // Pooled cards are reused, so every fetch shows the new soldier over whatever the card
        // showed before.
        uiTrooperCard.Show(soldierSignature);

        return fxObject;
    }

    private void ReturnFxToPool(CollectFx fx)
    {
        collectFXPool.PutObject(fx);
    }
}
