/*
 * Keeps a pool of map clouds and sends them across the mission map one at a time. idleClouds holds
 * waiting clouds and flyingClouds those in flight; a cloud moves between the two lists but stays
 * subscribed to its FlewAway event. StartCloudsFlight must run first, since it supplies the
 * tracker and map that cloud placement reads. Update then launches an idle cloud after a random
 * 0.5 to 2 second gap, with at most 25 in flight. FlewAway returns a cloud to idle;
 * StopCloudsFlight returns every flying cloud and repositions all of them.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class MissionMapClouds : MonoBehaviour
{
    private const int MAX_CLOUDS_VISIBLE_COUNT = 25;
    private const float MIN_CLOUDS_LAUNCH_DELAY = 0.5f;
    private const float MAX_CLOUDS_LAUNCH_DELAY = 2.0f;

    [Tooltip("List of all clouds on the map.")]
    [SerializeField]
    private List<MissionMapCloud> idleClouds = null;

    private List<MissionMapCloud> flyingClouds = new List<MissionMapCloud>();

    private MissionMapPositioningStateTracker mapPositioningStateTracker;
    private IMissionMapWireframe map;

    /// <summary>
    /// Zero until the first launch, so with lastCloudLaunchedTime also zero the first cloud goes on
    /// the first Update after flight starts.
    /// </summary>
    private float cloudLaunchDelay = 0.0f;
    private float lastCloudLaunchedTime = 0.0f;

    private bool isFlightStarted = false;

    private bool IsInitialized
    {
        get { return mapPositioningStateTracker != null; }
    }

    private void Awake()
    {
        // flyingClouds is empty at this point, so subscribing the idle list covers every cloud
        // once.
        foreach (var cloud in idleClouds)
        {
            cloud.FlewAway += Cloud_FlewAway;
        }
    }

    private void Update()
    {
        // The gap is measured from the last launch. Example: a cloud launched at t=10 with a drawn
        // delay of 1.3 lets the next one go only after t=11.3.
        if (CanLaunchCloud() && Time.time - lastCloudLaunchedTime > cloudLaunchDelay)
        {
            LaunchCloud();
        }
    }

    private bool CanLaunchCloud()
    {
        return isFlightStarted && IsInitialized && flyingClouds.Count < MAX_CLOUDS_VISIBLE_COUNT && idleClouds.Count > 0;
    }

    public void StartCloudsFlight(MissionMapPositioningStateTracker mapPositioningStateTracker, IMissionMapWireframe map)
    {
        this.mapPositioningStateTracker = mapPositioningStateTracker;
        this.map = map;

        isFlightStarted = true;

        foreach (var cloud in idleClouds)
        {
            cloud.Initialize(mapPositioningStateTracker);
        }
    }

    public void StopCloudsFlight()
    {
        isFlightStarted = false;

        // Flying clouds are moved back before the loop so that every cloud, not just the idle
        // ones, gets repositioned.
        idleClouds.AddRange(flyingClouds);
        flyingClouds.Clear();

        foreach (var cloud in idleClouds)
        {
            ResetCloud(cloud);
        }
    }

    private void ResetCloud(MissionMapCloud cloud)
    {
        // Reads the tracker and map stored by StartCloudsFlight.
        cloud.transform.localPosition = GetCloudPosition();
    }

    private void LaunchCloud()
    {
        lastCloudLaunchedTime = Time.time;
        cloudLaunchDelay = GetCloudsLaunchDelay();

        MissionMapCloud cloud = GetCloud();
        cloud.Fly();
    }

    private MissionMapCloud GetCloud()
    {
        // CanLaunchCloud has already required at least one idle cloud, so index 0 exists.
        MissionMapCloud cloud = idleClouds[0];

        idleClouds.Remove(cloud);
        flyingClouds.Add(cloud);

        ResetCloud(cloud);

        return cloud;
    }

    private float GetCloudsLaunchDelay()
    {
        return Random.Range(MIN_CLOUDS_LAUNCH_DELAY, MAX_CLOUDS_LAUNCH_DELAY);
    }

    private Vector3 GetCloudPosition()
    {
        var bounds = mapPositioningStateTracker.MapBounds;
        // A random offset within ±extents.y of the map bounds goes into the vector's y component.
        // Example: extents.y 5 and Random.value 0.75 give 2.5.
        float xPosition = Mathf.Lerp(-bounds.extents.y, bounds.extents.y, Random.value);

        float zPosition = map.GetOverlayDepth();
        
        return new Vector3(0, xPosition, zPosition);
    }

    private void Cloud_FlewAway(MissionMapCloud cloud)
    {
        // A cloud already returned to idle by StopCloudsFlight stays where it is.
        if (!flyingClouds.Contains(cloud))
        {
            return;
        }

        if (flyingClouds.Count == MAX_CLOUDS_VISIBLE_COUNT)
        {
            //The following code is necessary to mitigate visible appearance of last launched cloud.
            //It prevents appearance of too many clouds at the same time.
            lastCloudLaunchedTime = Time.time;
        }

        flyingClouds.Remove(cloud);
        idleClouds.Add(cloud);
    }
}
