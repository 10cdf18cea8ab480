/*
 * Tracks which tutorial parts the player has completed in a local list. Update seeds the list from
 * progress data, and CompletePart extends it and also sends the completion to the server unless
 * tutorial debug mode is on. Completion and remaining parts are worked out by the tutorial
 * configuration against that list, so Update must run before any member that reads it.
 */
using System.Collections.Generic;
using System.Linq;
using Tutorial;

public sealed class PlayerTutorial : ITutorial {

    #region Fields

    private readonly ITutorialComponent tutorialComponent;
    private readonly ITutorialConfiguration cfg;
    private List<string> completedParts;

    #endregion

    #region Public Methods

    public PlayerTutorial(ITutorialComponent tutorialComponent, ITutorialConfiguration cfg) {
        this.tutorialComponent = tutorialComponent;
        this.cfg = cfg;
    }

    #endregion

    #region ITutorial Implementation

    public bool IsEnabled {
        get {
            return ScriptableSingleton<FeatureConfiguration>.Instance.IsTutorialEnabled;
        }
    }

    public bool IsCompleted {
        get {
            return cfg.IsCompleteSetOfTutorialParts(completedParts);
        }
    }

    public void Update(TutorialProgressData data) {
        // In debug mode the list starts empty, ignoring saved progress. Otherwise the incoming
        // list is copied, so later additions do not change data.
        completedParts = ScriptableSingleton<FeatureConfiguration>.Instance.IsTutorialDebugEnabled ? new List<string>() : new List<string>(data.CompletedParts);
    }

    public void CompletePart(string partId) {
        SendCompleteTutorialPartRequest(partId);
        SaveTutorialPart(partId);
        if (IsCompleted) {
            AnalyticLogger.LogTutorialCompleted();
        }
    }

    public IList<ITutorialPartData> GetPartsLeft() {
        return cfg.GetTutorialPartsExcept(completedParts);
    }

    public bool IsPartCompleted(string part) {
        return completedParts.Contains(part);
    }

    #endregion

    #region Private Methods

    private void SendCompleteTutorialPartRequest(string part) {
        if (!ScriptableSingleton<FeatureConfiguration>.Instance.IsTutorialDebugEnabled) {
            tutorialComponent.CompleteTutorialPart(part).Send();
        }
    }

    private void SaveTutorialPart(string part) {
        completedParts.Add(part);
    }

    #endregion
}
