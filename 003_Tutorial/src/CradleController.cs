/*
 * Records when the app loses focus and, when focus returns, restores timing and may reload the
 * game's state. On a device it stops slow motion, resets the speed multiplier unless a battle is
 * being visualized, and on Android queues the resume popup over the battle visualization screen.
 * Then, in every build, it refreshes game state if four things hold: relogin is enabled, no
 * authorization is running, a scene other than Start is loaded, and more than 150 seconds have
 * passed since focus was lost.
 */
using System;
using System.Collections;
using Dranera.Troopers.Common.Communication.Authorization;
using Dranera.Troopers.Common.Simulation.Battles;
using Dranera.Troopers.Communication.PhotonRealtime;
using UnityEngine;

public class CradleController : PersistentGenericSingleton<CradleController>
{
    private const double SESSION_END_SECONDS = 150d;

    private bool isReloginAfterCradle = true;
    /// <summary>
    /// Before any focus loss this holds DateTime.MinValue, so IsSessionEnded reports true on the
    /// first focus gain.
    /// </summary>
    private DateTime timeApplicationWentToCradle = DateTime.MinValue;

    private AuthorizationController AuthorizationController
    {
        get
        {
            return GameContext.Game.AuthorizationController;
        }
    }

    private void Start()
    {
        gameObject.hideFlags = HideFlags.HideInHierarchy;
    }

    protected void OnApplicationFocus(bool focus)
    {
        bool isPause = !focus;
        Logger.Log(string.Format("OnApplicationFocus: is paused {0}; Need to reset game state: {1}", isPause, isReloginAfterCradle));
        if (isPause)
        {
            timeApplicationWentToCradle = ServerTime.UtcNow;
            return;
        }

        if (!Application.isEditor)
        {
            ResetTimeScale();
            RunSpecificResumeBehaviour();
        }

        RefreshGameState();
    }

    public void SetIsReloginAfterCradle(bool isReloginAfterCradle)
    {
        this.isReloginAfterCradle = isReloginAfterCradle;
    }

    private void RunSpecificResumeBehaviour()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }

        bool isBattleVisualizationScreen = MenuScreensController.IsCurrentScreen<BattleVisualizationScreen>();
        if (isBattleVisualizationScreen)
        {
            StartCoroutine(ShowResumePopupCoroutine());            
        }
    }

    private IEnumerator ShowResumePopupCoroutine()
    {
        // The popup is shown one frame after focus returns rather than inside the focus callback.
        yield return null;
        PersistentGenericSingleton<CommonPopupManager>.Instance.ShowPopupResumeGame();
    }

    private bool IsGameScene()
    {
        bool isGameScene = PersistentGenericSingleton<SceneLoadingController>.Instance.LoadedScene != Scene.Start;
        return isGameScene;
    }

    private bool IsSessionEnded()
    {
        // Example: focus lost at second 0 and regained at second 151 gives 151 > 150, so the
        // session has ended; exactly 150 seconds does not.
        return (ServerTime.UtcNow - timeApplicationWentToCradle).TotalSeconds > SESSION_END_SECONDS;
    }

    private void ResetTimeScale()
    {
        TimeScaleController timeScaleController = PersistentGenericSingleton<TimeScaleController>.Instance;
        // The Unity object test also treats a destroyed controller as absent.
        if (timeScaleController && timeScaleController.IsInSlowMotion)
        {
            timeScaleController.StopSlowMotion();
        }

        // Speed is left alone while a battle visualization is playing, so resuming does not change
        // its pace.
        if (!BattleVisualizer.Instance || !BattleVisualizer.Instance.IsBattleVisualizingInProgress)
        {
            PersistentGenericSingleton<TimeScaleController>.Instance.ResetSpeedMultiplier();
        }
    }

    private void RefreshGameState()
    {
        bool isAuthorizationInProgresss = AuthorizationController.IsAuthorizationInProgress;
        bool isGameScene = IsGameScene();
        bool isSessionEnded = IsSessionEnded();
        if (isReloginAfterCradle && !isAuthorizationInProgresss && isGameScene && isSessionEnded)
        {
            GameContext.Game.RefreshState();
        }
    }
}
