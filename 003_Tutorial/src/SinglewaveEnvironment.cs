/*
 * Builds a strip of randomly chosen environment prefabs laid side by side along x under
 * environmentSegments and tracks them in creation order. It may reveal one interactive element on
 * a later segment. Initialize creates the starting segments, then shifts the strip back by a
 * random whole number of wave steps.
 */
using System.Collections.Generic;
using UnityEngine;

public class SinglewaveEnvironment : MonoBehaviour
{
    [SerializeField]
    protected float segmetWidth = 0;
    [SerializeField]
    protected Transform environmentSegments;

    [SerializeField]
    bool useInteractiveEnvironment = false;
    bool interactiveEnvironmentWasShown = false;

    #region Segments
    [Tooltip("Count of available segment prefabs in Resource folder for current location.")]
    [SerializeField]
    protected int availableSegmentPrefabsCount = 1;
    [SerializeField]
    protected Vector3 segmentOffset = Vector3.zero - Vector3.up * 0.1f;
    [SerializeField]
    protected int wavesPerSegment = 1;

    readonly List<GameObject> activeSegments = new List<GameObject>();
    [SerializeField]
    int initialSegmentsCount = 2;

    [SerializeField]
    private float interactiveEnvironmentAppearanceChance = 0.25f;
    #endregion

    #region Properties
    protected List<GameObject> ActiveSegments { get { return activeSegments; } }

    protected int SegmentCounter { get; set; } 
    #endregion


    public virtual void Initialize()
    {
        for (int i = 0; i < initialSegmentsCount; i++)
        {
            GenerateNextSegment();
        }

        // Random.Range with ints excludes the upper bound, so the shift is 0 to wavesPerSegment-1
        // steps backwards; for example, width 10 with 2 waves per segment gives a shift of 0 or
        // -5.
        Vector3 delta = new Vector3(segmetWidth*-Random.Range(0,wavesPerSegment)/wavesPerSegment, 0, 0);
        environmentSegments.Translate(delta);
    }

    protected virtual void CreateSegment(Vector3 position, int segmentIndex)
    {
        string familyName = GetSegmentsFamilyName();
        // The index is padded to two digits, so index 3 in family F loads
        // Battle/Environment/Multiwave/F/F03.
        string prefabName = string.Format("{0}{1:00}", familyName, segmentIndex);
        string path = string.Format("{0}{1}/{2}", "Battle/Environment/Multiwave/", familyName, prefabName);
        
        Logger.Log(string.Format("Load segment {0} for battle in {1}.", prefabName, familyName), Tags.BATTLE);

        IResourceHelper resourceHelper = new ResourcesHelper();

        GameObject segmentPrefab;
        segmentPrefab = resourceHelper.LoadPrefab(path);

        GameObject segment = (GameObject)Instantiate(segmentPrefab);

        segment.transform.parent = environmentSegments;
        // The position is set after parenting and is in world space, so the parent's current
        // offset does not shift where the segment lands.
        segment.transform.position = position;
        segment.name = string.Format("{0} Segment_{1}{2}", SegmentCounter, familyName, segmentIndex);
        // The counter is bumped before ShowInteractiveEnvironment runs, so its SegmentCounter > 1
        // test excludes the first two segments created since the counter was last reset.
        SegmentCounter++;

        activeSegments.Add(segment);

        if (useInteractiveEnvironment)
        {
            ShowInteractiveEnvironment(segment);
        }
    }

    private string GetSegmentsFamilyName()
    {
        SceneFlowId scene = PersistentGenericSingleton<SceneLoadingController>.Instance.LoadedScene;

        return scene.ToString();
    }

    void GenerateNextSegment()
    {
        Vector3 position = GetNextPosition();

        // Picks a prefab index from 0 to availableSegmentPrefabsCount-1.
        int segmentIndex = Random.Range(0, availableSegmentPrefabsCount);
        CreateSegment(position, segmentIndex);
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
            GameObject lastSegment = activeSegments[activeSegments.Count - 1];
            Vector3 lastPosition = lastSegment.transform.position;

            // Each new segment starts one segment width to the right of the newest one; the first
            // sits at the origin.
            position = lastPosition + new Vector3(segmetWidth, 0, 0);
        }

        return position + segmentOffset;
    }

    void ShowInteractiveEnvironment(GameObject segment)
    {
        InteractiveEnvironmentController controller = segment.GetComponent<InteractiveEnvironmentController>();

        // interactiveEnvironmentWasShown is private and never cleared, so each component shows at
        // most one interactive element, and only on a segment that has the controller.
        if (controller && SegmentCounter > 1 && !interactiveEnvironmentWasShown)
        {
            float chanceRoll = Random.Range(0f, 1f);

            if (chanceRoll <= interactiveEnvironmentAppearanceChance)
            {
                controller.Show();
                interactiveEnvironmentWasShown = true;
            }
        }
    }
}
