/*
 * Shows one military-base menu screen, chosen in the Inspector, when its anchor asks for it.
 * ShowScreen maps the serialized enum value to the matching MenuScreensController call.
 */
using Dranera.Utils.Unity.Editor;
using UnityEngine;

public sealed class CameraAnchorDefaultScreen : MonoBehaviour
{
    private enum Screen
    {
        BaseOverview,
        FightingSquadPreview,
        Workbench,
        Recruitment,
    }

    [SerializeField]
    [FieldName("Base overview screen")]
    private Screen screenToShow;

    public void ShowScreen()
    {
        // A value outside the four listed cases shows nothing.
        switch (screenToShow)
        {
            case Screen.BaseOverview:
                MenuScreensController.MilitaryBase.ShowBaseOverview();
                break;

            case Screen.FightingSquadPreview:
                // The squad preview needs data, so the player's PvE fighting squad is read from
                // the game context at the moment the screen is shown.
                PvEFightingSquad fightingSquad = GameContext.Game.Player.PvEProgress.FightingSquad;
                MenuScreensController.MilitaryBase.ShowPvEBattleSquadPreview(fightingSquad);
                break;

            case Screen.Workbench:
                MenuScreensController.MilitaryBase.ShowWorkbench();
                break;

            case Screen.Recruitment:
                MenuScreensController.MilitaryBase.ShowRecruitment();
                break;
        }
    }
}
