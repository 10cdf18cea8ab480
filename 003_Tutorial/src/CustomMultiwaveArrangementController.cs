using UnityEngine;

/// <summary>
/// Contain data for custom soldiers arrangement on battle grid.
/// Soldier hs to wait when CustomArrangementDelay, then run to Intermediate point and only in this point, they start
/// diving to the occupied grid's cells.
/// </summary>
public sealed class CustomMultiwaveArrangementController : MonoBehaviour
{
    [SerializeField]
    private Transform intermediateArrangementPoint;
    [SerializeField]
    private string missionId;
    [SerializeField]
    private int waveNumber;
    [SerializeField]
    private float customArrangementDelay = 0.3f;

    /// <summary>
    /// Delay in seconds a soldier waits before running.
    /// </summary>
    public float CustomArrangementDelay { get { return customArrangementDelay; } }

    public bool IsNeedApplyCustomSoldiersArrangement(string missionId, int waveNumber) 
    {
        // Applies only when both the mission id and the wave number match.
        bool isNeedApply = this.missionId == missionId && this.waveNumber == waveNumber;
        return isNeedApply;
    }

    public Transform GetIntermediateArrangmentPoint()
    {
        return intermediateArrangementPoint;
    }
}
