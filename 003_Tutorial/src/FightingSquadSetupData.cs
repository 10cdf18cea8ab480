/*
 * Holds a fighting squad's soldiers as a sequence of integers.
 */
using System.Collections.Generic;

public class FightingSquadSetupData
{
    public IEnumerable<int> Soldiers { get; set; }
}
