/*
 * On Start, picks the mission map background material that the environment settings give for the
 * currently loaded scene. It then assigns that material to the background renderer.
 */
using UnityEngine;

public sealed class MissionMapBackground : MonoBehaviour
{
	[Tooltip("Settings for battle location environment.")]
	[SerializeField]
	private BattleLocationEnvironmentSettings battleLocationEnvironmentSettings;

	[Tooltip("Mission map backgroind renderer.")]
	[SerializeField]
	private Renderer backgroundRenderer;

	private void Start()
	{
		var backgroundMaterial = battleLocationEnvironmentSettings.GetMissionMapBackgroundMaterial(PersistentGenericSingleton<SceneLoadingController>.Instance.LoadedScene);
		backgroundRenderer.material = backgroundMaterial;
	}
}
