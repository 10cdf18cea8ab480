/*
 * CreateShots groups one attack's logged damages into a list per shot and splits those lists into
 * hits and misses. It pads the misses up to the attack's shot count and passes both to Order. Each
 * list in the resulting order becomes a Shot, with its target from GetTarget and its bullets from
 * CreateBullets. All of these read the same attack, victim, attacker and weapon, which the
 * constructor fixes for the factory's lifetime.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Turns an attack's damage into the shots a weapon fires. The logged damages are grouped by the
/// shot that did them; an attack of more shots than that fires the rest as misses. The shots that
/// hit go where the weapon's distribution puts them: spread over the burst, first or last. The
/// first bullet of a shot carries its damages; a shotgun's other pellets only look like hits or
/// misses.
/// </summary>
public sealed class ShotsFactory
{
    private readonly Grid grid;
    private readonly BulletsManager bulletsManager;
    private readonly HitImpactsFactory hitImpactsFactory;
    private readonly AttackDamage attackDamage;
    /// <summary>
    /// The fallback target when no aimed-at soldier still stands, and the victim that every miss
    /// impact is given.
    /// </summary>
    private readonly BattleSoldierView victim;
    private readonly WeaponAttackInfo weaponAttackInfo;
    private readonly BattleSoldierView attacker;

    public ShotsFactory(
        Grid grid,
        BulletsManager bulletsManager,
        HitImpactsFactory hitImpactsFactory,
        AttackDamage attackDamage,
        BattleSoldierView victim,
        WeaponAttackInfo weaponAttackInfo,
        BattleSoldierView attacker)
    {
        AssertUtils.NotNull(grid, "grid");
        AssertUtils.NotNull(bulletsManager, "bulletsManager");
        AssertUtils.NotNull(hitImpactsFactory, "hitImpactsFactory");
        AssertUtils.NotNull(attackDamage, "attackDamage");
        AssertUtils.NotNull(victim, "victim");
        AssertUtils.NotNull(attacker, "attacker");

        this.grid = grid;
        this.bulletsManager = bulletsManager;
        this.hitImpactsFactory = hitImpactsFactory;
        this.attackDamage = attackDamage;
        this.victim = victim;
        this.weaponAttackInfo = weaponAttackInfo;
        this.attacker = attacker;
    }

    public List<Shot> CreateShots(bool isShowHintsOnMiss, bool isFakeHitOnMiss)
    {
        // Ordering the groups by ShotIndex keeps the logged shots in log order before they are
        // split, so hits and misses each stay in that order.
        var loggedShots = attackDamage.ShotDamages
            .GroupBy(damage => damage.ShotIndex)
            .OrderBy(group => group.Key)
            .Select(group => (IList<ShotDamage>)group.ToList())
            .ToList();
        // Taking the larger count means a log with more shot groups than the attack declares still
        // loses none of its damages.
        int shotsCount = Math.Max(attackDamage.ShotsCount, loggedShots.Count);
        var hits = loggedShots.Where(HitImpactsFactory.IsHit).ToList();
        var misses = loggedShots.Where(damages => !HitImpactsFactory.IsHit(damages)).ToList();
        // Each padding entry is an empty damage list, which IsHit treats as a miss. For example, 2
        // logged shots in a 5-shot attack add 3 empty misses.
        while (hits.Count + misses.Count < shotsCount)
        {
            misses.Add(new List<ShotDamage>());
        }

        var orderedShots = Order(hits, misses);
        var shots = new List<Shot>(orderedShots.Count);
        // Index is the shot's place in the new firing order, not the log's ShotIndex, which may
        // differ once hits and misses are rearranged.
        for (int index = 0; index < orderedShots.Count; index++)
        {
            var damages = orderedShots[index];
            shots.Add(new Shot(new ShotIdentity(index, GetTarget(damages)), CreateBullets(damages, isShowHintsOnMiss, isFakeHitOnMiss)));
        }

        return shots;
    }

    private List<IList<ShotDamage>> Order(List<IList<ShotDamage>> hits, List<IList<ShotDamage>> misses)
    {
        switch (WeaponProperties.GetShotsDistribution(weaponAttackInfo))
        {
            case SuccessfulShotsOrder.First:
                return hits.Concat(misses).ToList();
            case SuccessfulShotsOrder.Last:
                return misses.Concat(hits).ToList();
            default:
                // The k hits of n shots go to shots 0, n/k, 2n/k, ...
                int count = hits.Count + misses.Count;
                var ordered = new List<IList<ShotDamage>>(count);
                int hitIndex = 0;
                int missIndex = 0;
                for (int index = 0; index < count; index++)
                {
                    // Checking hitIndex first also avoids dividing by zero when there are no hits.
                    // For 2 hits in 5 shots, hits land at index 0 and at 1*5/2 = 2, giving hit,
                    // miss, hit, miss, miss. The places only rise and stay below count, so every
                    // hit is placed.
                    bool isHitPlace = hitIndex < hits.Count && index == hitIndex * count / hits.Count;
                    ordered.Add(isHitPlace ? hits[hitIndex++] : misses[missIndex++]);
                }

                return ordered;
        }
    }

    /// <summary>
    /// The soldier the shot's damages were aimed at while it stands, else the attack's victim.
    /// </summary>
    private BattleSoldierView GetTarget(IList<ShotDamage> damages)
    {
        // A view is tested with its implicit bool, so a missing or destroyed view is skipped.
        var aimedAt = damages.Select(damage => grid.GetAliveSoldier(damage.InitialTarget)).FirstOrDefault(view => view);
        return aimedAt ? aimedAt : victim;
    }

    private IList<Bullet> CreateBullets(IList<ShotDamage> damages, bool isShowHintsOnMiss, bool isFakeHitOnMiss)
    {
        bool isHit = HitImpactsFactory.IsHit(damages);
        // At least one bullet is fired, even when the weapon reports zero bullets per shot.
        int count = Math.Max(1, WeaponProperties.GetBulletsInShot(weaponAttackInfo));
        var bullets = new List<Bullet>(count);
        for (int index = 0; index < count; index++)
        {
            var bullet = bulletsManager.GetBullet(weaponAttackInfo);
            IHitImpact impact;
            if (isHit || isFakeHitOnMiss)
            {
                // Only the first bullet of a real hit carries the damages and the attacker. Its
                // other pellets, and every bullet of a miss turned into a fake hit, get a fake hit
                // impact with no damage.
                impact = isHit && index == 0
                    ? hitImpactsFactory.GetBulletHitImpact(bullet.transform, damages, attacker)
                    : hitImpactsFactory.GetFakeHitImpact(bullet.transform);
            }
            else
            {
                var missedBulletBehaviour = bullet.GetComponent<IMissedBulletBehaviour>();
                // Only the first bullet of a miss gets the shot's damages and the hint flag, so a
                // hint is shown at most once per shot. Later pellets miss with no damages and no
                // hint.
                impact = index == 0
                    ? hitImpactsFactory.GetMissImpact(missedBulletBehaviour, attacker, victim, damages, isShowHintsOnMiss)
                    : hitImpactsFactory.GetMissImpact(missedBulletBehaviour, attacker, victim, new List<ShotDamage>(), false);
            }

            bullet.Initialize(impact, weaponAttackInfo);
            bullets.Add(bullet);
        }

        return bullets;
    }
}
