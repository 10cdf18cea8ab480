/*
 * Plays a burst of pooled CollectFx icons for an inventory item stack, flying from a given point
 * to one fixed pivot. PlayFx turns the stack count into an icon count and takes that many icons
 * from the pool under activeFxRoot. It sets each icon's sprite to the item's picture and starts
 * each flight. Each finished icon unsubscribes, goes back to the pool, and triggers the optional
 * effects playback. Awake must run before PlayFx, because the pool is created there.
 */
using System.Collections.Generic;
using System.Linq;

using Dranera.Utils.Unity.Editor;

using UnityEngine;

public sealed class InventoryItemCollectFxSystem : MonoBehaviour
{
    private const int LIMIT_FX_VALUE = 5;
    private const int MAX_FX_OBJECTS_COUNT = 15;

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

    public void PlayFx(Vector3 fxStartPoint, InventoryItemStack<IInventoryItem> itemStack,
        float normalizedDuration = 1f)
    {
        // A count of zero would also send Log(0), minus infinity, into ClampFxObjectsCount.
        AssertUtils.IsValidArg(itemStack.Count > 0, "Item quantity count");
        var fxObjects = GetFxObjects(itemStack.Item, ClampFxObjectsCount(itemStack.Count));
        var endPoint = GetFxEndPoint();

        foreach (var fx in fxObjects)
        {
            Play(fx, fxStartPoint, endPoint, normalizedDuration);
        }
    }

    private void Play(CollectFx fx, Vector3 from, Vector3 to, float normalizedDuration)
    {
        // Each Play adds one handler that Fx_Completed removes, so a reused pooled object never
        // carries duplicate handlers.
        fx.Completed += Fx_Completed;
        fx.Play(from, to, fxSettings, normalizedDuration);

        PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(GetFxStartedSfx());
    }

    private Vector3 GetFxEndPoint()
    {
        return fxEndPointPivot.position;
    }

    private int ClampFxObjectsCount(int count)
    {
        // Uses the natural log. Count 1 gives 1+0=1, count 3 gives 3+1=4, and count 100 gives
        // 5+4=9. Only counts above about 59,874 exceed 15 and get capped.
        var fxObjectsCount = Mathf.Min(count, LIMIT_FX_VALUE) + (int)Mathf.Log(count);

        if (fxObjectsCount > MAX_FX_OBJECTS_COUNT)
            fxObjectsCount = MAX_FX_OBJECTS_COUNT;

        return fxObjectsCount;
    }

    private IEnumerable<CollectFx> GetFxObjects(IInventoryItem inventoryItem, int count)
    {
        var fxObjects = new CollectFx[count];
        for (var i = 0; i < count; i++)
        {
            fxObjects[i] = GetFxObject(inventoryItem);
        }
        return fxObjects;
    }

    private CollectFx GetFxObject(IInventoryItem inventoryItem)
    {
        var fxObject = collectFXPool.GetObject(activeFxRoot);
        var uiSprite = fxObject.GetComponent<UISprite>();
        // Pooled objects keep their last picture, so the sprite is set on every fetch.
        uiSprite.TrySetSpritePicture(InventoryUtils.GetSpriteName(inventoryItem), makePixelPerfect: true);

        return fxObject;
    }

    private void ReturnFxToPool(CollectFx fx)
    {
        collectFXPool.PutObject(fx);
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

        // This runs per icon, so a burst of five icons plays the effect five times.
        if (effectsPlayback)
        {
            effectsPlayback.Play();
            PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(GetFxFinishedSfx());
        }
    }
}
