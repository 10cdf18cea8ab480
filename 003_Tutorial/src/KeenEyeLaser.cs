/*
 * Shows an aiming laser on a soldier's bullet launcher. Initialize hooks the soldier's aim events
 * and builds a laser object from a prefab under the launcher pivot's parent. The laser starts
 * hidden, appears when aiming starts or Play is called, and hides on attack or Finish. While
 * visible, its rotation follows the launcher pivot every frame. OnDestroy removes the event
 * handlers.
 */
using Dranera.Troopers.Common.Simulation;
using Dranera.Utils.Unity.Collection;
using UnityEngine;

/// <summary>
/// Laser for man with feature Keen Eye.
/// </summary>
public sealed class KeenEyeLaser : ManagedVfx
{
    private const string LASER_NAME = "KeenEyeLaser";

    private GameObject laser;
    private BattleAnimatedSoldier actor;
    private BulletLauncher bulletLauncher;

    private void Update()
    {
        // The laser is null when the launcher has no emit pivot. Unity's bool test also treats a
        // destroyed object as false.
        if (laser && laser.activeSelf)
        {
            // The laser was created with identity rotation, so the pivot's world rotation is
            // copied here each frame.
            laser.transform.rotation = bulletLauncher.InitialBulletPivot.rotation;
        }
    }

    private void OnDestroy()
    {
        // The actor is still null if Initialize was never called, so there is nothing to unhook.
        if (actor != null)
        {
            actor.StartTakingAim -= Actor_StartTakingAim;
            actor.Attacking -= Actor_Attacking;
        }
    }

    /// <summary>
    /// Initialize the specified BattleAnimatedSoldier and aimIgnoreLayers.
    /// </summary>
    /// <param name="battleAnimatedSoldier">Battle animated soldier.</param>
    /// <param name="aimIgnoreLayers">Aim ignore layers.</param>
    public void Initialize(BattleAnimatedSoldier battleAnimatedSoldier, params string[] aimIgnoreLayers)
    {
        AssertUtils.NotNull(battleAnimatedSoldier, "animatedSoldier");
        actor = battleAnimatedSoldier;
        actor.StartTakingAim += Actor_StartTakingAim;
        actor.Attacking += Actor_Attacking;
        bulletLauncher = actor.Avatar.BulletLauncher;
        laser = CreateLaser(bulletLauncher.InitialBulletPivot, aimIgnoreLayers);
        // Starts hidden; the StartTakingAim handler reveals it.
        HideLaser();
    }

    /// <summary>
    /// Plays the VisualEffect.
    /// </summary>
    public override void Play()
    {
        ShowLaser();
    }

    /// <summary>
    /// Finishes the VisualEffect.
    /// </summary>
    public override void Finish()
    {
        StopAllCoroutines();
        HideLaser();
    }

    /// <summary>
    /// Destroy this laser instance.
    /// </summary>
    public void Destroy()
    {
        Destroy(gameObject);
        // The laser is parented under the emit point's parent, not this object, so destroying this
        // object leaves it alive.
        Destroy(laser);
        laser = null;
    }

    private void ShowLaser()
    {
        if (laser)
        {
            laser.SetActive(true);
        }
    }

    private void HideLaser()
    {
        if (laser)
        {
            laser.SetActive(false);
        }
    }

    private GameObject CreateLaser(Transform laserEmitPoint, params string[] aimIgnoreLayers)
    {
        if (laserEmitPoint == null)
        {
            Debug.LogWarning(string.Format("Laser emit point is not set for bullet launcher of type {0} ", bulletLauncher.GetType().Name));
            return null;
        }

        var path = "Effects/KeenEyeLaser";
        IResourceHelper resourceHelper = new ResourcesHelper();
        GameObject instance = resourceHelper.LoadPrefab(path);
        GameObject laser = Instantiate(instance);
        // Parenting under the emit point's parent makes the laser move with the launcher's
        // hierarchy.
        laser.transform.SetParent(laserEmitPoint.parent);

        // Uses the emit point's local position with no rotation; Update supplies the rotation.
        var noRotation = new PivotInfo(laserEmitPoint.localPosition, Quaternion.identity);
        laser.transform.SetPivot(noRotation);
        var laserScope = laser.GetComponent<LaserScope>();
        // The prefab must carry a LaserScope; otherwise GetComponent returns null and this call
        // throws.
        laserScope.SetIgnoreLayers(aimIgnoreLayers);

        return laser;
    }

    private void Actor_StartTakingAim(FightingAnimatedSoldier animatedSoldier)
    {
        ShowLaser();
    }

    private void Actor_Attacking(FightingAnimatedSoldier animatedSoldier)
    {
        HideLaser();
    }
}
