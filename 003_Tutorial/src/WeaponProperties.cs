/*
 * A static lookup of per-weapon presentation values, chosen by WeaponName: burst interval, bullet
 * start speed, bullets per shot, whether a soldier suffers before dying, fly-away time and shot
 * ordering. It also produces random offsets that move a shot's end point away from the target
 * centre. Hits land in a small vertical disc facing the shooter or on the ground. Misses land in a
 * wider vertical spread that grows with distance, or on the ground. Most lookups return a neutral
 * default for unlisted weapons, and the random helpers draw from UnityEngine.Random, so their
 * results differ from call to call.
 */
using UnityEngine;
using Simulation = Dranera.Troopers.Common.Simulation;

public static class WeaponProperties
{
    /// <summary>
    /// The chance that an eligible missed shot lands on the ground, used only when the shot
    /// distance is at least MIN_DISTANCE_TO_HIT_THE_GROUND.
    /// </summary>
    private const float BULLET_CHANCE_TO_HIT_THE_GROUND = 0.1f;
    /// <summary>
    /// The chance that a successful critter or drone shot lands on the ground instead of in the
    /// vertical disc.
    /// </summary>
    private const float ROCKET_CHANCE_TO_HIT_THE_GROUND = 0.5f;
    private const float MIN_DISTANCE_TO_HIT_THE_GROUND = 5.5f;
    /// <summary>
    /// Horizontal radius of the ground dispersion disc.
    /// </summary>
    private const float MAX_GROUND_DISPERSION_RADIUS = 0.6f;
    /// <summary>
    /// Radius of the vertical disc used for successful shots.
    /// </summary>
    private const float MAX_HIT_DISPERSION_RADIUS = 0.15f;
    /// <summary>
    /// The distance at which the miss spread reaches full size; below it both radii shrink with the
    /// square of the distance ratio.
    /// </summary>
    private const float MIN_DISTANCE_TO_KEEP_MISS_DISPERSION = 3;
    private const float MIN_MISS_DISPERSION_RADIUS = 0.8f;
    private const float MAX_MISS_DISPERSION_RADIUS = 1;

    /// <summary>
    /// Returns an offset from the target centre, not an absolute position. The miss flag selects
    /// between the miss rules and the hit rules.
    /// </summary>
    public static Vector3 GetShotRandomDispersion(WeaponAttackInfo weaponAttackInfo, Vector3 startBulletPosition, Vector3 targetCenter, bool isMissed)
    {
        if (isMissed)
        {
            return GetMissedShotRandomDispersion(weaponAttackInfo, startBulletPosition, targetCenter);
        }

        return GetSuccessfulShotRandomDispersion(weaponAttackInfo, startBulletPosition, targetCenter);
    }

    /// <summary>
    /// Returns the gap between consecutive shots of a burst for the listed weapons. Any other
    /// weapon gets 0, meaning no gap. Some names share a value even though they sit in different
    /// groups; for example, AssaultRifleGrenade and ARCombatKnifeSuffering both use 0.12.
    /// </summary>
    public static float GetTimeIntervalBetweenBurstShots(WeaponAttackInfo weaponAttackInfo)
    {
        switch (weaponAttackInfo.WeaponName)
        {
            case Simulation.WeaponName.SniperRifle1:
            case Simulation.WeaponName.SniperRifleCritical:
            case Simulation.WeaponName.SniperRifleMiss:
            case Simulation.WeaponName.SniperRifle2:
            case Simulation.WeaponName.SniperRifleHide:
            case Simulation.WeaponName.SniperRifleSuffering:
                {
                    return 0.1f;
                }

            case Simulation.WeaponName.ARCombatKnife:
            case Simulation.WeaponName.ARCombatKnifeCritical:
            case Simulation.WeaponName.ARCombatKnifeMiss:
                {
                    return 0.08f;
                }

            case Simulation.WeaponName.AssaultRifleGrenade:
            case Simulation.WeaponName.ARCombatKnifeSuffering:
                {
                    return 0.12f;
                }

            case Simulation.WeaponName.CritterShoot:
            case Simulation.WeaponName.AngryDroneLaser:
                {
                    return 0.25f;
                }

            case Simulation.WeaponName.CritterShootCritical:
            case Simulation.WeaponName.AngryDroneLaserCritical:
                {
                    return 0.6f;
                }

            case Simulation.WeaponName.CritterSuffering:
            case Simulation.WeaponName.AngryDroneSuffering:
                {
                    return 0.12f;
                }

            case Simulation.WeaponName.SuperShotgun:
            case Simulation.WeaponName.ShotgunCritical:
            case Simulation.WeaponName.AssaultRifleGrenadeSuffering:
                {
                    return 0.25f;
                }

            case Simulation.WeaponName.Hacking4:
            case Simulation.WeaponName.RG01:
                {
                    return 0.32f;
                }

            default:
                {
                    return 0;
                }
        }
    }

