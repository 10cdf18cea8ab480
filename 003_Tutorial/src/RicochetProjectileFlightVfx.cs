using UnityEngine;

public sealed class RicochetProjectileFlightVfx : ManagedVfx
{
    /// <summary>
    /// Component responsible for visualization of ricochet shred flight.
    /// </summary>
    [Tooltip("Component responsible for visualization of ricochet shred flight.")]
    [SerializeField]
    private BulletFlight bulletFlight;
    private Vector3 endPosition;
    private float speed;

    /// <summary>
    /// Initializes RicochetProjectileFlightVfx.
    /// </summary>
    /// <param name="startPivot">Start pivot.</param>
    /// <param name="endPosition">End position.</param>
    /// <param name="speed">Speed.</param>
    public void Initialize(PivotInfo startPivot, Vector3 endPosition, float speed)
    {
        this.endPosition = endPosition;
        this.speed = speed;

        // Places the shred at its start pivot before Play, since Play aims it from
        // transform.position.
        transform.SetPivot(startPivot, true);
    }

    /// <summary>
    /// Plays the VisualEffect.
    /// </summary>
    public override void Play()
    {
        gameObject.SetActive(true);
        // Faces the shred toward the end point; if start and end coincide the look direction is
        // zero.
        transform.rotation = Quaternion.LookRotation(endPosition - transform.position, Vector3.up);
        // Subscribed on each Play and never removed, so replaying adds another handler and the
        // finish handler runs once per Play so far.
        bulletFlight.FlightFinished += BulletFlight_FlightFinished;
        bulletFlight.StartFlightToTarget(endPosition, speed);

        OnFxStarted();
    }

    /// <summary>
    /// Finishes the VisualEffect.
    /// </summary>
    public override void Finish()
    {
        // Stopping the flight here does not deactivate the object; only the finished handler does
        // that.
        bulletFlight.StopFlight();
        OnFxFinished();
    }

    private void BulletFlight_FlightFinished(BulletFlightFinishedEventArgs e)
    {
        gameObject.SetActive(false);
        OnFxFinished();
    }
}
