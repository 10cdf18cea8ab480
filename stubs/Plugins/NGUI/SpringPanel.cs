// Stand-in for NGUI: SpringPanel, springs a scrolled panel to a position over frames.
using UnityEngine;

/// <summary>
/// Moves the panel on its object toward a local position over frames, faster the higher the strength,
/// keeping its clipping region in place (as scrolling does); at the target it stops.
/// </summary>
public class SpringPanel : MonoBehaviour
{
    private Vector3 mTarget = Vector3.zero;

    public float strength = 10f;

    private UIPanel mPanel;

    /// <summary>Starts (or retargets) the spring of the panel on the object.</summary>
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null)
        {
            sp = go.AddComponent<SpringPanel>();
        }
        sp.mTarget = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }

    protected virtual void Update()
    {
        if (mPanel == null)
        {
            mPanel = GetComponent<UIPanel>();
        }
        Vector3 before = transform.localPosition;
        float step = 1f - (float)System.Math.Exp(-strength * Time.deltaTime);
        Vector3 after = Vector3.Lerp(before, mTarget, step);
        bool arrived = (after - mTarget).sqrMagnitude < 0.01f;
        if (arrived)
        {
            after = mTarget;
        }
        Move(after - before);
        if (arrived)
        {
            enabled = false;
        }
    }

    private void Move(Vector3 offset)
    {
        transform.localPosition += offset;
        if (mPanel != null)
        {
            Vector2 clipOffset = mPanel.clipOffset;
            mPanel.clipOffset = new Vector2(clipOffset.x - offset.x, clipOffset.y - offset.y);
        }
    }
}