    /// <summary>
    /// Returns the bullet's start speed for each weapon. Two suffering variants depend on
    /// IsPrimaryAttack: SniperRifleSuffering gives 90 for the primary attack and 30 otherwise, and
    /// AssaultRifleGrenadeSuffering gives 80 or 30. Unlisted weapons return 0, and BulletMiss and
    /// DodgedHit pass that value straight into the miss flight.
    /// </summary>
    public static float GetBulletStartSpeed(WeaponAttackInfo weaponAttackInfo)
    {
        switch (weaponAttackInfo.WeaponName)
        {
            case Simulation.WeaponName.SniperRifle1:
            case Simulation.WeaponName.SniperRifleCritical:
            case Simulation.WeaponName.SniperRifleMiss:
            case Simulation.WeaponName.SniperRifle2:
            case Simulation.WeaponName.SniperRifle3:
            case Simulation.WeaponName.Hacking1:
            case Simulation.WeaponName.Hacking2:
            case Simulation.WeaponName.Hacking3:
            case Simulation.WeaponName.Hacking4:
            case Simulation.WeaponName.Hacking6:
            case Simulation.WeaponName.ARCombatKnife:
            case Simulation.WeaponName.ARCombatKnifeCritical:
            case Simulation.WeaponName.ARCombatKnifeMiss:
            case Simulation.WeaponName.AssaultRifleGrenade:
            case Simulation.WeaponName.AssaultRifleHide:
                {
                    return 90;
                }

            case Simulation.WeaponName.SniperRifleHide:
                {
                    return 30;
                }

            case Simulation.WeaponName.SniperRifleSuffering:
                {
                    return (weaponAttackInfo.IsPrimaryAttack) ? 90 : 30;
                }

            case Simulation.WeaponName.Grenade1:
            case Simulation.WeaponName.Grenade2:
                {
                    return 70;
                }

            case Simulation.WeaponName.RG01:
                {
                    return 50;
                }

            case Simulation.WeaponName.Hacking5:
            case Simulation.WeaponName.ARCombatKnifeSuffering:
            case Simulation.WeaponName.Shootgun:
            case Simulation.WeaponName.ShotgunPiercing:
            case Simulation.WeaponName.SuperShotgun:
            case Simulation.WeaponName.ShotgunCritical:
            case Simulation.WeaponName.ShotgunHide:
                {
                    return 80;
                }

            case Simulation.WeaponName.AssaultRifleGrenadeSuffering:
                {
                    return weaponAttackInfo.IsPrimaryAttack ? 80 : 30;
                }

            case Simulation.WeaponName.CritterMelee:
            case Simulation.WeaponName.CritterProximity:
            case Simulation.WeaponName.AngryDroneMelee:
            case Simulation.WeaponName.AngryDroneHide:
                {
                    return 20;
                }

            case Simulation.WeaponName.BomberHealDrone1:
            case Simulation.WeaponName.BomberHealDrone2:
            case Simulation.WeaponName.BomberHealDrone3:
            case Simulation.WeaponName.BomberHealDrone4:
                {
                    return 30;
                }

            case Simulation.WeaponName.CritterShoot:
            case Simulation.WeaponName.AngryDroneLaser:
            case Simulation.WeaponName.CollectorBoss:
                {
                    return 35;
                }

            case Simulation.WeaponName.CritterShootCritical:
            case Simulation.WeaponName.AngryDroneLaserCritical:
                {
                    return 20;
                }

            case Simulation.WeaponName.CritterSuffering:
            case Simulation.WeaponName.AngryDroneSuffering:
                {
                    return 10;
                }

            default:
                {
                    return 0;
                }
        }
    }

