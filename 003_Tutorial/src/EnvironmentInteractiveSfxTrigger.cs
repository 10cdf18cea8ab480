/*
 * Plays the inherited environment SFX whenever the required TapInteractiveObject raises Tap; Start
 * subscribes the handler and nothing here unsubscribes it.
 */
using UnityEngine;

[RequireComponent(typeof(TapInteractiveObject))]
public sealed class EnvironmentInteractiveSfxTrigger : EnvironmentSfxTrigger
{
    void Start()
    {
        TapInteractiveObject tapObject = GetComponent<TapInteractiveObject>();

        tapObject.Tap += Controller_Tap;
    }

    private void Controller_Tap(ObjectInteractionEventArgs e)
    {
        PlaySFX();
    }
}
