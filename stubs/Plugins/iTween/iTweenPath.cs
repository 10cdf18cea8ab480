// Stand-in for iTween: iTweenPath, a named list of points for iTween's path moves.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A path of points, by name, for iTween to move along.
/// </summary>
public class iTweenPath : MonoBehaviour
{
    public string pathName = string.Empty;

    public List<Vector3> nodes = new List<Vector3>();
}
