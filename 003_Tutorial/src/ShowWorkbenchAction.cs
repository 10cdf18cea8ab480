/*
 * Takes the player to the workbench. If a MilitaryBaseCameraManager instance exists, it hides
 * popups and the current screen, moves the camera to the workbench anchor, waits 0.3 s, shows the
 * workbench screen and raises Finished. Otherwise it raises Finished at once, so subscribers are
 * notified on either path.
 */
using Dranera.Unity;
using UnityEngine;

public class ShowWorkbenchAction
{
    private const float WORKBENCH_SCREEN_SHOW_DELAY = 0.3f;

    public event System.Action Finished;

    public void Execute()
    {
        var cameraManagerInstance = Singleton<MilitaryBaseCameraManager>.Instance;
        // The camera manager singleton existing is the only test used for whether the base is
        // loaded.
        bool isBaseLoaded = cameraManagerInstance != null;

        if (isBaseLoaded)
        {
            ShowWorkbench();
        }
        else
        {
            OnFinished();
        }
    }

    private void ShowWorkbench()
    {
        
        ExecutingAction[] actions = new ExecutingAction[]
        {
            new FunctionalityAction(PopupManager.HideActivePopups),
            new FunctionalityAction(MenuScreensController.HideCurrentScreen),
            new FunctionalityAction(() => Singleton<MilitaryBaseCameraManager>.Instance.Forward(MilitaryBaseCameraAnchorId.Workbench, null)),
            new WaitForSecondsAction(WORKBENCH_SCREEN_SHOW_DELAY),
            new FunctionalityAction(MenuScreensController.MilitaryBase.ShowWorkbench), 
            new FunctionalityAction(OnFinished)
        };
        
        // The steps run in array order; the wait lets the camera move before the workbench screen
        // opens.
        ExecutingAction.ExecuteSequence(actions);
    }

    private void OnFinished()
    {
        // The delegate is copied to a local first, so an unsubscribe between the null check and
        // the call cannot make it null.
        var handler = Finished;
        if (handler != null)
            handler();
    }
}
