/*
 * Holds the starting soldier and the list of soldiers that a preview can switch between; the
 * single-argument constructor gives an empty line.
 */
using System.Collections.Generic;
using Dranera.Troopers.Common;

public sealed class PlayerSoldierPreviewSettings
{
    public ISoldierPassport InitialSoldier { get; private set; }
    public IList<ISoldierPassport> SoldiersLine { get; private set; }

    /// <summary>
    /// An empty array is used, not null, so callers can enumerate the line without a null check.
    /// </summary>
    public PlayerSoldierPreviewSettings(ISoldierPassport initialSoldier) : this(initialSoldier, new ISoldierPassport[] { }) { }

    public PlayerSoldierPreviewSettings(ISoldierPassport initialSoldier, IList<ISoldierPassport> soldiersLine)
    {
        InitialSoldier = initialSoldier;
        SoldiersLine = soldiersLine;
    }
}
