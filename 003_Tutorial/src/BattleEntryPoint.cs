/*
 * While the battle scene object lives, it hides the current menu screen whenever the game
 * announces a location change, and it unsubscribes on destroy.
 */
using UnityEngine;

public sealed class BattleEntryPoint : MonoBehaviour
{
    private void Awake()
    {
        GameContext.Game.LocationWillChanged += Game_LocationWillChanged;
    }

    private void OnDestroy()
    {
        GameContext.Game.LocationWillChanged -= Game_LocationWillChanged;
    }

    private void Game_LocationWillChanged()
    {
        MenuScreensController.HideCurrentScreen();
    }
}
