/*
 * Runs a rider-and-bike sequence on two animators that share trigger names. RevealBike fires the
 * reveal trigger on both and plays the motor sound. DriveBike tweens this object along a straight
 * two-point path at a fixed speed while a coroutine watches the remaining distance. Once half the
 * distance is covered, the coroutine plays the brake sound and fires the brake trigger on both
 * animators.
 */
using System.Collections;
using UnityEngine;

public class CheOnBikeAnimController : MonoBehaviour
{
    private const string REVEAL_BIKE_STATE = "RevealBike";
    private const string BRAKE_BIKE_STATE = "BrakeBike";
    private const float BIKE_SPEED = 8;
    private const float BREAK_THRESHOLD = 0.5f;

    [SerializeField] private Animator cheAnimator;
    [SerializeField] private Animator bikeAnimator;
    [SerializeField] private CheGuevaraAnimEventListener animEventListener;

    public CheGuevaraAnimEventListener EventListener
    {
        get { return animEventListener; }
    }

    private AudioController AudioController
    {
        get { return PersistentGenericSingleton<AudioController>.Instance; }
    }

    public void RevealBike()
    {
        cheAnimator.SetTrigger(REVEAL_BIKE_STATE);
        bikeAnimator.SetTrigger(REVEAL_BIKE_STATE);

        AudioController.PlayBattleSfx(AudioKeys.Battle.BattleSfx.MotorbikeMoving, transform);
    }

    public void DriveBike(Vector3 targetPosition)
    {
        var path = new[] {transform.position, targetPosition};
        var distance = Vector3.Distance(transform.position, targetPosition);
        // Tween duration in seconds at BIKE_SPEED, e.g. a target 16 units away gives 16 / 8 = 2 s.
        var time = distance/BIKE_SPEED;
        var motionParamters = iTween.Hash(
                                          "path", path,
                                          "orienttopath", true,
                                          "movetopath", true,
                                          "time", time,
                                          "easetype", iTween.EaseType.easeInOutSine
                                      );

        iTween.MoveTo(gameObject, motionParamters);
        StartCoroutine(BrakeWithDelay(targetPosition, distance));
    }

    private IEnumerator BrakeWithDelay(Vector3 targetPostition, float fullDistance)
    {
        float distanceLeft = fullDistance;
        // Polls once per frame until less than half the starting distance remains; e.g. from 16
        // units away it brakes within 8. A zero distance makes the ratio NaN, which ends the loop
        // at once.
        while (distanceLeft/fullDistance > BREAK_THRESHOLD)
        {
            distanceLeft = Vector3.Distance(transform.position, targetPostition);
            yield return null;
        }

        StopBike();
    }

    private void StopBike()
    {
        AudioController.PlayBattleSfx(AudioKeys.Battle.BattleSfx.MotorbikeBrake, transform);

        cheAnimator.SetTrigger(BRAKE_BIKE_STATE);
        bikeAnimator.SetTrigger(BRAKE_BIKE_STATE);
    }
}
