// Stand-in for NGUI: UICenterOnChild, springs the scroll view so that the child nearest its centre is centred.
using UnityEngine;

/// <summary>
/// When enabled, finds the (active) child of its object nearest the centre of the panel's clipping region
/// and springs the panel so that child sits in the centre, along the axes its scroll view moves.
/// </summary>
public class UICenterOnChild : MonoBehaviour
{
    private const float SpringStrength = 8f;

    protected virtual void OnEnable()
    {
        Recenter();
    }

    private void Recenter()
    {
        UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
        if (panel == null)
        {
            return;
        }
        Transform panelTrans = panel.transform;
        Vector4 clip = panel.finalClipRegion;
        var centre = new Vector3(clip.x, clip.y);
        Transform closest = null;
        float closestDistance = float.MaxValue;
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeInHierarchy)
            {
                continue;
            }
            float distance = (panelTrans.InverseTransformPoint(child.position) - centre).sqrMagnitude;
            if (distance < closestDistance)
            {
                closestDistance = distance;
                closest = child;
            }
        }
        if (closest == null)
        {
            return;
        }
        Vector3 offset = panelTrans.InverseTransformPoint(closest.position) - centre;
        UIScrollView scrollView = panel.GetComponent<UIScrollView>();
        if (scrollView != null)
        {
            if (scrollView.movement == UIScrollView.Movement.Horizontal)
            {
                offset.y = 0f;
            }
            else if (scrollView.movement == UIScrollView.Movement.Vertical)
            {
                offset.x = 0f;
            }
        }
        offset.z = 0f;
        SpringPanel.Begin(panel.gameObject, panelTrans.localPosition - offset, SpringStrength);
    }
}
