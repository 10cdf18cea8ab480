/*
 * Manages a grid of buff icons backed by an object pool. AddBuff takes a view from the pool, sets
 * it up under the grid and shows it a frame later. RemoveBuff returns the matching view to the
 * pool. Active views are tracked in a separate list and matched to buffs by effect, polarity and
 * type rather than by instance, and each add or remove repositions the grid.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common.Simulation;
using UnityEngine;

/// <summary>
/// Provides access to management of buffs area.
/// </summary>
public sealed class BuffsFrame : MonoBehaviour
{
    #region Editor Fields

    [Tooltip("Buff prefab.")]
    [SerializeField]
    private BuffView buffPrefab;

    [Tooltip("Root transform for buffs pool.")]
    [SerializeField]
    private Transform poolRoot;

    [Tooltip("Layout for buffs.")]
    [SerializeField]
    private UIGrid layout;

    #endregion

    #region Fields

    /// <summary>
    /// Created in Awake, so AddBuff and RemoveBuff must not run before Awake.
    /// </summary>
    private ObjectPool<BuffView> buffsPool;

    // Keep active buffs here. Pool can not provide view for active buffs.
    private List<BuffView> itemViews = new List<BuffView>();

    #endregion

    #region Unity functions

    private void Awake()
    {
        buffsPool = new ObjectPool<BuffView>(buffPrefab, poolRoot);
    }

    #endregion

    #region Editor methods

    [ContextMenu("Add Buff")]
    private void Add()
    {
        // Editor helper that builds a random buff. Random.Range with int arguments excludes its
        // upper bound, so the stat is one of 0 to 4 and the type cast is always 0.
        var random = new BattleSoldierBuff((BuffStat)Random.Range(0, 5), UnityUtils.RandomSuccess(0.5f),
                                           (BuffType)Random.Range(0, 1));
        AddBuff(random);
    }

    [ContextMenu("Remove Buff")]
    private void Remove()
    {
        // The random buff is removed only if an active view happens to match its values.
        var random = new BattleSoldierBuff((BuffStat)Random.Range(0, 5), UnityUtils.RandomSuccess(0.5f),
                                           (BuffType)Random.Range(0, 1));
        RemoveBuff(random);
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Procedure for instantiate and animate buff view.
    /// </summary>
    public void AddBuff(BattleSoldierBuff buff)
    {
        // Duplicates are not checked, so adding an equal buff twice creates two views, and
        // GetBuffView finds only the first.
        var item = GetItem(buff);
        itemViews.Add(item);
        // The view is hidden now and shown one frame later by ShowDelayed, so its show transition
        // starts after this frame's Reposition.
        item.Hide();

        StartCoroutine(ShowDelayed(item));
        layout.Reposition();
    }

    /// <summary>
    /// Procedure for remove buff view.
    /// </summary>
    public void RemoveBuff(BattleSoldierBuff buff)
    {
        var item = GetBuffView(buff);

        // No matching view means there is nothing to remove. Only the first match is returned to
        // the pool.
        if (!item)
        {
            return;
        }

        buffsPool.PutObject(item);

        itemViews.Remove(item);

        layout.Reposition();
    }

    /// <summary>
    /// Update visualization properties for buff.
    /// </summary>
    public void UpdateBuff(BattleSoldierBuff buff)
    {
        var updated = GetBuffView(buff);
        if (!updated)
        {
            return;
        }

        // An update only replays the show transition on the existing view; its icon and background
        // are not set up again.
        updated.Show();
    }

    private BuffView GetBuffView(BattleSoldierBuff buff)
    {
        // Matching uses Effect, IsPositive and BuffType, so a different buff instance with equal
        // values finds the same view.
        return itemViews.FirstOrDefault(
            view =>
            view.Buff.Effect == buff.Effect && view.Buff.IsPositive == buff.IsPositive &&
                view.Buff.BuffType == buff.BuffType);
    }

    #endregion

    #region Lifecycle

    private IEnumerator ShowDelayed(BuffView item)
    {
        yield return null;

        item.Show();
    }

    #endregion

    private BuffView GetItem(BattleSoldierBuff buff)
    {
        // The pooled view is parented under the grid, reset, named after the effect and moved last
        // so that new buffs appear at the end of the grid order.
        var newItem = buffsPool.GetObject(layout.transform);
        newItem.Setup(buff);
        newItem.transform.Reset(true);
        newItem.name = buff.Effect.ToString();
        newItem.transform.SetAsLastSibling();

        return newItem;
    }
}
