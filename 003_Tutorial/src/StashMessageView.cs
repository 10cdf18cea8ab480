/*
 * Activates exactly one of the success and caution messages, depending on whether the mission can
 * be left safely.
 */
using UnityEngine;

/// <summary>
/// Stash Message View
/// </summary>
public class StashMessageView : MonoBehaviour {
    [SerializeField] GameObject cautionMessageRoot;
    [SerializeField] GameObject successMessageRoot;

    public void ShowMessage(bool canLeaveMissionSafety) {
        successMessageRoot.SetActive(canLeaveMissionSafety);
        cautionMessageRoot.SetActive(!canLeaveMissionSafety);
    }
}