    /// <summary>
    /// Returns how many pellets one shot fires; any weapon not listed fires one.
    /// AssaultRifleGrenadeSuffering fires 6 on its primary attack and 1 otherwise.
    /// </summary>
    public static int GetBulletsInShot(WeaponAttackInfo weaponAttackInfo)
    {
        switch (weaponAttackInfo.WeaponName)
        {
            case Simulation.WeaponName.Shootgun:
            case Simulation.WeaponName.ShotgunPiercing:
                {
                    return 12;
                }

            case Simulation.WeaponName.SuperShotgun:
            case Simulation.WeaponName.ShotgunCritical:
                {
                    return 6;
                }

            case Simulation.WeaponName.AssaultRifleGrenadeSuffering:
                {
                    return weaponAttackInfo.IsPrimaryAttack ? 6 : 1;
                }

            default:
                {
                    return 1;
                }
        }
    }

    /// <summary>
    /// True only for the listed critter, drone, stun and bomber weapons; false for every other
    /// weapon.
    /// </summary>
    public static bool IsSufferBeforeDeath(WeaponAttackInfo weaponAttackInfo)
    {
        switch (weaponAttackInfo.WeaponName)
        {
            case Simulation.WeaponName.CritterShoot:
            case Simulation.WeaponName.CritterMelee:
            case Simulation.WeaponName.CritterShootCritical:
            case Simulation.WeaponName.CritterSuffering:
            case Simulation.WeaponName.AngryDroneLaser:
            case Simulation.WeaponName.AngryDroneLaserCritical:
            case Simulation.WeaponName.AngryDroneSuffering:
            case Simulation.WeaponName.Stun:
            case Simulation.WeaponName.BomberDrone:
                {
                    return true;
                }

            default:
                {
                    return false;
                }
        }
    }

    /// <summary>
    /// Critter and drone laser shots get 2 for their normal variants and 3 for their critical
    /// variants; every other weapon gets 1.
    /// </summary>
    public static float GetBulletFlyAwayTime(WeaponAttackInfo weaponAttackInfo)
    {
        switch (weaponAttackInfo.WeaponName)
        {
            case Simulation.WeaponName.CritterShoot:
            case Simulation.WeaponName.AngryDroneLaser:
                {
                    return 2f;
                }

            case Simulation.WeaponName.CritterShootCritical:
            case Simulation.WeaponName.AngryDroneLaserCritical:
                {
                    return 3f;
                }

            default:
                {
                    return 1f;
                }
        }
    }

    /// <summary>
    /// Returns SuccessfulShotsOrder.First for the shotgun family, AssaultRifleGrenadeSuffering and
    /// CritterShoot; every other weapon gets Distributed.
    /// </summary>
    public static SuccessfulShotsOrder GetShotsDistribution(WeaponAttackInfo weaponAttackInfo)
    {
        switch (weaponAttackInfo.WeaponName)
        {
            case Simulation.WeaponName.Shootgun:
            case Simulation.WeaponName.ShotgunPiercing:
            case Simulation.WeaponName.SuperShotgun:
            case Simulation.WeaponName.ShotgunCritical:
            case Simulation.WeaponName.AssaultRifleGrenadeSuffering:
            case Simulation.WeaponName.CritterShoot:
                {
                    return SuccessfulShotsOrder.First;
                }

            default:
                {
                    return SuccessfulShotsOrder.Distributed;
                }
        }
    }

