/*
 * The player's soldier roster, looked up by int id or by SoldierSignature and listed whole or
 * filtered by a predicate. Updated and BestSoldierChanged let listeners react to changes in the
 * roster or in the best soldier.
 */
using System;
using System.Collections.Generic;

using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Simulation;

public interface IArmy
{
    event Action Updated;

    event Action BestSoldierChanged;

    SoldierSignature BestSoldier { get; }

    bool HasSoldier(int id);

    bool HasSoldier(SoldierSignature signature);

    PlayerSoldier GetSoldier(int id);

    PlayerSoldier GetSoldier(SoldierSignature signature);

    IList<PlayerSoldier> GetSoldiers();

    IList<PlayerSoldier> GetSoldiers(Predicate<PlayerSoldier> condition);
}
