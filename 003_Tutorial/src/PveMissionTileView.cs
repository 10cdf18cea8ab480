/*
 * Tile for one campaign mission. Initialize stores the mission and the campaign type, then sets
 * the localized name, a background chosen from the mission key and type that is greyed when the
 * mission is unavailable, and the status sprite. UpdateMissionStatus refreshes only the sprite
 * from the stored mission, and a click raises Click with that mission.
 */
using System;

using UnityEngine;

using Dranera.Troopers.Common;

public class PveMissionTileView : MonoBehaviour
{
    [SerializeField]
    private UILabel missionNameLabel;

    [SerializeField]
    private UISprite progressSprite;

    [SerializeField]
    private UITexture backgroundTexture;

    private CampaignMission mission;

    private CampaignType type;

    public event Action<CampaignMission> Click;

    public bool IsAvailable { get { return mission.IsAvailable; } }

    private void Awake()
    {
        // A material per tile, so the _Grayscale value stays local to this tile.
        backgroundTexture.material = new Material(
           Shader.Find("Unlit/Transparent Colored Grayscale Round Corners"));
    }

    public void Initialize(CampaignMission mission, CampaignType type)
    {
        this.mission = mission;
        this.type = type;
        missionNameLabel.text = Loc.GetTranslation("ScenariosScreen", mission.Name);
        SetBackground();
        SetMissionProgress(mission.Status);
    }

    public void UpdateMissionStatus()
    {
        // Does nothing before the first Initialize.
        if (mission != null)
        {
            SetMissionProgress(mission.Status);
        }
    }

    #region Private

    private void SetBackground()
    {
        var missionKey = mission.MissionKey;
        backgroundTexture.mainTexture = LoadBackgroundTexture(CampaignProgressUtils.GetMissionBackground(
            missionKey.CampaignId,
            missionKey.MissionId,
            type,
            missionKey.Difficulty));
        // Grayscale is 0 for an available mission and 1 otherwise.
        backgroundTexture.material.SetFloat("_Grayscale", mission.IsAvailable ? 0 : 1);
    }

    private Texture LoadBackgroundTexture(string textureName)
    {
        var resourcesHelper = new ResourcesHelper(false, false);
        var tex = (Texture2D)resourcesHelper.LoadTexture(string.Format("UI/MissionBackgrounds/{0}.png", textureName));
        return tex;
    }

    private void SetMissionProgress(MissionStatus status)
    {
        var spriteName = CampaignProgressUtils.GetSpriteName(status);
        progressSprite.TrySetSpritePicture(spriteName);
    }

    #region Event triggering

    private void OnClick()
    {
        OnTileClick();
    }

    private void OnTileClick()
    {
        if (Click != null)
        {
            Click(mission);
        }
    }

    #endregion

    #endregion
}
