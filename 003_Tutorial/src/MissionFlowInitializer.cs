/*
 * On Start, and only in a mission battle location, fades in the overlay with a zero argument. It
 * then hands the scene's multiwave environment to the location and opens the mission map screen.
 */
using UnityEngine;

public class MissionFlowInitializer : MonoBehaviour
{
	[SerializeField]
	private MultiwaveEnvironment multiwaveEnvironment;

	private MissionBattleLocation Location
	{
		get
		{
			return GameContext.Game.CurrentLocation as MissionBattleLocation;
		}
	}

	private void Start()
	{
		if (this.Location != null)
		{
			LazySingleton<CamerasFadeController>.Instance.FadeInOverlay(0f);
			this.Location.SetMultiwaveEnvironment(this.multiwaveEnvironment);
			MenuScreensController.Battle.ShowMissionMapScreen();
		}
	}
}
