using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Полет пули по кривой с финальным промахом
/// </summary>
public sealed class RandomCurveBulletFlight : BulletFlight
{
    /// <summary>
    /// Расстояние, на которое пуля улетает по направлению скорости при полете по направлению.
    /// </summary>
    private const float FLY_AWAY_DISTANCE_FACTOR = 90f;

    /// <summary>
    /// Корутина.
    /// </summary>
    private Coroutine flightRoutine;
    /// <summary>
    /// Флажок состояния: в полете или нет.
    /// </summary>
    private bool isFlying;

    /// <summary>
    /// Кривая, описывающая отклонения пули от прямой в зависимости от ее продвижения к цели.
    /// </summary>
    [SerializeField]
    private AnimationCurve flightDeviationCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

    /// <summary>
    /// Максимальное отклонение пули от прямой.
    /// </summary>
    [SerializeField]
    private float maxFlightDeviation = 5f;

    /// <summary>
    /// Длинна одной "дуги/колена" при отклонении перемещения пули от "прямой полета".
    /// </summary>
    [SerializeField]
    private float bendsDistance = 2.5f;

    public override bool IsFlying
    {
        get
        {
            return isFlying;
        }
    }

    /// <summary>
    /// Запустить полет пули по направлению к определнной точке.
    /// </summary>
    /// <param name="endPosition"> </param>
    /// <param name="startSpeed"> </param>
    public override void StartFlightToTarget(Vector3 endPosition, float startSpeed)
    {
        flightRoutine = StartCoroutine(FlightToTargetRoutine(transform, endPosition, startSpeed, maxFlightDeviation));
    }

    /// <summary>
    /// Запустить полет пули по заданному направлению.
    /// </summary>
    /// <param name="velocity"> скорость и напрвление пули </param>
    /// <param name="duration"> время полета пули по направлению. </param>
    public override void StartFlightToDirection(Vector3 velocity, float duration)
    {
        flightRoutine = StartCoroutine(FlightToDirectonRoutine(transform, velocity, duration, maxFlightDeviation));
    }

    public override void StopFlight()
    {
        if (flightRoutine != null)
        {
            StopCoroutine(flightRoutine);
        }
        isFlying = false;
    }

    /// <summary>
    /// Рутина полета до цели.
    /// </summary>
    /// <param name="bulletTransform"> Трансформ пули, которая движется.</param>
    /// <param name="endPosition"> Позиция цели-конца пули.</param>
    /// <returns> Ходульный IEnumerator</returns>
    private IEnumerator FlightToTargetRoutine(Transform bulletTransform, Vector3 endPosition, float startSpeed, float maxDeviation)
    {
        isFlying = true;
        Vector3 velocity = (endPosition - bulletTransform.position).normalized * startSpeed;
        OnFlightStarted(new BulletFlightStartedEventArgs(velocity));
        Vector3[] path = GenerateRandomPath(bulletTransform.position, endPosition, maxDeviation);

        // Target flights always last 0.8 s whatever the distance or startSpeed.
        float flightTime = 0.8f;
        float t = 0f;
        while (t <= flightTime)
        {
            float percentage = t / flightTime;
            // Unclamped here; percentage stays within 0..1 only because the loop ends once t
            // exceeds flightTime.
            Vector3 position = iTween.PointOnPath(path, percentage);
            Vector3 nextPosition = iTween.PointOnPath(path, Mathf.Clamp01(percentage + Time.deltaTime));
            transform.rotation = Quaternion.LookRotation(nextPosition - position);
            transform.position = position;
            yield return null;
            t += Time.deltaTime;
        }
        isFlying = false;
        OnFlightFinished(new BulletFlightFinishedEventArgs(velocity));
    }

    /// <summary>
    /// Рутина полета по направлению
    /// </summary>
    private IEnumerator FlightToDirectonRoutine(Transform bulletTransform, Vector3 velocity, float duration, float maxDeviation)
    {
        isFlying = true;
        // The fly-away end point lies 90 units along the velocity direction, but the bullet covers
        // only the part of the path reached within duration.
        Vector3 endPosition = bulletTransform.position + velocity.normalized * FLY_AWAY_DISTANCE_FACTOR;
        Vector3[] path = GenerateRandomPath(bulletTransform.position, endPosition, maxDeviation);

        float t = 0f;
        // A strict less-than means the last frame is at t below duration, so the bullet stops
        // short of the path end without snapping.
        while (t < duration)
        {
            float percentage = t / duration;
            Vector3 position = iTween.PointOnPath(path, percentage);
            Vector3 nextPosition = iTween.PointOnPath(path, Mathf.Clamp01(percentage + Time.deltaTime));
            transform.rotation = Quaternion.LookRotation(nextPosition - position);
            transform.position = position;
            yield return null;
            t += Time.deltaTime;
        }
        isFlying = false;
        OnFlightFinished(new BulletFlightFinishedEventArgs(velocity));
    }

    private Vector3[] GenerateRandomPath(Vector3 start, Vector3 end, float maxFlightDeviation)
    {
        List<Vector3> path = new List<Vector3>();
        path.Add(start);
        float distance = Vector3.Distance(start, end);
        Vector3 direction = (end - start).normalized;
        // Points are spaced bendsDistance apart; if distance is 2 * bendsDistance (5) or less,
        // only start and end remain and the flight is straight.
        for (float fraction = bendsDistance; fraction + bendsDistance < distance; fraction += bendsDistance)
        {
            Vector3 positionOnLine = start + direction * fraction;

            // Random direction per point scaled by the curve, so each flight bends differently.
            Vector3 lineDeviation = Random.onUnitSphere * maxFlightDeviation * flightDeviationCurve.Evaluate(fraction / distance);
            // The world X component is dropped and Y made non-negative, so bends go sideways in Z
            // or upward only, never below the straight line.
            lineDeviation.x = 0f;
            lineDeviation.y = Mathf.Abs(lineDeviation.y);

            path.Add(positionOnLine + lineDeviation);
        }
        path.Add(end);
        return path.ToArray();
    }
}
