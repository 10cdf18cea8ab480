using UnityEngine;

/// <summary>
/// Управление "камнем", физикой его полета и взаимодействием с целью 
/// (которая является солдатом <see cref="BattleSoldierView">SoldierView</see>)
/// </summary>
public class StoneRebound : MonoBehaviour
{
    /// <summary>
    /// Минимальный коэффициент скорости, из которой высчитывается случайная скорость, 
    /// присваиваемая камню после отскока от солдата
    /// </summary>
    private const float MIN_REBOUND_VELOCITY_FACTOR = 0.05f;
    /// <summary>
    /// Максимальный коэффициент скорости, из которой высчитывается случайная скорость, 
    /// присваиваемая камню после отскока от солдата
    /// </summary>
    private const float MAX_REBOUND_VELOCITY_FACTOR = 0.1f;

    /// <summary>
    /// Объект, представляющий камень и его взаимодействие с целями.
    /// </summary>
    [Tooltip("Object, encapsulating behaviour of a single stone, its flight and action on victims.")]
    [SerializeField]
    private Bullet stone;

    private void Awake()
    {
        stone.BulletHitTheTarget += Stone_BulletHitTheTarget;
    }

    /// <summary>
    /// Задать камню случайную скорость и направление после его столкновении с <see cref="BattleSoldierView">SoldierView</see>
    /// </summary>
    /// <param name="stoneTransform">трансформ камня</param>
    /// <param name="momentaryStoneVelocity">мгновенная скорость</param>
    private void Rebound(Transform stoneTransform, Vector3 momentaryStoneVelocity)
    {
        //Ищем направления, перпендикулярные скорости камня в момент удара

        float projStonePosVelocity = Vector3.Dot(stoneTransform.position, momentaryStoneVelocity);
        float stoneVelocityMagnitude = momentaryStoneVelocity.magnitude;
        //Смещение по X до плоскости, перпендикулярной скорости камня
        float xFreemember = -(1 / momentaryStoneVelocity.x) * projStonePosVelocity;

        //Позиция камня, смещенная по X
        var stonePosInYZPlane = UnityExtension.AddX(stoneTransform.position, -xFreemember);
        //Единичный вектор, направленный противоположно смещенной позиции
        Vector3 nearVectorDir = -stonePosInYZPlane.normalized;
        //Единичный вектор, перпендикулярный предыдущему и скорости камня
        Vector3 crossMomVelocityNearVectorDir = Vector3.Cross(nearVectorDir, momentaryStoneVelocity).normalized;
        //Новое направление скорости камня
        Vector3 newStoneVelocityDirection = (Random.Range(-1f, 1f) * nearVectorDir
            + Random.Range(-1f, 1f) * crossMomVelocityNearVectorDir).normalized;

        float newStoneVelocityMagnitude = Random.Range(stoneVelocityMagnitude * MIN_REBOUND_VELOCITY_FACTOR,
                                                       stoneVelocityMagnitude * MAX_REBOUND_VELOCITY_FACTOR);
        // Subtracting the incoming velocity biases the bounce backward; speed is 5–10% of the hit
        // speed, for example 20 units/s gives 1 to 2.
        var newReboundStoneVelocity = (newStoneVelocityDirection - momentaryStoneVelocity).normalized * newStoneVelocityMagnitude;
        if (!newReboundStoneVelocity.IsValid())
        {
            newReboundStoneVelocity = Vector3.zero;
        }
        var myRigidBody = transform.GetComponent<Rigidbody>();
        // Gravity and a solid collider are enabled only now, so the stone flies scripted until the
        // hit.
        myRigidBody.isKinematic = false;
        myRigidBody.useGravity = true;
        myRigidBody.velocity = newReboundStoneVelocity;
        GetComponent<Collider>().enabled = true;
        GetComponent<Collider>().isTrigger = false;
    }

    private void Stone_BulletHitTheTarget(BulletHitTargetEventArgs e)
    {
        Rebound(stone.transform, e.HitVelocity);
    }
}
