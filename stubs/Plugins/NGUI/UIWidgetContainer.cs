// Stand-in for NGUI: UIWidgetContainer, the base of scripts that hold widgets.
using UnityEngine;

/// <summary>
/// The base of scripts that hold and arrange widgets (grids, tables, bars, toggles).
/// </summary>
public abstract class UIWidgetContainer : MonoBehaviour
{
}
