/*
 * Reports the build version; GetBuildVersion always returns an empty string.
 */
using UnityEngine;

public class BuildVersionProvider : MonoBehaviour
{
    public static string GetBuildVersion()
    {
        return string.Empty;
    }
}
