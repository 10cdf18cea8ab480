using UnityEngine;

/// <summary>
/// Вращение гранаты во время полета
/// </summary>
public class GrenadeRotation : MonoBehaviour
{
    /// <summary>
    /// Объект, инкапсулирующий логику визуализации полета пули
    /// </summary>
    [Tooltip("Object, encapsulating logic of visualization of bullet's flight.")]
    [SerializeField]
    private BulletFlight bulletFlight;
    /// <summary>
    /// Кэшированный трансформ
    /// </summary>
    private Transform myTransform;
    /// <summary>
    /// Происходит ли вращение?
    /// </summary>
    private bool isRotating;
    /// <summary>
    /// Направление оси вращения
    /// </summary>
    private Vector3 angularVelocityDirection;
    /// <summary>
    /// Скорость вращения, град/с
    /// </summary>
    [Tooltip("Absolute value of grenades rotation angular velocity.")]
    [SerializeField]
    private float rotationAngularVelocity = 320f;

    /// <summary>
    /// Инициализация
    /// </summary>
    private void Awake()
    {
        myTransform = transform;
        // Subscriptions are made once in Awake and never removed, so bulletFlight must be assigned
        // in the inspector before the object wakes.
        bulletFlight.FlightStarted += BulletFlight_FlightStarted;
        bulletFlight.FlightFinished += BulletFlight_FlightFinished;
    }

    private void Update()
    {
        if (isRotating)
        {
            // Rotation is in world space, so the axis stays fixed while the grenade turns.
            myTransform.Rotate(angularVelocityDirection, Time.deltaTime * rotationAngularVelocity, Space.World);
        }
    }

    /// <summary>
    /// Запуск вращения, расчитываем ось вращения
    /// </summary>
    /// <param name="grenadeMomentaryVelocity">Скорость пули, нужна для расчета ориентации в воздухе</param>
    private void StartRotation(Vector3 grenadeMomentaryVelocity)
    {
        // The cross product with up is horizontal and perpendicular to the throw, so the grenade
        // tumbles end over end; a purely vertical velocity gives a zero axis and no visible spin.
        angularVelocityDirection = Vector3.Cross(Vector3.up, grenadeMomentaryVelocity).normalized;
        isRotating = true;
    }

    /// <summary>
    /// Остановка вращения
    /// </summary>
    private void StopRotation()
    {
        isRotating = false;
    }

    private void BulletFlight_FlightStarted(BulletFlightStartedEventArgs e)
    {
        StartRotation(e.MomentaryVelocity);
    }

    private void BulletFlight_FlightFinished(BulletFlightFinishedEventArgs e)
    {
        StopRotation();
    }
}
