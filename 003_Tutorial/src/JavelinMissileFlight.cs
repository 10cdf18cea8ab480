using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Контроллер полета пули из джавелина.
/// </summary>
public class JavelinMissileFlight : BulletFlight
{
    /// <summary>
    /// Расстояние, на которое пуля улетает вперед при полете по направлению (при промахе).
    /// </summary>
    private const float FLY_AWAY_DISTANCE_FACTOR = 16f;

    /// <summary>
    /// При промахе точка падения смещается влево/вправо в пределах этого значения.
    /// </summary>
    private const float MISSED_TARGET_DEVIATION = 3f;

    /// <summary>
    /// Корутина полета пули.
    /// </summary>
    private Coroutine flightRoutine;

    /// <summary>
    /// Флажок состояния пули: в полете или нет.
    /// </summary>
    private bool isFlying;

    public override bool IsFlying
    {
        get
        {
            return isFlying;
        }
    }

    /// <summary>
    /// Кривая, описывающая высоту параболы пули в зависимости от продвижения ее к цели от старта.
    /// </summary>
    [SerializeField]
    private AnimationCurve flightHeightCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

    /// <summary>
    /// Максимальная высота параболы пули (полета).
    /// </summary>
    [SerializeField]
    private float flightMaxHeight = 10f;

    /// <summary>
    /// Максимальное расстояние на которое способна пролететь пуля из пушки.
    /// </summary>
    [SerializeField]
    private float flightMaxDistance = 14f;

    /// <summary>
    /// Запустить полет пули по направлению к определнной точке.
    /// </summary>
    /// <param name="endPosition"> </param>
    /// <param name="startSpeed"> </param>
    public override void StartFlightToTarget(Vector3 endPosition, float startSpeed)
    {
        flightRoutine = StartCoroutine(FlightToTargetRoutine(transform, endPosition, startSpeed));
    }

    public override void StartFlightToDirection(Vector3 velocity, float duration)
    {
        flightRoutine = StartCoroutine(FlightToDirectonRoutine(transform, velocity, duration));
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
    private IEnumerator FlightToTargetRoutine(Transform bulletTransform, Vector3 endPosition, float startSpeed)
    {
        isFlying = true;
        Vector3 velocity = (endPosition - bulletTransform.position).normalized * startSpeed;
        OnFlightStarted(new BulletFlightStartedEventArgs(velocity));
        // The path is built from the current position at launch, so moving the transform
        // afterwards does not bend the arc.
        Vector3[] path = GenerateRandomPath(bulletTransform.position, endPosition);

        float distance = (endPosition - bulletTransform.position).magnitude;
        // Flight time scales with distance only, so startSpeed never affects timing; a target at
        // flightMaxDistance (14) takes 1.1 * 14 / 14 = 1.1 s, one at 7 takes 0.55 s.
        float flightTime = 1.1f * distance / flightMaxDistance;
        float t = 0f;
        while (t <= flightTime)
        {
            float percentage = t / flightTime;
            Vector3 position = iTween.PointOnPath(path, Mathf.Clamp01(percentage));
            // Looking one frame ahead along the path gives the heading; the clamp keeps the
            // lookahead at the path end on the last frames.
            Vector3 nextPosition = iTween.PointOnPath(path, Mathf.Clamp01(percentage + Time.deltaTime));
            // If the direction was valid, point it forward
            if (Vector3.Distance(nextPosition, position) > Mathf.Epsilon)
            {
                transform.rotation = Quaternion.LookRotation(nextPosition - position);
            }
            transform.position = position;
            yield return null;
            t += Time.deltaTime;
        }
        // isFlying is cleared before FlightFinished is raised, so handlers already see the missile
        // as landed.
        isFlying = false;
        OnFlightFinished(new BulletFlightFinishedEventArgs(velocity));
    }

    private IEnumerator FlightToDirectonRoutine(Transform bulletTransform, Vector3 velocity, float duration)
    {
        isFlying = true;
        // The miss point is 16 units along the missile's own forward, not along the velocity
        // argument, which is only passed on in the finished event.
        Vector3 endPosition = bulletTransform.position + bulletTransform.forward * FLY_AWAY_DISTANCE_FACTOR;
        endPosition += bulletTransform.right * Random.Range(-MISSED_TARGET_DEVIATION, MISSED_TARGET_DEVIATION);
        // The miss always lands at world height zero, whatever the launch height.
        endPosition.y = 0f;
        Vector3[] path = GenerateRandomPath(bulletTransform.position, endPosition);

        float t = 0f;
        while (t <= duration)
        {
            float percentage = t / duration;
            Vector3 position = iTween.PointOnPath(path, Mathf.Clamp01(percentage));
            Vector3 nextPosition = iTween.PointOnPath(path, Mathf.Clamp01(percentage + Time.deltaTime));
            transform.rotation = Quaternion.LookRotation(nextPosition - position);
            transform.position = position;
            yield return null;
            t += Time.deltaTime;
        }
        // Snaps to the end point, because the last loop frame can stop short of percentage 1.
        transform.position = endPosition;
        isFlying = false;
        OnFlightFinished(new BulletFlightFinishedEventArgs(velocity));
    }

    /// <summary>
    /// Builds a polyline lifted by flightHeightCurve scaled to flightMaxHeight, one point per unit
    /// of distance, for example 5 units gives start, points at 1, 2, 3 and end.
    /// </summary>
    private Vector3[] GenerateRandomPath(Vector3 start, Vector3 end)
    {
        List<Vector3> path = new List<Vector3>();
        path.Add(start);
        float distance = Vector3.Distance(start, end);
        Vector3 direction = (end - start).normalized;
        float fractionSize = 1f;
        // The loop stops a full step before the end, so a distance of 2 or less yields just start
        // and end, a straight line.
        for (float fraction = fractionSize; fraction + fractionSize < distance; fraction += fractionSize)
        {
            Vector3 positionOnLine = start + direction * fraction;
            // The curve is sampled at the fraction of the way travelled, so its shape over 0..1
            // sets the arc profile regardless of distance.
            Vector3 lineDeviation = Vector3.up * flightMaxHeight * flightHeightCurve.Evaluate(fraction / distance);
            path.Add(positionOnLine + lineDeviation);
        }
        path.Add(end);
        return path.ToArray();
    }
}
