/*
 * Prepares the shots for one weapon attack, together with the attack's data and attacker. The
 * first call to GetShotsQueue or GetOrderedTargets asks the ShotsFactory for shots, using the
 * miss-hint and fake-hit flags, and sorts them by shot index. The sorted list is cached, so both
 * methods work from the same shots in the same order. Each call to GetShotsQueue hands out a fresh
 * queue, so draining one queue leaves the cache intact.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public sealed class WeaponShootingParameters
{
    private readonly ShotsFactory shotsFactory;
    private readonly bool isShowHintsOnMiss;
    private readonly bool isFakeHitOnMiss;

    /// <summary>
    /// Holds the factory output sorted by Id.Index; filled once by GenerateShots.
    /// </summary>
    private List<Shot> orderedShots;
    private bool areShotsGenerated;

    public WeaponShootingParameters(
        ShotsFactory shotsFactory,
        AttackDamage attackDamage,
        WeaponAttackInfo weaponAttackInfo,
        bool isShowHintsOnMiss,
        bool isFakeHitOnMiss,
        BattleSoldierView attacker)
    {
        AssertUtils.NotNull(shotsFactory, "shotsFactory");
        AssertUtils.NotNull(attackDamage, "attackDamage");
        AssertUtils.NotNull(attacker, "attacker");

        this.shotsFactory = shotsFactory;
        this.isShowHintsOnMiss = isShowHintsOnMiss;
        this.isFakeHitOnMiss = isFakeHitOnMiss;

        AttackDamage = attackDamage;
        Attacker = attacker;
        WeaponAttackInfo = weaponAttackInfo;
    }

    public BattleSoldierView Attacker { get; private set; }

    public AttackDamage AttackDamage { get; private set; }

    public WeaponAttackInfo WeaponAttackInfo { get; private set; }

    /// <summary>
    /// Computed again on every read from the weapon table; unlisted weapons give 0.
    /// </summary>
    public float IntervalBetweenShots
    {
        get { return WeaponProperties.GetTimeIntervalBetweenBurstShots(WeaponAttackInfo); }
    }

    public Queue<Shot> GetShotsQueue()
    {
        GenerateShots();
        // A new queue is copied from the cached list, so callers may dequeue without affecting
        // later calls.
        return new Queue<Shot>(orderedShots);
    }

    /// <summary>
    /// Returns each shot's initial target transform in shot order. A target hit by several shots
    /// appears once for each of them.
    /// </summary>
    public IList<Transform> GetOrderedTargets()
    {
        GenerateShots();

        var orderedTargets = new List<Transform>(orderedShots.Count);
        foreach (var shot in orderedShots)
        {
            var target = shot.Id.InitialTarget;
            orderedTargets.Add(target.transform);  
        }

        return orderedTargets;
    }

    /// <summary>
    /// Runs the factory only once per instance, so repeated calls return the same shots.
    /// </summary>
    private void GenerateShots()
    {
        if (areShotsGenerated)
        {
            return;
        }

        orderedShots = shotsFactory.CreateShots(isShowHintsOnMiss, isFakeHitOnMiss);
        // List.Sort is not stable, so shots with equal indexes may end up in any order relative to
        // each other.
        orderedShots.Sort((b1, b2) => b1.Id.Index.CompareTo(b2.Id.Index));

        areShotsGenerated = true;
    }
}
