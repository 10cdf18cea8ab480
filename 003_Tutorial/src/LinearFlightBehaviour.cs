/*
 * Moves its own transform by straight interpolation between two points. The end point is randomly
 * jittered in x and y by a radius the controller sets before each flight. Progress follows the
 * inherited speed curve over unscaled time.
 */
using System.Collections;
using UnityEngine;

public class LinearFlightBehaviour : FlightBehaviour
{
    private float dispersionRadius;

    public LinearFlightBehaviour()
    {
    }

    public override void StartFlightToPosition(Vector3 from, Vector3 to, float duration)
    {
        // Right + up is (1, 1, 0), so z is never jittered. With radius 0.35, x and y each land
        // within ±0.35 of the target.
        to = this.CreateTargetPosition(to, Vector3.right + Vector3.up);
        this.StartCoroutine(this.Flying(this.transform, from, to, duration));
    }

    public override void StartFlightToDirection(Vector3 from, Vector3 velocity, float duration)
    {
        // Converts the velocity to an end point. From (0,0,0) at velocity (0,2,0) for 1.5 s, the
        // flight ends at (0,3,0) before jitter.
        Vector3 to = from + (velocity * duration);
        to = this.CreateTargetPosition(to, Vector3.right + Vector3.up);
        this.StartCoroutine(this.Flying(this.transform, from, to, duration));
    }

    public void SetDispersionRadius(float radius)
    {
        this.dispersionRadius = radius;
    }

    private IEnumerator Flying(Transform objectTransform, Vector3 from, Vector3 to, float duration)
    {
        float t = 0;
        while (t <= duration)
        {
            objectTransform.position = Vector3.Lerp(from, to, this.SpeedCurve.Evaluate(t / duration));
            yield return null;
            t += Time.unscaledDeltaTime;
        }
    }

    private Vector3 CreateTargetPosition(Vector3 center, Vector3 dispersionVector)
    {
        var x = Random.Range(center.x - (this.dispersionRadius * dispersionVector.x), center.x + (this.dispersionRadius * dispersionVector.x));
        var y = Random.Range(center.y - (this.dispersionRadius * dispersionVector.y), center.y + (this.dispersionRadius * dispersionVector.y));
        var z = Random.Range(center.z - (this.dispersionRadius * dispersionVector.z), center.z + (this.dispersionRadius * dispersionVector.z));
        return new Vector3(x, y, z);
    }
}