    /// <summary>
    /// Melee, proximity, hide and bomber heal weapons always miss onto the ground. For any other
    /// weapon, the shot distance decides whether the miss may hit the ground; if it does not, the
    /// shot misses into the vertical spread around the target.
    /// </summary>
    private static Vector3 GetMissedShotRandomDispersion(WeaponAttackInfo weaponAttackInfo, Vector3 startBulletPosition, Vector3 targetCenter)
    {
        switch (weaponAttackInfo.WeaponName)
        {
            case Simulation.WeaponName.BomberHealDrone1:
            case Simulation.WeaponName.BomberHealDrone2:
            case Simulation.WeaponName.BomberHealDrone3:
            case Simulation.WeaponName.BomberHealDrone4:
            case Simulation.WeaponName.CritterMelee:
            case Simulation.WeaponName.CritterProximity:
            case Simulation.WeaponName.AngryDroneMelee:
            case Simulation.WeaponName.AngryDroneHide:
                {
                    return GetGroundCircularDispersion(targetCenter);
                }

            default:
                {
                    var distance = (targetCenter - startBulletPosition).magnitude;
                    // For weapons that cannot hit the ground, IsHitTheGround is false, so their
                    // misses always use the vertical spread.
                    if (IsHitTheGround(weaponAttackInfo, distance))
                    {
                        return GetGroundCircularDispersion(targetCenter);
                    }

                    return GetVerticalRingDispersion(startBulletPosition, targetCenter);
                }
        }
    }

    /// <summary>
    /// Checks eligibility first, then draws one random value and requires both the distance and the
    /// roll. For example, at distance 4 the result is always false, while at distance 6 it is true
    /// for about one draw in ten.
    /// </summary>
    private static bool IsHitTheGround(WeaponAttackInfo weaponAttackInfo, float distance)
    {
        if (!CanHitTheGround(weaponAttackInfo))
        {
            return false;
        }

        // The random value is drawn even when the distance is below the threshold, so the number
        // of draws does not depend on distance.
        var randomValue = Random.Range(0f, 1f);
        return distance >= MIN_DISTANCE_TO_HIT_THE_GROUND && randomValue < BULLET_CHANCE_TO_HIT_THE_GROUND;
    }

    /// <summary>
    /// Critter and drone shooting weapons are excluded; every other weapon, including unlisted
    /// ones, may hit the ground.
    /// </summary>
    private static bool CanHitTheGround(WeaponAttackInfo weaponAttackInfo)
    {
        switch (weaponAttackInfo.WeaponName)
        {
            case Simulation.WeaponName.CritterShoot:
            case Simulation.WeaponName.CritterShootCritical:
            case Simulation.WeaponName.CritterSuffering:
            case Simulation.WeaponName.AngryDroneLaser:
            case Simulation.WeaponName.AngryDroneLaserCritical:
            case Simulation.WeaponName.AngryDroneSuffering:
                {
                    return false;
                }

            default:
                {
                    return true;
                }
        }
    }

    /// <summary>
    /// Melee, proximity, hide and bomber heal weapons always land on the ground. The critter and
    /// drone shooting weapons go to the ground on a 0.5 roll. Every other case, including a failed
    /// roll that breaks out of the switch, lands in the small vertical disc.
    /// </summary>
    private static Vector3 GetSuccessfulShotRandomDispersion(WeaponAttackInfo weaponAttackInfo, Vector3 startBulletPosition, Vector3 targetCenter)
    {
        switch (weaponAttackInfo.WeaponName)
        {
            case Simulation.WeaponName.CritterMelee:
            case Simulation.WeaponName.CritterProximity:
            case Simulation.WeaponName.AngryDroneMelee:
            case Simulation.WeaponName.AngryDroneHide:
            case Simulation.WeaponName.BomberHealDrone1:
            case Simulation.WeaponName.BomberHealDrone2:
            case Simulation.WeaponName.BomberHealDrone3:
            case Simulation.WeaponName.BomberHealDrone4:
                {
                    return GetGroundCircularDispersion(targetCenter);
                }

            case Simulation.WeaponName.CritterShoot:
            case Simulation.WeaponName.CritterShootCritical:
            case Simulation.WeaponName.CritterSuffering:
            case Simulation.WeaponName.AngryDroneLaser:
            case Simulation.WeaponName.AngryDroneLaserCritical:
            case Simulation.WeaponName.AngryDroneSuffering:
                {
                    var randomValue = Random.Range(0f, 1f);    
                    if (randomValue < ROCKET_CHANCE_TO_HIT_THE_GROUND)
                    {
                        return GetGroundCircularDispersion(targetCenter);
                    }
                }
                // Reached only when the ground roll fails; control then falls through to the
                // vertical disc below.
                break;
        }

        return GetVerticalCircularDispersion(startBulletPosition, targetCenter);
    }

