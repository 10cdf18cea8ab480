/*
 * Holds an attack's shot count and per-shot damages, built either from a DamageLog with one
 * ShotDamage per log item or from the values as given, where the list is stored without copying.
 */
using System.Collections.Generic;
using Dranera.Troopers.Common.Simulation;

public sealed class AttackDamage
{
    public AttackDamage(DamageLog damageLog)
    {
        ShotsCount = damageLog.ShotsCount;
        ShotDamages = new List<ShotDamage>();
        foreach (var item in damageLog.Items)
        {
            var shotDamage = new ShotDamage(item);
            ShotDamages.Add(shotDamage);
        }
    }

    public AttackDamage(int shotsCount, IList<ShotDamage> shotDamages)
    {
        ShotsCount = shotsCount;
        ShotDamages = shotDamages;
    }

    public int ShotsCount { get; private set; }

    public IList<ShotDamage> ShotDamages { get; private set; }
}
