/*
 * Loads a Scene and shows or hides the loading screen, with a SceneLoaded event.
 */
using System;

public interface ISceneLoadingController {
	event Action SceneLoaded;
	void LoadScene(Scene scene);
	void ShowLoadingScreen();
	void HideLoadingScreen();
}
