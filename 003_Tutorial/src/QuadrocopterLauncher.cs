/*
 * Bullet launcher whose shots come from a drone: the drone is loaded from a Resources prefab, the
 * bullet pivot and muzzle effect are taken from it, and each attack flies it in, runs the base
 * shooting sequence and flies it out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class QuadrocopterLauncher : BulletLauncher
{
    [Tooltip("Duration of the quadrocopter's fly-in animation.")]
    [SerializeField]
    private float flyInTime = 1f;

    [Tooltip("Duration of the quadrocopter's fly-away animation.")]
    [SerializeField]
    private float flyAwayTime = 0.5f;

    private Quadrocopter quadrocopter;
    private Coroutine attackRoutine;

    /// <summary>
    /// Does not call the base Awake; the muzzle effect lookup is replaced by the drone's own
    /// component.
    /// </summary>
    protected override void Awake()
    {
        if (quadrocopter == null)
        {
            quadrocopter = CreateQuadrocopter();
        }

        quadrocopter.IsVisible = false;

        InitialBulletPivot = quadrocopter.InitialBulletPivot;
        MuzzleAttackFx = quadrocopter.GetComponent<MuzzleShotFx>();
    }

    public override void LaunchBullets()
    {
        attackRoutine = StartCoroutine(AttackCoroutine());
    }

    protected override void Initialize(IList<Transform> shotTargets)
    {
        base.Initialize(shotTargets);

        // Re-initializing cancels an attack in progress before the drone is retargeted at the
        // first target.
        if (attackRoutine != null)
        {
            StopCoroutine(attackRoutine);
        }

        quadrocopter.Initialize(shotTargets[0].transform);
    }

    private Quadrocopter CreateQuadrocopter()
    {
        IResourceHelper resourcesHelper = new ResourcesHelper();
        var prefab = resourcesHelper.LoadPrefab("Battle/Quadrocopter");
        return Instantiate(prefab).GetComponent<Quadrocopter>();
    }

    private IEnumerator AttackCoroutine()
    {
        quadrocopter.FlyIn(flyInTime);

        yield return new WaitForSeconds(flyInTime);

        quadrocopter.Attack();

        // Resumes once all shots are fired, not when the bullets land, so the fly-out can begin
        // before Finished is raised.
        yield return StartCoroutine(ShootingCoroutine());

        quadrocopter.FlyOut(flyAwayTime);
        attackRoutine = null;
    }
}