    /// <summary>
    /// Picks a random point within radius 0.15 in the vertical plane facing the shooter. The side
    /// axis is perpendicular to both the shot direction and up.
    /// </summary>
    private static Vector3 GetVerticalCircularDispersion(Vector3 startBulletPosition, Vector3 targetCenter)
    {
        var radius = Random.insideUnitCircle * MAX_HIT_DISPERSION_RADIUS;

        // Direction from the shooter to the target; its height does not affect the cross
        // product with up.
        var centerToTarget = targetCenter - startBulletPosition;
        var centerTop = Vector3.up;
        var centerSide = Vector3.Cross(centerToTarget, centerTop).normalized;

        // The circle's x value becomes the vertical offset and its y value the sideways offset. If
        // the shot were exactly vertical, the cross product would be zero, normalized would return
        // a zero vector, and only the vertical offset would remain.
        return (centerTop * radius.x) + (centerSide * radius.y);
    }

    /// <summary>
    /// Chooses a miss radius that grows with the square of the distance over
    /// MIN_DISTANCE_TO_KEEP_MISS_DISPERSION. For example, at distance 1.5 the factor is 0.5, its
    /// square is 0.25, and the radius is drawn between 0.2 and 0.25. From distance 3 onward it lies
    /// between 0.8 and 1.
    /// </summary>
    private static Vector3 GetVerticalRingDispersion(Vector3 startBulletPosition, Vector3 targetCenter)
    {
        var distance = (targetCenter - startBulletPosition).magnitude;
        var distanceFactor = distance / MIN_DISTANCE_TO_KEEP_MISS_DISPERSION;
        var minRadius = Mathf.Lerp(0, MIN_MISS_DISPERSION_RADIUS, distanceFactor * distanceFactor);
        var maxRadius = Mathf.Lerp(0, MAX_MISS_DISPERSION_RADIUS, distanceFactor * distanceFactor);

        // Mathf.Lerp clamps its interpolation factor, so the radii never exceed the miss
        // constants; these clamps keep the same bounds.
        var safeMinRadius = Mathf.Clamp(minRadius, 0, MIN_MISS_DISPERSION_RADIUS);
        var safeMaxRadius = Mathf.Clamp(maxRadius, 0, MAX_MISS_DISPERSION_RADIUS);
        var radius = Random.Range(safeMinRadius, safeMaxRadius);

        // A point on a sphere of the chosen radius. Only its x and y values are used, so the final
        // offset can be shorter than the radius when much of the length lies in z.
        var radiusOnSphere = Random.onUnitSphere * radius;

        var centerToTarget = targetCenter - startBulletPosition;
        var centerTop = Vector3.up;
        var centerSide = Vector3.Cross(centerToTarget, centerTop).normalized;

        // Taking the absolute value of x keeps the vertical part pointing upward, so a miss is
        // never placed below the target centre's height. The y value spreads the miss to either
        // side.
        return (centerTop * Mathf.Abs(radiusOnSphere.x)) + (centerSide * radiusOnSphere.y);
    }

    /// <summary>
    /// Returns a random horizontal offset within 0.6. Its y term is minus the target's height, so
    /// adding the offset to targetCenter puts the point at height zero.
    /// </summary>
    private static Vector3 GetGroundCircularDispersion(Vector3 targetCenter)
    {
        var radius = Random.insideUnitCircle * MAX_GROUND_DISPERSION_RADIUS;

        return new Vector3(radius.x, -targetCenter.y, radius.y);
    }
}
