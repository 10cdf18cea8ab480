/*
 * Plays the recruitment scene for one rookie and exposes it as a one-soldier disposition.
 * StartVisualization stores the passport, builds the avatar, starts the crate animation and
 * effects, and schedules the soldier reveal. When the reveal ends, tapping is enabled and
 * RecruitmentAnimationFinished fires, and a later tap raises SoldierSelected with the soldier and
 * camera pivots. rookiePassport marks an active visualization: HideSoldiers acts only while it is
 * set and then clears it. FinishVisualization also restores the music and stops the recruitment
 * sound.
 */
using System.Collections;
using UnityEngine;

public sealed class RookieVizualization : MonoBehaviour, ISoldiersDispositionController
{
    /// <summary>
    /// Seconds by which the idle particle systems are advanced when the visualization finishes.
    /// </summary>
    private const float VFX_VISIBLE_TIME = 7.0f;

    #region Main

    public event System.Action RecruitmentAnimationFinished;
    public event System.Action<SoldierDispositionInfo> SoldierSelected;

    [SerializeField]
    private SoldierAvatar recruitedSoldierAvatar = null;
    [SerializeField]
    private Animation crateCrashAnimation = null;
    [SerializeField]
    private Animation soldierRevealAnimation = null;
    [SerializeField]
    private TapInteractiveObject interaction = null;
    [SerializeField]
    private float soldierRevealDelay;
    [SerializeField]
    private Transform rookiePreviewCamPivot;
    [SerializeField]
    private ParticleSystem crateVfx;

    private ISoldierPassport rookiePassport;
    private GameObject explosionEffectObject;
    private GameObject idleEffectObject;

    private void Awake()
    {
        // Subscribed once for the component's lifetime; taps do nothing until EnableInteraction
        // runs.
        interaction.Tap += Interaction_Tap;
        DisableInteraction();
    }

    #endregion

    #region ISoldiersDispositionController implementation

    /// <summary>
    /// Returns a new array on each call: empty without a rookie, otherwise holding just the rookie.
    /// </summary>
    public System.Collections.Generic.IList<ISoldierPassport> SoldiersLine
    {
        get
        {
            if (rookiePassport == null)
            {
                return new ISoldierPassport[0];
            }

            return new ISoldierPassport[] { rookiePassport };
        }
    }

    /// <summary>
    /// Matches by Id and expects a rookie to be set; any other soldier gets null.
    /// </summary>
    public SoldierDispositionInfo GetSoldierDisposition(ISoldierPassport soldierPassport)
    {
        if (soldierPassport.Id == rookiePassport.Id)
        {
            PivotInfo soldierPivot = new PivotInfo(recruitedSoldierAvatar.transform, false);
            PivotInfo cameraPivot = new PivotInfo(rookiePreviewCamPivot, false);
            SoldierDispositionInfo slot = new SoldierDispositionInfo(rookiePassport, soldierPivot, cameraPivot);
            return slot;
        }

        return null;
    }

    public void ShowSoldiers()
    {
    }

    /// <summary>
    /// Also callable from the component's context menu in the Unity editor.
    /// </summary>
    [ContextMenu("Hide")]
    public void HideSoldiers()
    {
        if (rookiePassport != null)
        {
            // explosion effect destroying
            DestroySoldierRecruitVfx();

            // Stopping the coroutines cancels a pending reveal, so RecruitmentAnimationFinished is
            // not raised after hiding.
            StopAllCoroutines();
            HideCrate();
            HideSoldier();
            DisableInteraction();

            rookiePassport = null;
        }
    }

