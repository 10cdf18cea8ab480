/*
 * Describes an arena opponent as a plain property bag: identity, name, experience, optional rank
 * out of a total, a soldier roster and an avatar signature.
 */
using System.Collections.Generic;
using Dranera.Troopers.Common;

public sealed class ArenaOpponentData
{
    public int Experience { get; set; }
    public string Id { get; set; }
    public string Name { get; set; }
    public int? Rank { get; set; }
    public int? TotalRanksCount { get; set; }
    public IEnumerable<PersonSoldierData> Soldiers { get; set; }
    public SoldierSignature AvatarSoldierSignature { get; set; }
}
