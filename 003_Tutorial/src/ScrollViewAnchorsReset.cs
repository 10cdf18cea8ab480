/*
 * Clears the panel's NGUI anchors two frames after StartRemoveAnchors is called, then sets
 * AreAnchorsRemoved for callers to poll.
 */
using System.Collections;
using UnityEngine;

public sealed class ScrollViewAnchorsReset : MonoBehaviour
{
    [Tooltip("Panel visualizing the scroll view.")]
    [SerializeField]
    private UIPanel panel;

    public bool AreAnchorsRemoved { get; private set; }

    public void StartRemoveAnchors()
    {
        StartCoroutine(WaitAndRemoveAnchors());
    }

    private IEnumerator WaitAndRemoveAnchors()
    {
        // Two frames let the anchors place the panel before they are removed.
        yield return null;
        yield return null;
        panel.RemoveAnchors();
        this.AreAnchorsRemoved = true;
    }
}
