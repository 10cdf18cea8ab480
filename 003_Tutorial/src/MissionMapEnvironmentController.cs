/// <summary>
/// Starts and stops the map environment by forwarding to MissionMapClouds. StartSimulation hands
/// over the positioning tracker and map to begin cloud flight, and StopSimulation sends every cloud
/// back to idle.
/// </summary>
public sealed class MissionMapEnvironmentController
{
    private readonly MissionMapClouds clouds;

    public MissionMapEnvironmentController(MissionMapClouds clouds)
    {
        this.clouds = clouds;
    }

    public void StartSimulation(MissionMapPositioningStateTracker mapPositioningStateTracker, IMissionMapWireframe map)
    {
        clouds.StartCloudsFlight(mapPositioningStateTracker, map);
    }

    public void StopSimulation()
    {
        clouds.StopCloudsFlight();
    }
}
