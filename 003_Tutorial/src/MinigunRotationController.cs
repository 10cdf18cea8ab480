/*
 * Spins a minigun barrel while an attack plays: the attack-start event begins spinning, an Invoke
 * after attackDuration starts the cool-down, and Update ramps the angular velocity up and then
 * back down.
 */
using UnityEngine;

/// <summary>
/// Controls minigun rotation animation
/// </summary>
public sealed class MinigunRotationController : MonoBehaviour
{
    private const float BARREL_ACCELRATING_FACTOR = 1f;
    private const float BARREL_MAX_ANGULAR_VELOCITY = 2160f;

    [SerializeField]
    private Transform minigunBarrel = null;

    [SerializeField]
    private float attackDuration;

    private IAttackEvents attackEvents;
    private bool isRotating = false;
    private bool isCoollingDown = false;

    private float rotationLerpParam = 0f;

    private void Awake()
    {
        attackEvents = GetComponent<MecanimAnimLibrary>();
    }

    private void Start()
    {
        attackEvents.StartAttacking += this.AttackEvents_AttackStarting;
    }

    private void Update()
    {
        if (!isRotating)
        {
            return;
        }

        // The ramp parameter changes by one unit per second; Mathf.Lerp clamps it, so the speed
        // caps at 2160 degrees per second after one second even as the parameter keeps growing.
        var delta = isCoollingDown ? -1f * Time.deltaTime : 1f * Time.deltaTime;

        rotationLerpParam += delta;
        var barrelAngularVelocity = Mathf.Lerp(0f, BARREL_MAX_ANGULAR_VELOCITY, rotationLerpParam);

        // Once cooling brings the parameter below zero, spinning stops and the state resets for
        // the next attack.
        if (rotationLerpParam < 0f)
        {
            isCoollingDown = false;
            isRotating = false;
            rotationLerpParam = 0f;
            return;
        }

        minigunBarrel.Rotate(Vector3.right, barrelAngularVelocity * Time.deltaTime, Space.Self);
    }

    private void AttackEvents_AttackStarting()
    {
        isRotating = true;
        isCoollingDown = false;
        Invoke("StopRotating", attackDuration);
    }

    private void StopRotating()
    {
        // Cooling always starts from 1, so the barrel slows from full speed to rest over one
        // second.
        rotationLerpParam = 0;
        isCoollingDown = true;
        rotationLerpParam = 1;
    }
}
