/*
 * Flies pooled currency icons for a top-panel resource from a start point to that resource's
 * pivot. PlayFx turns the amount into an icon count and fetches that many icons from the pool with
 * the resource's sprite. It starts each icon with a start sound and can show a "+amount" hint at
 * the start point. Each finished icon unsubscribes, returns to the pool and plays the finish
 * sound, which is None here. An unknown resource logs an error and falls back to the gold pivot.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public sealed class ResourcesCollectFxSystem : MonoBehaviour
{
    private const int LIMIT_FX_VALUE = 5;
    private const int MAX_FX_OBJECTS_COUNT = 15;

    private const float HINT_OFFSET_Y = -0.25f;
    private const float HINT_APPEARING_TIME = 0.15f;
    private const float HINT_DISAPPEARING_TIME = 2f;
    private const string HINT_MASK = "+{0}";
    private const int HINT_FONT_SIZE = 80;

    [Tooltip("Transform of the target pivot of cash collect FX.")]
    [SerializeField]
    private Transform cashTargetFxPivot;

    [Tooltip("Transform of the target pivot of gold collect FX.")]
    [SerializeField]
    private Transform goldTargetFxPivot;

    [Tooltip("Transform of the target pivot of glory points collect FX.")]
    [SerializeField]
    private Transform gloryPointsTargetFxPivot;

    [Tooltip("Parent transform for all active FX objects.")]
    [SerializeField]
    private Transform activeFxRoot;

    [Tooltip("Prefab of the collect FX.")]
    [SerializeField]
    private CollectFx collectFx;

    [Tooltip("Root object for pool of FXes.")]
    [SerializeField]
    private Transform fxPoolRoot;

    [Tooltip("Settings of the collect FX playback.")]
    [SerializeField]
    private CollectFxSettings fxSettings;

    private ObjectPool<CollectFx> collectFXPool;

    private void Awake()
    {
        collectFXPool = new ObjectPool<CollectFx>(collectFx, fxPoolRoot);
    }

    public void PlayFx(Vector3 fxStartPointGlobal,
        TopPanelResource resource,
        int resourceAmount,
        float normalizedDuration = 1f,
        bool showHint = false)
    {
        // An amount of zero or less (a price paid) flies no icons.
        var fxObjectsCount = ClampFxObjectsCount(resourceAmount);
        // A zero count gives an empty array: no icons and no sounds, though the hint can still
        // show.
        var fxObjects = GetFxObjects(fxObjectsCount, resource);
        var endPoint = GetFxEndPoint(resource);

        foreach (var fx in fxObjects)
        {
            Play(fx, fxStartPointGlobal, endPoint, normalizedDuration);
            // The sound plays per icon, so seven icons play it seven times.
            PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(GetFxStartedSfx(resource));
        }

        if (showHint)
        {
            // For an amount of 250, the hint text is "+250".
            var hintText = string.Format(HINT_MASK, resourceAmount);
            var hintPosition = fxStartPointGlobal.AddY(HINT_OFFSET_Y);
            Singleton<UIHintController>.Instance.ShowHint(hintText, Constants.Colors.WHITE,
                hintPosition, HINT_FONT_SIZE, HINT_APPEARING_TIME, HINT_DISAPPEARING_TIME);
        }
    }

    private void Play(CollectFx fx, Vector3 from, Vector3 to, float normalizedDuration)
    {
        fx.Completed += Fx_Completed;
        fx.Play(from, to, fxSettings, normalizedDuration);
    }

    private AudioKeys.UISfx GetFxStartedSfx(TopPanelResource resource)
    {
        return AudioKeys.GetCollectResourceSFXKey(resource);
    }

    private AudioKeys.UISfx GetFxFinishedSfx()
    {
        return AudioKeys.UISfx.None;
    }

    private int ClampFxObjectsCount(int count)
    {
        // This guard keeps zero and negative values out of Mathf.Log.
        if (count <= 0)
            return 0;

        // Amount 1 gives 1 icon, 3 gives 4, 100 gives 9, and 1000 gives 5+6=11. The cap of 15
        // applies only above about 59,874.
        var fxObjectsCount = Mathf.Min(count, LIMIT_FX_VALUE) + (int)Mathf.Log(count);

        if (fxObjectsCount > MAX_FX_OBJECTS_COUNT)
            fxObjectsCount = MAX_FX_OBJECTS_COUNT;

        return fxObjectsCount;
    }

    private void Fx_Completed(CollectFx fx)
    {
        // Unsubscribing before the object returns to the pool keeps a reused icon from calling
        // this handler twice.
        fx.Completed -= Fx_Completed;
        ReturnFxToPool(fx);
        PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(GetFxFinishedSfx());
    }

    private Vector3 GetFxEndPoint(TopPanelResource resource)
    {
        switch (resource)
        {
            case TopPanelResource.Cash:        return cashTargetFxPivot.position;
            case TopPanelResource.Gold:        return goldTargetFxPivot.position;
            case TopPanelResource.GloryPoints: return gloryPointsTargetFxPivot.position;
        }

        // The error is logged, but the flight still goes to the gold pivot.
        Logger.LogError(string.Format("There is no resource of type {0}", resource));
        return goldTargetFxPivot.position;
    }

    private IEnumerable<CollectFx> GetFxObjects(int count, TopPanelResource resource)
    {
        var fxObjects = new CollectFx[count];
        for (var i = 0; i < count; i++)
        {
            fxObjects[i] = GetFxObject(resource);
        }
        return fxObjects;
    }

    private CollectFx GetFxObject(TopPanelResource resource)
    {
        var fxObject = collectFXPool.GetObject(activeFxRoot);
        var uiSprite = fxObject.GetComponent<UISprite>();
        // Pooled icons keep their old sprite, so the resource's sprite is set on every fetch.
        uiSprite.TrySetSpritePicture(ShopUtils.GetSpriteName(resource), makePixelPerfect: true);

        return fxObject;
    }

    private void ReturnFxToPool(CollectFx fx)
    {
        collectFXPool.PutObject(fx);
    }
}
