/*
 * Wraps a fixed list of enemy soldiers as a fighting squad and answers membership and rating
 * queries over that list. On creation it has each soldier recompute its synergy skills against
 * this squad.
 */
using Dranera.Troopers.Common;
using System.Collections.Generic;
using System.Linq;

public class OpponentFightingSquad : IFightingSquad {
    private readonly IList<ISoldier> fighters;

    public OpponentFightingSquad(IList<ISoldier> fighters)
    {
        this.fighters = fighters;
        UpdateSinergy();
    }

    public bool IsEmpty {
        get { return fighters.Count == 0; }
    }

    public int SquadRating {
        get { return GetFighters().Sum(s => s.Rating); }
    }

    public int SoldiersCount {
        get { return fighters.Count; }
    }

    public bool IsFighter(ISoldierPassport soldierPassport)
    {
        // Passports are matched by reference equality, while HasFighter compares signatures by
        // value.
        return fighters.Any(fighter => fighter.Passport == soldierPassport);
    }

    public bool HasFighter(SoldierSignature soldierSignature)
    {
        return fighters.Any(fighter => fighter.Passport.Signature.Equals(soldierSignature));
    }

    public IList<ISoldier> GetFighters()
    {
        // Returns the list passed to the constructor itself, not a copy.
        return fighters;
    }

    private void UpdateSinergy()
    {
        foreach (var soldier in fighters)
        {
            soldier.Skills.UpdateSynergySkillsState(this);
        }
    }
}
