using System;
using Dranera.PocketStrike;
using Dranera.Troopers.Client;
using UnityEngine;

/// <summary>
/// Fills one leaderboard row from a player's arena stats and reports clicks on it with that
/// player's id. Setup stores the stats, writes the position, name, level, points, wins and battle
/// count, tints the background while keeping its alpha, and renames the object by its index.
/// OnClick has no caller in this code; NGUI's event system invokes methods by that name through
/// messages.
/// </summary>
public class LeaderboardItemView : MonoBehaviour
{
    public event Action<string> Clicked;

    [SerializeField]
    private UILabel indexLabel;
    [SerializeField]
    private UILabel nameLabel;
    [SerializeField]
    private UILabel levelLabel;
    [SerializeField]
    private UILabel pointsLabel;
    [SerializeField]
    private UILabel winsLabel;
    [SerializeField]
    private UILabel battlesLabel;
    [SerializeField]
    private UIWidget backgroundWidget;

    /// <summary>
    /// Kept so that a click can report the id of the player shown in this row.
    /// </summary>
    private Dranera.Troopers.Common.ArenaPlayerStats stats;

    public void Setup(Dranera.Troopers.Common.ArenaPlayerStats stats, int index, Color backColor)
    {
        this.stats = stats;
        GameConfigProvider gameConfigProvider = new GameConfigProvider();

        // index is 0-based, so the first row displays 1.
        indexLabel.text = (index + 1).ToString();
        nameLabel.text = stats.PlayerName;
        // The level computed from experience is shown plus one, so a computed 0 displays as 1.
        levelLabel.text = (gameConfigProvider.PlayerConfiguration.GetLevel(stats.PlayerExperience) + 1).ToString();
        pointsLabel.text = stats.Scores.ToString();
        winsLabel.text = stats.BattlesWon.ToString();
        battlesLabel.text = stats.BattlesCount.ToString();

        backgroundWidget.SetColorAndSaveAlpha(backColor);

        // D3 pads the 0-based index to three digits, e.g. index 7 gives "007" followed by the
        // player name.
        this.name = string.Format("{0} {1}", index.ToString("D3"), stats.PlayerName);
    }

    private void OnClick()
    {
        if (Clicked != null)
        {
            Clicked(this.stats.PlayerId);
        }
    }
}
