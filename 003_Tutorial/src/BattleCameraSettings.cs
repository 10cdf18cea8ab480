/*
 * Holds the inspector values for one screen shape: the camera pivots for tactics and battle start,
 * the zoom and slide animation names, and the two field-of-view values.
 */
using UnityEngine;

[System.Serializable]
public class BattleCameraSettings
{
	[SerializeField]
	private Transform cameraPivotForTactics;
	
	[SerializeField]
	private Transform cameraPivotForBattleStart;
   
	[SerializeField]
	private string zoomAnimName;
	
	[SerializeField]
	private string slideAnimName;
   
	[SerializeField]
	private float tacticsCameraFov = 30f;
   
	[SerializeField]
	private float battleCameraFov = 25f;
	
	/// <summary>
	/// Each read builds a new PivotInfo from the transform with isFromLocal false.
	/// </summary>
	public PivotInfo CameraPivotForTactics => new PivotInfo(cameraPivotForTactics, false);
	public PivotInfo CameraPivotForBattleStart => new PivotInfo(cameraPivotForBattleStart, false);
	public float TacticsCameraFov => tacticsCameraFov;
	public float BattleCameraFov => battleCameraFov;
	public string ZoomAnimName => zoomAnimName;
	public string SlideAnimName => slideAnimName;
}
