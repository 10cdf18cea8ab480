/*
 * Turns a weapon transform toward a target every frame and blends that aim with the animated pose.
 * TakeAim starts full aim at a target, and LateUpdate then overwrites the weapon rotation after
 * animation has been applied. StopAiming fades back to the animated pose over 0.2 seconds before
 * releasing the target. animationStrenght is the blend weight, where 0 means full aim and 1 means
 * the animated rotation.
 */
using UnityEngine;

using System.Collections;

/// <summary>
/// Responsible for giving necessary rotation to soldier's weapon to aim at target and for timing is aiming.
/// </summary>
public class SoldierAiming : MonoBehaviour
{
    private const float FINISH_AIMING_DURATION = 0.2f;

    #region Inspector

    [SerializeField]
    private Transform weaponAimingTransform = null;

    [Range(0f, 1f)]
    [SerializeField]
    private float lerpParameter = 0.79f;

    #endregion

    private float animationStrenght = 1.0f;
    private Quaternion currentAimingRotation;
    private Vector3 currentAimingDirection;
    private bool isAiming;
    private bool isFinishingAiming;
    private Transform aimTarget;

    #region Unity messages

    private void LateUpdate()
    {
        if (isAiming)
            LookAtFocusPoint();
    }
    #endregion

    #region Public

    public void TakeAim(Transform aimTarget)
    {
        // Calling TakeAim while a stop is fading cancels the fade, so the new target gets full aim
        // at once.
        if (isFinishingAiming)
        {
            StopAllCoroutines();
            isFinishingAiming = false;
        }
        animationStrenght = 0.0f;
        currentAimingDirection = transform.forward;
        currentAimingRotation = weaponAimingTransform.rotation;
        this.aimTarget = aimTarget;
        isAiming = true;
    }

    public void StopAiming()
    {
        // Only the first StopAiming starts the fade; repeated calls while it runs are ignored.
        if (isAiming && !isFinishingAiming)
            StartCoroutine(StopAimingCoroutine(FINISH_AIMING_DURATION));
    }

    private IEnumerator StopAimingCoroutine(float duration)
    {
        float time = 0.0f;
        isFinishingAiming = true;
        while (time <= duration)
        {
            time += Time.deltaTime;
            // Strength grows linearly, so it reaches 0.5 after 0.1 seconds of the 0.2-second fade.
            animationStrenght = time/duration;
            yield return null;
        }
        animationStrenght = 1.0f;
        isFinishingAiming = false;
        isAiming = false;
        aimTarget = null;
    }

    #endregion

    #region Private

    private void LookAtFocusPoint()
    {
        currentAimingRotation = GetLookRotation();
        currentAimingRotation = Quaternion.Slerp(currentAimingRotation, weaponAimingTransform.rotation, animationStrenght);
        weaponAimingTransform.rotation = currentAimingRotation;
    }

    private Quaternion GetLookRotation()
    {
        var targetAimingDirection = aimTarget.position - weaponAimingTransform.position;
        float yRotation = GetYRotation(targetAimingDirection);
        var localUp = weaponAimingTransform.InverseTransformDirection(Vector3.up);
        var rotationCorrection = Quaternion.AngleAxis(yRotation, localUp);
        currentAimingDirection = targetAimingDirection;
        // The yaw change since the last frame is applied about the weapon's local up axis, and
        // only lerpParameter of it is taken; if the target moves 30 degrees to the right with the
        // default 0.79, the weapon turns about 23.7 degrees this frame.
        return Quaternion.Slerp(currentAimingRotation, currentAimingRotation*rotationCorrection, lerpParameter);
    }

    private float GetYRotation(Vector3 targetAimingDirection)
    {
        var cross = Vector3.Cross(currentAimingDirection, targetAimingDirection);
        // The vertical part of the cross product gives the turn direction: positive when the
        // target moved to the right as seen from above, negative otherwise.
        int crossSign = Vector3.Dot(cross, Vector3.up) > 0 ? 1 : -1;
        float yRotation = Vector3.Angle(currentAimingDirection, targetAimingDirection) * crossSign;
        return yRotation;
    }

    #endregion
}
