/*
 * Shows a visual stack of up to maxStackSize item copies under a layout and flies them away one by
 * one with CollectFx. Setup stops pending pops, destroys the children of the layout and of
 * activeFxRoot, and stores the logical count. It then creates min(count, max) items queued
 * front-first. Pop flies the front item and refills from the back while more items remain than are
 * shown. PopAll flies every shown item, spaced by delayBetweenPops. Each finished flight destroys
 * its object, plays the optional effects and raises Completed. Setup must run first, because it
 * creates the queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Dranera.Utils.Unity.Editor;

using UnityEngine;

public class ItemsStackView : MonoBehaviour
{
    [Tooltip("Max items count for display.")]
    [SerializeField]
    private int maxStackSize = 10;

    [Tooltip("Layout for items.")]
    [SerializeField]
    private UILayout layout;

    [Tooltip("Source game object for creating item stack.")]
    [SerializeField]
    private GameObject itemStackSource;

    [Tooltip("Transform of the end pivot of collect FX.")]
    [SerializeField]
    private Transform fxEndPointPivot;

    [Tooltip("Settings of the collect FX playback.")]
    [SerializeField]
    private CollectFxSettings fxSettings;

    [Tooltip("Parent transform for all active FX objects.")]
    [SerializeField]
    private Transform activeFxRoot;

    [Tooltip("Object playing back animation.")]
    [OptionalProperty]
    [SerializeField]
    private UIEffectsPlayback effectsPlayback; 

    [Tooltip("Delay in seconds between items for collecting all items in stack.")]
    [SerializeField]
    private float delayBetweenPops = .1f;

    private Queue<GameObject> queue;
    private int currentCount;
    private int depth;

    public event Action Completed;

    public void Setup(int count, int depth = 0)
    {
        // Set before CreateAll, because every panel depth is depth plus the item id.
        this.depth = depth;

        StopAllCoroutines();
        Clear();

        currentCount = count;
        queue = new Queue<GameObject>();

        CreateAll();
    }

    public void Pop()
    {
        if (queue.Count > 0)
        {
            var fx = queue.Dequeue().GetComponent<CollectFx>();
            PlayFx(fx);
        }

        // The count drops even when nothing was shown, so it can go negative.
        currentCount--;

        // Setup(12) with max 10 shows 10 items. Pop leaves count 11 and queue 9, and 9 < 11, so
        // Push restores 10.
        if (currentCount > 0 && queue.Count < currentCount)
        {
            Push();
        }
    }

    public void PopAll()
    {
        if (queue.Count > 0)
        {
            StartCoroutine(PopAllCoroutine());
        }

        // The logical count resets at once, while the coroutine empties the queue over time.
        currentCount = 0;
    }

    public void Push()
    {
        // A full stack ignores Push, and currentCount does not change.
        if (queue.Count < maxStackSize)
        {
            AddItem();
        }
    }

    public void Reset()
    {
        StopAllCoroutines();
        Clear();
    }

    private void Clear()
    {
        NGUITools.DestroyChildren(layout.transform);
        NGUITools.DestroyChildren(activeFxRoot.transform);
    }

    private void CreateAll()
    {
        var count = Mathf.Min(currentCount, maxStackSize);
        for (var i = 0; i < count; i++)
        {
            // For count 3 the ids are 3, 2, 1. The first item queued gets the highest panel depth,
            // so the next one to pop draws on top.
            var item = CreateItem(count - i);
            queue.Enqueue(item);
        }

        layout.Reposition();
    }

    private void AddItem()
    {
        // Before a new id-0 item joins the back, existing items are renamed by queue position and
        // raised one depth step.
        RecalculateSack();
        
        var item = CreateItem(0);
        queue.Enqueue(item);

        layout.Reposition();
    }

    private void PlayFx(CollectFx fx, float normalizedDuration = 1f)
    {
        PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.UISfx.RewardBop);

        var endPoint = fxEndPointPivot.position;
        // Moving the item out of the layout lets Reposition close the gap. Clear also destroys
        // items still in flight.
        fx.transform.SetParent(activeFxRoot);
        Play(fx, fx.transform.position, endPoint, normalizedDuration);

        layout.Reposition();
    }

    private IEnumerator PopAllCoroutine()
    {
        var itemsCount = queue.Count;
        for (var i = 0; i < itemsCount; ++i)
        {
            var fx = queue.Dequeue().GetComponent<CollectFx>();
            PlayFx(fx);

            // The wait also runs after the last item, which delays nothing else.
            yield return new WaitForSeconds(delayBetweenPops);
        }
    }

    private void Play(CollectFx fx, Vector3 from, Vector3 to, float normalizedDuration)
    {
        fx.Completed += Fx_Completed;
        fx.Play(from, to, fxSettings, normalizedDuration);
    }

    private void RecalculateSack()
    {
        for (var i = 0; i < queue.Count; ++i)
        {
            // ElementAt walks a Queue from the front each time, so this is quadratic but bounded
            // by maxStackSize.
            var item = queue.ElementAt(i);

            item.name = (queue.Count - i).ToString("00");
            NGUITools.AdjustDepth(item, 1);
        }
    }

    private GameObject CreateItem(int id)
    {
        var item = Instantiate(itemStackSource) as GameObject;

        item.gameObject.SetActive(true);
        item.transform.Anchor(layout.transform, PivotInfo.Origin);
        item.transform.Reset();
        item.transform.SetAsFirstSibling();
        item.name = id.ToString("00");

        // The item copy must carry a UIPanel and a CollectFx component.
        item.GetComponent<UIPanel>().depth = depth + id;

        return item;
    }

    private void Fx_Completed(CollectFx fx)
    {
        fx.Completed -= Fx_Completed;
        // Stack items are instances from CreateItem, not pooled, so they are destroyed.
        Destroy(fx.gameObject);

        if(effectsPlayback)
        {
            effectsPlayback.Play();    
        }

        // Completed fires once per flown item, not once per stack.
        OnComplete();
    }

    private void OnComplete()
    {
        var handler = Completed;
        if (handler != null)
            handler();
    }
}
