using System;
using Dranera.Troopers.Common;

/// <summary>
/// The scenes of the mission locations: each location's scene has the location's name.
/// </summary>
public static class MissionLocationUtils
{
    /// <summary>
    /// A location with no scene of its own (the arena) gives Scene.Unknown.
    /// </summary>
    public static Scene ToSceneName(MissionLocationName locationName)
    {
        Scene scene;
        if (Enum.TryParse(locationName.ToString(), out scene))
        {
            return scene;
        }

        Logger.LogError(string.Format("There is no scene of the mission location {0}.", locationName));
        return Scene.Unknown;
    }
}
