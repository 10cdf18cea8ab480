using System;

/// <summary>
/// How the military base opens: the camera anchor to start at and an action to run on arrival.
/// </summary>
public sealed class MilitaryBaseLocationSettings
{
    public MilitaryBaseLocationSettings()
    {
        MilitaryBaseCameraAnchorId = MilitaryBaseCameraAnchorId.BaseOverview;
    }

    /// <summary>
    /// Optional; null runs nothing.
    /// </summary>
    public Action InitialAction { get; set; }

    public MilitaryBaseCameraAnchorId MilitaryBaseCameraAnchorId { get; set; }
}
