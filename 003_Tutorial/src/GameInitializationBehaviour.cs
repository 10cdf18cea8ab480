/*
 * Plays the startup splash and loads the Start scene once initialization is done. The logo shows
 * for 2 seconds and fades out over 0.5, then the splash fades in over 0.5; each step starts from
 * the previous tween's finish callback. After the fade-in it waits two end-of-frame points, then
 * checks every frame until the GameComponentsInitializer reports initialized. Meanwhile a loading
 * label cycles its dots every 0.5 seconds.
 */
using System.Collections;
using Dranera.Unity.Common.Core;
using UnityEngine;
using UnityEngine.SceneManagement;

public sealed class GameInitializationBehaviour : MonoBehaviour
{
    private const float DOTS_INTERVAL = 0.5f;
    private const float FADE_INTERVAL = 0.5f;
    private const float SHOW_TIME = 2f;

    [SerializeField]
    private GameComponentsInitializer gameInitializer;

    [SerializeField]
    private UILabel loadingLabel;

    [SerializeField]
    private UIWidget splashWidget;

    [SerializeField]
    private UIWidget logoWidget;

    private void Start()
    {
        if (!Application.isEditor)
        {
            BugReporter.Initialize();
        }

        StartCoroutine(StartSplashSequence());
    }

    private static void LoadStartScene()
    {
        // The scene is loaded by the Start enum member's name, so that name must match the scene's
        // name.
        SceneManager.LoadScene(Scene.Start.ToString());
    }

    private IEnumerator StartSplashSequence()
    {
        splashWidget.alpha = 0.0f;
        logoWidget.alpha = 1.0f;

        yield return new WaitForSeconds(SHOW_TIME);

        NGUITools.SetActiveChildren(gameObject, true);
        var logoFadeOutTween = TweenAlpha.Begin(logoWidget.gameObject, FADE_INTERVAL, 0.0f);
        // EventDelegate.Set replaces any handlers already on the tween's finish list.
        EventDelegate.Set(logoFadeOutTween.onFinished, OnLogoFadeOutFinished);
        NGUITools.SetActiveChildren(gameObject, true);
        StartCoroutine(LoadingDotsCoroutine());
    }

    private void OnLogoFadeOutFinished()
    {
        var splashFadeInTween = TweenAlpha.Begin(splashWidget.gameObject, FADE_INTERVAL, 1f);
        EventDelegate.Set(splashFadeInTween.onFinished, OnSplashFadeInFinished);
    }

    private void OnSplashFadeInFinished()
    {
        StartCoroutine(LoadStartSceneCoroutine());
    }

    private IEnumerator LoadStartSceneCoroutine()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        while (!gameInitializer.IsInitialized)
        {
            yield return null;
        }

        LoadStartScene();
    }

    private IEnumerator LoadingDotsCoroutine()
    {
        while (true)
        {
            // Example: "Loading" becomes "Loading.", "Loading..", "Loading...", then "Loading"
            // again once the dots are removed, one step per half second.
            if (!loadingLabel.text.EndsWith("..."))
            {
                loadingLabel.text += ".";
            }
            else
            {
                loadingLabel.text = loadingLabel.text.Replace("...", string.Empty);
            }

            yield return new WaitForSeconds(DOTS_INTERVAL);
        }
    }
}
