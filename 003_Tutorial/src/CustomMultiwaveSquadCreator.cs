/*
 * Holds a per-mission, per-wave pair of spawn point sets, chosen by a mission id and wave number
 * match.
 */
using System;
using Dranera.Troopers.Common.Simulation;
using UnityEngine;
using Object = UnityEngine.Object;

public sealed class CustomMultiwaveSquadCreator : MonoBehaviour
{
    [SerializeField]
    private Transform[] leftSquadSpawnPoints;
    [SerializeField]
    private Transform[] rightSquadSpawnPoints;
    [SerializeField]
    private string missionId;
    [SerializeField]
    private int waveNumber;

    public bool IsCompatible(string currentMissionId, int currentWaveNumber)
    {
        if (currentMissionId == missionId && currentWaveNumber == waveNumber)
        {
            return true;
        }

        return false;
    }

    public Transform[] GetCustomSquadSpawnPoints(Camp camp)
    {
        // Attackers get the left points; any other camp gets the right ones.
        return camp == Camp.Attacker ? leftSquadSpawnPoints : rightSquadSpawnPoints;
    }
}
