/*
 * The squad chosen for fighting: emptiness, rating, fighter count, membership checks by passport
 * or signature, and the list of fighters.
 */
using System.Collections.Generic;

public interface IFightingSquad
{
    bool IsEmpty { get; }

    int SquadRating { get; }

    int SoldiersCount { get; }

    bool IsFighter(ISoldierPassport soldierPassport);

    bool HasFighter(Dranera.Troopers.Common.SoldierSignature soldierSignature);

    IList<ISoldier> GetFighters();
}
