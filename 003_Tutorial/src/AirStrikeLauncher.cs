using UnityEngine;

/// <summary>
/// Запускалка ракетной атаки <see cref="AirStrikeRocket"/>'амми.
/// </summary>
public sealed class AirStrikeLauncher : BulletLauncher
{
    /// <summary>
    /// Resources path of the prefab loaded when no instance exists.
    /// </summary>
    private const string AIR_STRIKE_LAUNCHER_PREFAB = "Battle/AirStrikeLauncher";
    /// <summary>
    /// Дистанция между ракетами. (by X)
    /// </summary>
    private const float ROCKETS_DISTANCE = 1.5f;

    /// <summary>
    /// Единственный экземпляр пусковалки для атаки ракетами <see cref="AirStrikeRocket"/>
    /// </summary>
    private static AirStrikeLauncher instance;
    /// <summary>
    /// Позиция цели.
    /// </summary>
    private Transform hitTargetTransform;
    /// <summary>
    /// Смещение от начальной точки ракеты до цели.
    /// </summary>
    private Vector3 rocketToTargetDistance;

    /// <summary>
    /// Минимальный угол падения ракет.
    /// </summary>
    [SerializeField]
    private float minDropAngle = 30f;

    /// <summary>
    /// Максимальный угол падения ракет.
    /// </summary>
    [SerializeField]
    private float maxDropAngle = 60f;

    /// <summary>
    /// Начальная высота ракет.
    /// </summary>
    [SerializeField]
    private float initialHeight = 5f;

    private AirStrikeLauncher()
    {
    }

    protected override void Awake()
    {
        // The last launcher to wake becomes the shared instance.
        instance = this;
        base.Awake();
    }

    private void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// Получить экземпляр <see cref="AirStrikeLauncher"/>, при необходимости создав его из префаба.
    /// </summary>
    /// <returns>Ракетная пусковалка <see cref="AirStrikeLauncher"/> </returns>
    public static AirStrikeLauncher GetLauncher()
    {
        if (instance == null)
        {
            instance = Create();
        }
        return instance;
    }

    protected override void Initialize(System.Collections.Generic.IList<Transform> shotTargets)
    {
        // Only the first target is used; an empty list throws.
        hitTargetTransform = shotTargets[0].transform;
        // The drop angle is rolled once per attack, so all rockets share one direction.
        rocketToTargetDistance = GetRocketToTargetDistance();
        var startPivot = GetRocketStartPosition(0);
        InitialBulletPivot.SetPivot(startPivot, true);
    }

    /// <summary>
    /// Each rocket is moved to its own start point before firing.
    /// </summary>
    protected override void OnPreShot(int order)
    {
        var nextRocketStartPos = GetRocketStartPosition(order);
        InitialBulletPivot.SetPivot(nextRocketStartPos, true);
    }

    /// <summary>
    /// Получить цель атаки с заданным порядковым номером
    /// </summary>
    protected override Vector3 GetShotTarget(BattleSoldierView target, Bullet bullet, int order)
    {
        var rocketStartPos = GetRocketStartPosition(order);
        //Точка, в которую летит ракета без разброса.
        Vector3 distanceToStartPos = rocketStartPos.Position + rocketToTargetDistance;
        // Each rocket lands up to 0.8 units from its own line-up point.
        Vector3 groundCircularDispersion = GetGroundCircularDispersion();
        //Точка попадания с учетом разброса
        Vector3 globalShotTarget = distanceToStartPos + groundCircularDispersion;
        return globalShotTarget;
    }

    /// <summary>
    /// Загрузка префаба <see cref="AIR_STRIKE_LAUNCHER_PREFAB"/> и создание из него экземпляра 
    /// <see cref="AirStrikeLauncher"/>
    /// </summary>
    /// <returns></returns>
    private static AirStrikeLauncher Create()
    {
        IResourceHelper resourceHelper = new ResourcesHelper();
        GameObject prefab = resourceHelper.LoadPrefab(AIR_STRIKE_LAUNCHER_PREFAB);
        GameObject gameObject = Instantiate(prefab);
        AirStrikeLauncher launcher = gameObject.GetComponent<AirStrikeLauncher>();
        AssertUtils.NotNull(launcher, "AirStrikeLauncher Component");
        var launcherTransform = gameObject.transform;
        launcherTransform.position = Vector3.zero;
        launcherTransform.rotation = Quaternion.identity;
        return launcher;
    }

    /// <summary>
    /// Случайное смещение точки попадания в круге на поверхности земли.
    /// </summary>
    /// <returns>Смещение в плоскости XZ</returns>
    private static Vector3 GetGroundCircularDispersion()
    {
        float groundAreaRadius = 0.8f;
        //Дисперсия по плоскости XZ
        Vector2 x0zDispersion = UnityEngine.Random.insideUnitCircle * groundAreaRadius;
        //Дисперсия, задающая смещение на поверхности "земли"
        return new Vector3(x0zDispersion.x, 0f, x0zDispersion.y);
    }

    /// <summary>
    /// Создать стартовую позицию ракеты.
    /// </summary>
    /// <param name="rocketIndex">порядковый номер ракеты в атаке</param> 
    private PivotInfo GetRocketStartPosition(int rocketIndex)
    {
        // Start of the centre line, backed off from the target along the drop direction.
        var targetDist = hitTargetTransform.position - rocketToTargetDistance;
        //Смещение ракеты вбок относительно центральной.
        float dropStartDelta = ROCKETS_DISTANCE * (ShotsCount / 2 - rocketIndex);
        //Позиция одной из ракет
        var rocketStartPos = targetDist + hitTargetTransform.right * dropStartDelta;
        // Every rocket faces along the shared drop direction.
        var rocketStartRot = Quaternion.LookRotation(rocketToTargetDistance);
        return new PivotInfo(rocketStartPos, rocketStartRot);
    }

    /// <summary>
    /// Получить смещение от стартовой позиции ракет до цели со случайным углом падения.
    /// </summary>
    private Vector3 GetRocketToTargetDistance()
    {
        float startDropAngle = Random.Range(minDropAngle, maxDropAngle);
        Quaternion localDetectorRotation = Quaternion.Euler(new Vector3(-90 + startDropAngle, 0, 0));
        // The pitch is applied in the target's local frame, tilting its forward down by the drop
        // angle.
        Quaternion worldLocalQuaternion = hitTargetTransform.rotation * localDetectorRotation * Quaternion.Inverse(hitTargetTransform.rotation);
        Vector3 localDir = worldLocalQuaternion * hitTargetTransform.forward;
        // Distance along the slope that reaches initialHeight; at 30° that is 5 / 0.5 = 10 units,
        // at 60° about 5.77.
        float targetDist = initialHeight / Mathf.Sin(startDropAngle * Mathf.Deg2Rad);
        return -localDir * targetDist;
    }
}
