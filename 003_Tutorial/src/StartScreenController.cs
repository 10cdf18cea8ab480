/*
 * Runs the start screen's login flow. On Start it subscribes to game and authorization events,
 * shows the loading screen and starts server communication. Once communication is initialized it
 * logs in. A successful login loads the shop's purchase list and enters the military base, while a
 * PlayerNotFound failure sends the player to registration. The handlers are removed again on
 * destroy.
 */
using UnityEngine;

public sealed class StartScreenController : MonoBehaviour
{
    private Game Game
    {
        get
        {
            return GameContext.Game;
        }
    }

    private UnauthorizedLocation Location
    {
        get
        {
            // The as cast yields null when the current location is not an UnauthorizedLocation,
            // and StartGame and the registration path both call through this property.
            return Game.CurrentLocation as UnauthorizedLocation;
        }
    }

    private AuthorizationController AuthorizationController
    {
        get
        {
            return Game.AuthorizationController;
        }
    }

    private void Start()
    {
        // Subscribing before InitializeCommunicationWithServer keeps the initialized event from
        // being missed if it fires during that call.
        AddEventHandlers();

        PersistentGenericSingleton<LoadingScreen>.Instance.Show();

        Game.InitializeCommunicationWithServer();
    }

    private void OnDestroy()
    {
        RemoveEventHandlers();
    }

    private void StartGame()
    {
        Game.Shop.LoadPurchasesList();
        Location.EnterMilitaryBase();
    }

    private void AddEventHandlers()
    {
        Game.CommunicationInitialized += Game_CommunicationInitialized;
        AuthorizationController.LoginSucceeded += AuthorizationController_LoginSucceeded;
        AuthorizationController.LoginFailed += AuthorizationController_LoginFailed;
    }

    private void RemoveEventHandlers()
    {
        Game.CommunicationInitialized -= Game_CommunicationInitialized;
        AuthorizationController.LoginSucceeded -= AuthorizationController_LoginSucceeded;
        AuthorizationController.LoginFailed -= AuthorizationController_LoginFailed;
    }

    private void StartAuthorization()
    {
        AuthorizationController.Login();
    }

    private void AuthorizationController_LoginSucceeded(LoginSucceededEventArgs e)
    {
        StartGame();
    }

    private void AuthorizationController_LoginFailed(AuthorizationResponseErrorEventArgs e)
    {
        // Other failure reasons get no handling in this controller.
        if (e.FailureReason == AuthorizationFailureReason.PlayerNotFound)
        {
            Location.EnterRegistration();
        }
    }

    private void Game_CommunicationInitialized()
    {
        StartAuthorization();
    }
}
