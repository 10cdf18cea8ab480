using System;
using System.Text;
using Dranera.Unity.Common.Core;
using UnityEngine;

/// <summary>
/// Opens the device's mail app with an issue report to the game's feedback address (the game
/// config's feedback link): the player, the client version and the device, for the player to
/// describe the issue and send.
/// </summary>
public sealed class IssueEmailReporter : PersistentGenericSingleton<IssueEmailReporter>
{
    private const string SUBJECT_FORMAT = "Issue report, client {0}";

    public void SendEmailReport()
    {
        var links = new GameConfigProvider().LinksConfig;
        var feedbackAddress = links == null ? null : links.Feedback;
        if (string.IsNullOrEmpty(feedbackAddress))
        {
            Logger.LogWarning("No feedback address in the game configuration: the issue report is not sent.");
            return;
        }

        var version = ConfigurationManager<AppConfiguration>.Configuration.Version;
        var subject = string.Format(SUBJECT_FORMAT, version);
        var url = string.Format("mailto:{0}?subject={1}&body={2}", feedbackAddress, Uri.EscapeDataString(subject), Uri.EscapeDataString(CreateReportBody(version)));
        Application.OpenURL(url);
    }

    private static string CreateReportBody(string version)
    {
        var body = new StringBuilder();
        body.AppendLine();
        body.AppendLine();
        body.AppendLine("----------");
        var game = GameContext.Game;
        if (game != null && game.Player != null && game.Player.Identity != null)
        {
            body.AppendLine(string.Format("Player: {0} ({1})", game.Player.Identity.Name, game.Player.Identity.GameId));
        }

        body.AppendLine(string.Format("Client version: {0}", version));
        body.AppendLine(string.Format("Device: {0}, {1}", SystemInfo.deviceModel, SystemInfo.operatingSystem));
        body.AppendLine(string.Format("Device id: {0}", DeviceIdentity.GetDeviceId()));
        return body.ToString();
    }
}
