/*
 * Plays the lead-in to a battle found at a checkpoint, as one ExecutingAction sequence. Input is
 * turned off, the player chip turns along the path, and the battle-start sound plays. After a 0.5
 * s pause the overlay fades in over 0.4 s, then input comes back, Visualized is raised and the
 * battle starts on the current location. executionProcess holds the running sequence so Stop can
 * break it and skip the steps that have not run yet.
 */
using Dranera.Unity;

public sealed class BattleCheckpointExploreVisualization : CheckpointExploreVisualization
{
    private const float START_BATTLE_DELAY = 0.5f;
    private const float FADE_IN_DURATION = 0.4f;

    private readonly CamerasFadeController fadeController;
    private readonly BattleContext battleContext;
    private readonly IMissionMapChipMovement playerChip;
    private readonly CheckpointExplorationPath path;

    /// <summary>
    /// Running sequence from Start; null before Start and after Stop.
    /// </summary>
    private ExecutingAction executionProcess;

    public BattleCheckpointExploreVisualization(CamerasFadeController fadeController, IMissionMapChipMovement playerChip, BattleExplorationData data, CheckpointExplorationPath path)
    {
        this.fadeController = fadeController;
        this.playerChip = playerChip;
        this.path = path;
        battleContext = data.BattleContext;
    }

    public override void Start()
    {
        StartBattleDelayed();
    }

    public override void Stop()
    {
        if (executionProcess != null)
        {
            executionProcess.Break();
            executionProcess = null;
        }
    }

    private void StartBattleDelayed()
    {
        // Each wait matches the step before it: the 0.4 s wait after FadeIn uses the same constant
        // as the fade itself, so input returns and the battle starts only once the fade has had
        // its full time, about 0.9 s after Start.
        var actions = new ExecutingAction[]
        {
            new FunctionalityAction(DisableInput),
            new FunctionalityAction(RotatePlayerChipToEnemy),
            new FunctionalityAction(PlayBattleStartSfx),
            new WaitForSecondsAction(START_BATTLE_DELAY),
            new FunctionalityAction(FadeIn),
            new WaitForSecondsAction(FADE_IN_DURATION),
            new FunctionalityAction(EnableInput),
            new FunctionalityAction(OnVisualized),
            new FunctionalityAction(StartBattle)
        };

        executionProcess = ExecutingAction.ExecuteSequence(actions);
    }

    private void FadeIn()
    {
        // The length passed here is FADE_IN_DURATION, which the sequence also waits on right after
        // this step.
        fadeController.FadeInOverlay(FADE_IN_DURATION);
    }

    private void StartBattle()
    {
        // The cast throws InvalidCastException if the current location is not a
        // MissionBattleLocation.
        var location = (MissionBattleLocation)GameContext.Game.CurrentLocation;
        location.StartBattle(battleContext);
    }

    private void PlayBattleStartSfx()
    {
        PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.UISfx.BattleStart);
    }

    private void EnableInput()
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.EnableInput();
    }

    private void DisableInput()
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.DisableInput();
    }

    private void RotatePlayerChipToEnemy()
    {
        playerChip.LookAtPath(path);
    }
}
