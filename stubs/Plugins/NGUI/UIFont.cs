// Stand-in for NGUI: UIFont, a bitmap font asset that a label can be set to.
using UnityEngine;

/// <summary>
/// A bitmap font asset; a label keeps the one it is set to.
/// </summary>
public class UIFont : MonoBehaviour
{
}