    public void StartVisualization(ISoldierPassport rookiePassport)
    {
        this.rookiePassport = rookiePassport;
        recruitedSoldierAvatar.BuildAvatar(rookiePassport.Signature);

        PlayAnimation();

        // Background playlists fade while the recruitment sound plays, and the reveal coroutine or
        // FinishVisualization fades them back.
        PersistentGenericSingleton<AudioController>.Instance.FadePlaylists(true);
        PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.UISfx.Recruitment);
    }

    public void FinishVisualization()
    {
        PersistentGenericSingleton<AudioController>.Instance.FadePlaylists(false);
        PersistentGenericSingleton<AudioController>.Instance.StopUISfx(AudioKeys.UISfx.Recruitment);

        HideSoldiers();
        StopIdleAnimations();
    }

    public void ShowRankUpEffect()
    {
        Singleton<SoldierVfxManager>.Instance.ShowFx(EffectType.RankUp, new PivotInfo(recruitedSoldierAvatar.transform, false), null);
        PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.UISfx.RankUp);
    }

    public void ShowLevelUpEffect()
    {
        Singleton<SoldierVfxManager>.Instance.ShowFx(EffectType.LevelUp, new PivotInfo(recruitedSoldierAvatar.transform, false), null);
        PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.UISfx.LevelUp);
    }

    public void EnableInteraction()
    {
        interaction.IsInteractive = true;
    }

    public void DisableInteraction()
    {
        interaction.IsInteractive = false;
    }

    #endregion

    #region Private rookie visualization

    /// <summary>
    /// Advances each child particle system by VFX_VISIBLE_TIME seconds through Simulate rather than
    /// calling Stop.
    /// </summary>
    private void StopIdleAnimations()
    {
        if (idleEffectObject != null)
        {
            ParticleSystem[] particleSystems = idleEffectObject.GetComponentsInChildren<ParticleSystem>();
            foreach (var particleSystem in particleSystems)
            {
                particleSystem.Simulate(VFX_VISIBLE_TIME);
            }
        }
    }

    private void StopExplosionAnimations()
    {
        if (explosionEffectObject != null)
        {
            ParticleSystem[] particleSystems = explosionEffectObject.GetComponentsInChildren<ParticleSystem>();
            foreach (var particleSystem in particleSystems)
            {
                particleSystem.Stop();
            }
        }
    }

    private void ShowCrate()
    {
        crateCrashAnimation.gameObject.SetActive(true);
        crateVfx.gameObject.SetActive(true);
    }

    private void HideCrate()
    {
        crateCrashAnimation.gameObject.SetActive(false);
        crateVfx.gameObject.SetActive(false);
    }

    private void ShowSoldier()
    {
        soldierRevealAnimation.gameObject.SetActive(true);
    }

    private void HideSoldier()
    {
        soldierRevealAnimation.gameObject.SetActive(false);
    }

    /// <summary>
    /// Crate and soldier start together, and the soldier part delays its own reveal by
    /// soldierRevealDelay.
    /// </summary>
    [ContextMenu("Show")]
    private void PlayAnimation()
    {
        PlayCrateAnimation();
        PlaySoldierAnimation();
    }

    private void PlayCrateAnimation()
    {
        ShowCrate();
        crateCrashAnimation.Play();
        crateVfx.Play();
    }

    private void PlaySoldierAnimation()
    {
        // Old effects are destroyed first so that repeated starts do not stack explosion and idle
        // objects.
        DestroySoldierRecruitVfx();

        CreateSoldierRecruitVfx();

        ShowSoldier();

        // Sampling frame 0 while the soldier is active applies the reveal's first pose, so the
        // soldier already holds it when shown again after the delay.
        soldierRevealAnimation.Sample(0);
        HideSoldier();
        StartCoroutine(SoldierRevealAnimationCoroutine(soldierRevealDelay));
    }

    private IEnumerator SoldierRevealAnimationCoroutine(float delay)
    {
        // Taps stay off until the reveal has played through.
        DisableInteraction();
        yield return new WaitForSeconds(delay);

        ShowSoldier();
        soldierRevealAnimation.Play();

        // Polls every frame until the reveal clip stops playing, then hands control back to the
        // caller through the event.
        while (soldierRevealAnimation.isPlaying)
        {
            yield return null;
        }
        PersistentGenericSingleton<AudioController>.Instance.FadePlaylists(false);
        EnableInteraction();
        OnRecruitmentAnimationFinished();
    }

    private void CreateSoldierRecruitVfx()
    {
        // The prefab path is built from the rookie's rarity name, so each rarity needs both an
        // Explosion and an Idle prefab under Effects/Recruitment.
        GameObject effectPrefab = GetResourceHelper().LoadPrefab(string.Format("Effects/Recruitment/{0}Explosion", rookiePassport.Rarity));
        explosionEffectObject = (GameObject)Instantiate(effectPrefab);
        explosionEffectObject.transform.SetParent(transform);
        explosionEffectObject.transform.Reset();

        GameObject idleEffectPrefab = GetResourceHelper().LoadPrefab(string.Format("Effects/Recruitment/{0}Idle", rookiePassport.Rarity));
        idleEffectObject = (GameObject)Instantiate(idleEffectPrefab);
        idleEffectObject.transform.SetParent(transform);
        idleEffectObject.transform.Reset();
    }

    private void DestroySoldierRecruitVfx()
    {
        if (explosionEffectObject)
        {
            Destroy(explosionEffectObject);
        }

        if (idleEffectObject)
        {
            Destroy(idleEffectObject);
        }
    }

    private IResourceHelper GetResourceHelper()
    {
        IResourceHelper resourceHelper = new ResourcesHelper(false, false);
        return resourceHelper;
    }

    private void OnRecruitmentAnimationFinished()
    {
        if (RecruitmentAnimationFinished != null)
        {
            RecruitmentAnimationFinished();
        }
    }

    #endregion

    #region interaction handling

    private void Interaction_Tap(ObjectInteractionEventArgs e)
    {
        // Taps with no active rookie are ignored.
        if (rookiePassport != null)
        {
            // Builds the same soldier and camera pivots as GetSoldierDisposition, so both routes
            // describe the rookie the same way.
            PivotInfo soldierPivot = new PivotInfo(recruitedSoldierAvatar.transform, false);
            PivotInfo cameraPivot = new PivotInfo(rookiePreviewCamPivot, false);

            SoldierDispositionInfo slot = new SoldierDispositionInfo(rookiePassport, soldierPivot, cameraPivot);
            OnSoldierSelected(slot);
        }
    }

    private void OnSoldierSelected(SoldierDispositionInfo slot)
    {
        if (SoldierSelected != null)
        {
            SoldierSelected(slot);
        }
    }

    #endregion
}
