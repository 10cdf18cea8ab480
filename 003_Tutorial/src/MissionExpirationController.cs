/*
 * When the current mission expires while its battle location is loaded, shows a confirmation
 * dialog offering a return to the command center. If the expiry arrives while soldiers are being
 * arranged or a battle is being visualized, the dialog waits until either of those finishes.
 */
using UnityEngine;

public class MissionExpirationController : MonoBehaviour
{
    private IMission mission;

    public MissionExpirationController()
    {

    }

    private bool IsMissionLocation
    {
        get
        {
            return GameContext.Game.CurrentLocation is MissionBattleLocation;
        }
    }

    private MissionBattleLocation MissionLocation
    {
        get
        {
            return (MissionBattleLocation)GameContext.Game.CurrentLocation;
        }
    }

    private BattleVisualizer BattleVisualizer
    {
        get
        {
            return Singleton<BattleVisualizer>.Instance;
        }
    }

    private void Awake()
    {
        // Outside a mission location, mission stays null. Every later use is guarded by the same
        // check.
        if (IsMissionLocation)
        {
            this.mission = this.MissionLocation.Mission;
        }
    }

    private void OnEnable()
    {
        if (IsMissionLocation)
        {
            this.mission.Expired += Mission_Expired;
        }
    }

    private void OnDisable()
    {
        if (IsMissionLocation)
        {
            this.mission.Expired -= Mission_Expired;
        }
    }

    private void Mission_Expired()
    {
        if (this.BattleVisualizer.IsBattleVisualizingInProgress || this.BattleVisualizer.IsSoldiersArrangementInProgress)
        {
            // Both events share one handler, which unsubscribes from both on its first call, so
            // the dialog appears only once.
            this.BattleVisualizer.SoldiersArranged += BattleVisualizer_VisualizationFinished;
            this.BattleVisualizer.BattleFinished += BattleVisualizer_VisualizationFinished;
        }
        else
        {
            this.LeaveMissionLocation();
        }
    }

    private void BattleVisualizer_VisualizationFinished()
    {
        this.BattleVisualizer.SoldiersArranged -= BattleVisualizer_VisualizationFinished;
        this.BattleVisualizer.BattleFinished -= BattleVisualizer_VisualizationFinished;

        this.LeaveMissionLocation();
    }

    private void LeaveMissionLocation()
    {
        var titleString = Loc.GetTranslation("Mission", "MissionExpiredTitle");
        var messageString = Loc.GetTranslation("Mission", "MissionExpiredMessage");
        // Confirming calls the location's GoToCommandCenter. Both texts come from the "Mission"
        // localization section.
        PopupManager.ShowActionConfirmationDialog(titleString, messageString, MissionLocation.GoToCommandCenter);
    }
}
