/// <summary>
/// Switches between the BASE and FightingSquadPreview audio buses as the military-base camera moves
/// between anchors; after the first mapped anchor, one of the two is unmuted and the other muted.
/// </summary>
public sealed class MilitaryBaseSoundController : Singleton<MilitaryBaseSoundController>
{
    /// <summary>
    /// Starts as Bus.None, so the first mapped anchor always differs from it and applies its bus.
    /// </summary>
    private AudioKeys.Bus currentBus;

    public void PlayMusicClip(MilitaryBaseCameraAnchorId anchorId)
    {
        switch (anchorId)
        {
        case MilitaryBaseCameraAnchorId.BaseOverview:
        case MilitaryBaseCameraAnchorId.ReserveSoldierPreview:
        case MilitaryBaseCameraAnchorId.Workbench:
            {
                UpdateAudio(AudioKeys.Bus.BASE);
                break;
            }

        case MilitaryBaseCameraAnchorId.FightingSquadPreview:
        case MilitaryBaseCameraAnchorId.FighterPreview:
        case MilitaryBaseCameraAnchorId.RecruitmentCenter:
        case MilitaryBaseCameraAnchorId.RookiePreview:
            {
                UpdateAudio(AudioKeys.Bus.FightingSquadPreview);
                break;
            }

        default:
            {
                // An unknown anchor only logs, so the buses and currentBus stay as they were.
                Logger.LogError(string.Format("There is no camera anchor {0}.", anchorId), "UNGROUPED");
                break;
            }
        }
    }

    /// <summary>
    /// Acts only when the bus changes. For example, Workbench after BaseOverview makes no calls,
    /// while FighterPreview after BaseOverview mutes both buses and then unmutes
    /// FightingSquadPreview.
    /// </summary>
    private void UpdateAudio(AudioKeys.Bus bus)
    {
        if (currentBus != bus)
        {
            MuteAllBuses();
            PersistentGenericSingleton<AudioController>.Instance.MuteBus(bus, false);
            currentBus = bus;
        }
    }

    private void MuteAllBuses()
    {
        PersistentGenericSingleton<AudioController>.Instance.MuteBus(AudioKeys.Bus.BASE, true);
        PersistentGenericSingleton<AudioController>.Instance.MuteBus(AudioKeys.Bus.FightingSquadPreview, true);
    }
}
