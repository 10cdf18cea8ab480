/*
 * Carries an array of ArenaOpponentData kept by reference, so changes to its elements stay visible
 * to every holder.
 */
using Dranera.Troopers.Communication;
using Dranera.Troopers.Communication.DataTransferObjects;
using System;
using Dranera.Unity.Common.Networking.Rest;

public class GetOpponentsEventArgs : EventArgs
{
    public GetOpponentsEventArgs(ArenaOpponentData[] arenaOpponentData)
    {
        ArenaOpponentData = arenaOpponentData;
    }

    public ArenaOpponentData[] ArenaOpponentData { get; private set; }
}
