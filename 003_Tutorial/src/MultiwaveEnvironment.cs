/*
 * Extends the single-wave backdrop for mission battles with several waves. When a non-final battle
 * finishes, the wave counter advances, a segment may be appended, and the whole infrastructure
 * slides along x by one wave's share of a segment width. When arrangement starts, the camera is
 * tweened over a fraction of the arrangement time. After the tween ends, the oldest segment may be
 * removed.
 */
using UnityEngine;

public class MultiwaveEnvironment : SinglewaveEnvironment
{
    [Tooltip("Pivot of whole battle infrastructure.")]
    [SerializeField]
    private Transform infastructureObject;
    [SerializeField]
    private Transform dynamicCameraPivots;

    [SerializeField]
    private float delayBeforeSegmentDestroy = 0;
    [SerializeField]
    private int minSegmentsCount = 2;

    [SerializeField]
    private float moveCameraTimeFactor = 0.8f;

    bool isFirstBattleAfterLoading = true;

    #region Properties
    protected float MoveCameraTimeFactor { get { return moveCameraTimeFactor; } }

    protected int CurrentWave { get; private set; }

    MultiWaveBattle Battle { get { return (MultiWaveBattle)((BattleLocation)GameContext.Game.CurrentLocation).Battle; } }

    BattleVisualizer BattleVisualizer { get { return Singleton<BattleVisualizer>.Instance; } }

    BattleCameraTweenTransform BattleCameraTweenTransform { get { return Singleton<BattleCameraTweenTransform>.Instance; } }

    bool IsMissionLocation { get { return GameContext.Game.CurrentLocation is MissionBattleLocation; } }
    #endregion


    void Start()
    {
        if (IsMissionLocation)
        {
            BattleVisualizer.BattleFinished += BattleVisualizer_BattleFinished;
            BattleVisualizer.PlayerArmyArrangementStarted += BattleVisualizer_PlayerArmyArrangementStarted;

            // With the camera pivots parented under the infrastructure, they move along when
            // MoveGridToNextWave translates it.
            dynamicCameraPivots.SetParent(infastructureObject);

            dynamicCameraPivots.Reset(true);
        }
    }


    void OnGUI()
    {
        if (Input.GetKeyUp(KeyCode.F1))
        {
            PopupManager.ShowEnergyRefillPopup();
        }
    }


    public override void Initialize()
    {
        // The wave counter is taken from the battle before the base class builds its initial
        // segments.
        CurrentWave = Battle.CurrentWaveIndex;

        base.Initialize();
    }

    public void Clear()
    {
        DeleteAllSegments();

        // Resetting the counter, position and first-battle flag returns the environment to the
        // state Initialize starts from.
        SegmentCounter = 0;
        infastructureObject.localPosition = Vector3.zero;
        isFirstBattleAfterLoading = true;
        environmentSegments.DestroyChildren();
    }

    protected virtual void MoveCameraToNextWave(float duration)
    {
        BattleCameraTweenTransform.TweenFinished += BattleCameraTweener_TweenFinished;

        // The first call after loading or Clear starts no camera tween; later calls tween toward
        // the preparation phase.
        if(!isFirstBattleAfterLoading)
            BattleCameraTweenTransform.TweenCameraToPreparationPhase(duration,!isFirstBattleAfterLoading);
        
        isFirstBattleAfterLoading = false;
    }

    void GenerateNextSegment()
    {
        Vector3 position = GetNextPosition();

        int segmentIndex = Random.Range(0, availableSegmentPrefabsCount);
        CreateSegment(position, segmentIndex);
    }

    void DeleteLastSegment()
    {
        // Index 0 is the oldest segment, the one furthest behind. It leaves the list at once,
        // while the GameObject is destroyed only after the configured delay.
        GameObject segment = ActiveSegments[0];
        Logger.Log(string.Format("Delete segment {0}", segment.name), Tags.BATTLE);
        ActiveSegments.RemoveAt(0);
        Destroy(segment, delayBeforeSegmentDestroy);
    }

    void DeleteAllSegments()
    {
        foreach(GameObject go in ActiveSegments)
        {
            Destroy(go);
        }
        ActiveSegments.Clear();
    }

    Vector3 GetNextPosition()
    {
        Vector3 position;

        if (ActiveSegments.Count == 0)
        {
            position = Vector3.zero;
        }
        else
        {
            GameObject lastSegment = ActiveSegments[ActiveSegments.Count - 1];
            Vector3 lastPosition = lastSegment.transform.position;

            position = lastPosition + new Vector3(segmetWidth, 0, 0);
        }

        return position + segmentOffset;
    }

    void PrepareNextWave()
    {
        CurrentWave++;

        if (wavesPerSegment > 1)// Than will be created new segment for every second wave
        {
            if(CurrentWave%2 == 1)
                GenerateNextSegment();
        }
        else
            GenerateNextSegment();

        MoveGridToNextWave();
    }
    
    void MoveGridToNextWave()
    {
        // Example: a width of 10 with 2 waves per segment moves the infrastructure 5 units per
        // wave. A segment is created only on odd waves, so one 10-unit segment is added for every
        // two 5-unit moves.
        Vector3 delta = new Vector3(segmetWidth/wavesPerSegment, 0, 0);
        infastructureObject.Translate(delta);
    }

    void BattleCameraTweener_TweenFinished()
    {
        BattleCameraTweenTransform.TweenFinished -= BattleCameraTweener_TweenFinished;

        // Removal driven by the tween only happens above minSegmentsCount, so it keeps at least
        // that many segments.
        if (ActiveSegments.Count <= minSegmentsCount)
            return;

        if (wavesPerSegment > 1)// Than will be created new segment for every second wave
        {
            if (CurrentWave % 2 == 1)
                DeleteLastSegment();
        }
        else
            DeleteLastSegment();
    }

    void BattleVisualizer_PlayerArmyArrangementStarted(float arrangementDuration)
    {
        // The camera move takes moveCameraTimeFactor of the arrangement time; for example, 0.8 of
        // a 2-second arrangement gives 1.6 seconds.
        MoveCameraToNextWave(arrangementDuration * moveCameraTimeFactor);
    }

    void BattleVisualizer_BattleFinished()
    {
        if (!Battle.IsLast)
            PrepareNextWave();
    }

}
