/*
 * Base for military-base soldier previews: it pairs a disposition controller, which knows where
 * each soldier stands, with camera navigation bound to one anchor. Subclasses own the current
 * soldier through CurrentSoldier and SetCurrentSoldier. Switching updates the current soldier
 * first and then moves the camera to that soldier's preview pivot. ShowCurrent does the same move
 * but also keeps the camera focused on the soldier's look target. Every navigation ends by playing
 * the voice line for the soldier's class.
 */
using System.Collections.Generic;
using Dranera.Troopers.Common;
using UnityEngine;

public abstract class MilitaryBaseSoldiersPreview : ISoldiersPreview
{
    private readonly ISoldiersDispositionController soldiersDisposition;
    private readonly IMilitaryBaseCameraNavigation cameraNavigation;
    private readonly MilitaryBaseCameraAnchorId anchor;

    protected MilitaryBaseSoldiersPreview(ISoldiersDispositionController soldiersDisposition, 
        IMilitaryBaseCameraNavigation cameraNavigation, MilitaryBaseCameraAnchorId anchor)
    {
        this.soldiersDisposition = soldiersDisposition;
        this.cameraNavigation = cameraNavigation;
        this.anchor = anchor;
    }

    public abstract ISoldierPassport CurrentSoldier { get; }

    public IList<ISoldierPassport> SoldiersLine
    {
        get { return soldiersDisposition.SoldiersLine; }
    }

    /// <summary>
    /// Switching depends only on whether the camera can navigate right now; callers use this to
    /// refuse a switch while a camera move is in progress.
    /// </summary>
    public bool CanSwitchCurrentSoldier
    {
        get { return cameraNavigation.CanNavigate; }
    }

    protected ISoldiersDispositionController SoldiersDisposition
    {
        get { return soldiersDisposition; }
    }

    protected IMilitaryBaseCameraNavigation CameraManager
    {
        get { return cameraNavigation; }
    }

    /// <summary>
    /// The current soldier is changed before navigating, so any subclass side effects, such as
    /// synergy updates, happen before the camera moves and the voice plays.
    /// </summary>
    public void SwitchCurrentSoldier(ISoldierPassport soldierPassport)
    {
        SetCurrentSoldier(soldierPassport);
        NavigateToSoldier(soldierPassport, false);
    }

    public void ShowCurrent()
    {
        NavigateToSoldier(CurrentSoldier, true);
    }

    /// <summary>
    /// Returns without a target pivot; subclasses override this to return to a specific pivot.
    /// </summary>
    public virtual void HideCurrent()
    {
        CameraManager.Back(null);
    }

    protected abstract void SetCurrentSoldier(ISoldierPassport current);

    /// <summary>
    /// Looks up where the soldier stands and moves the camera forward to its preview pivot under
    /// this preview's anchor.
    /// </summary>
    private void NavigateToSoldier(ISoldierPassport soldierPassport, bool keepSoldierFocus)
    {
        SoldierDispositionInfo soldierDisposition = SoldiersDisposition.GetSoldierDisposition(soldierPassport);
        CameraNavigationOptionsSet optionsSet = GetCameraNavigationOptions(soldierDisposition, keepSoldierFocus);

        CameraManager.Forward(anchor, soldierDisposition.PreviewCamPivot, optionsSet);

        PlaySoldierVoice(soldierPassport);
    }

    /// <summary>
    /// With keepSoldierFocus the options carry the soldier's camera look target as a focus point;
    /// otherwise default options are used.
    /// </summary>
    private CameraNavigationOptionsSet GetCameraNavigationOptions(SoldierDispositionInfo soldierDisposition,
        bool keepSoldierFocus)
    {
        if (keepSoldierFocus)
        {
            Vector3 focusPoint = soldierDisposition.GetCameraLookTarget();
            return new CameraNavigationOptionsSet(focusPoint);
        }

        return new CameraNavigationOptionsSet();
    }

    /// <summary>
    /// The voice key is chosen by the soldier's class, so soldiers of the same class share a voice.
    /// </summary>
    private void PlaySoldierVoice(ISoldierPassport soldierPassport)
    {
        AudioKeys.UISfx voiceKey = AudioKeys.GetSoldierVoiceKey(soldierPassport.Signature.Class);
        PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(voiceKey);
    }
}
