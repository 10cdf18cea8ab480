/// <summary>
/// Holds inspector-tuned values for one CollectFx flight and exposes them read-only. Speeds are
/// world units per second for the two moves. Scales multiply Vector3.one, going from initial to
/// intermediate to final. The offsets and radius place the detour point, and the ease types shape
/// each leg.
/// </summary>
[System.Serializable]
public sealed class CollectFxSettings
{
    public float CollectAnimationSpeed { get { return collectAnimationSpeed; } }
    public float SendingInStorageAnimationSpeed { get { return sendingInStorageAnimationSpeed; } }

    public float Delay { get { return delay; } }

    public float IntermediatePointDispersionRadius { get { return intermediatePointDispersionRadius; } }

    public float IntermediatePointXOffset { get { return intermediatePointXOffset; } }
    public float IntermediatePointYOffset { get { return intermediatePointYOffset; } }

    public iTween.EaseType CollectEaseType { get { return collectEaseType; } }
    public iTween.EaseType SendingInStorageEaseType { get { return sendingInStorageEaseType; } }

    public float InitialScale { get { return initialScale; } }
    public float IntermediateScale { get { return intermediateScale; } }
    public float FinalScale { get { return finalScale; } }

    [UnityEngine.SerializeField]
    private float delay;

    [UnityEngine.SerializeField]
    private float collectAnimationSpeed = 1f;
    [UnityEngine.SerializeField]
    private float sendingInStorageAnimationSpeed = 3f;

    [UnityEngine.SerializeField]
    private float intermediatePointDispersionRadius = 0.2f;
    [UnityEngine.SerializeField]
    private float intermediatePointXOffset = 0.3f;
    [UnityEngine.SerializeField]
    private float intermediatePointYOffset = 0.3f;

    [UnityEngine.SerializeField]
    private iTween.EaseType collectEaseType = iTween.EaseType.easeOutExpo;
    [UnityEngine.SerializeField]
    private iTween.EaseType sendingInStorageEaseType = iTween.EaseType.easeInExpo;

    [UnityEngine.SerializeField]
    private float initialScale = 0.3f;
    [UnityEngine.SerializeField]
    private float intermediateScale = 1f;
    [UnityEngine.SerializeField]
    private float finalScale = 0.3f;
}
