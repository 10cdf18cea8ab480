/*
 * Opens the workbench screen when its object is tapped, but only while the base overview screen is
 * current. Awake replaces the serialized field with the TapInteractiveObject on the same game
 * object and throws if there is none, so this component must sit beside one.
 */
using UnityEngine;

/// <summary>
/// Workbench game object interaction.
/// </summary>
public sealed class WorkbenchInteraction : MonoBehaviour
{
    private const float SCREEN_SHOW_DELAY = 0.3f;

    [Tooltip("Object tracking input on the workbench game object.")]
    [SerializeField]
    private TapInteractiveObject interactiveObject;

    private void Awake()
    {
        interactiveObject = GetComponent<TapInteractiveObject>();
        if (interactiveObject == null)
        {
            throw new MissingComponentException(name + " No InteractiveObject component attached to the WorkbenchInteraction component.");
        }

        interactiveObject.Tap += InteractiveObject_Tap;
    }

    private void ShowWorkbenchScreen()
    {
        var showWorkbenchAction = new ShowWorkbenchAction();
        showWorkbenchAction.Execute();
    }

    private void InteractiveObject_Tap(ObjectInteractionEventArgs e)
    {
        if (MenuScreensController.IsCurrentScreen<BaseOverviewScreen>())
        {
            ShowWorkbenchScreen();
        }
    }
}
