using System;

using UnityEngine;

/// <summary>
/// Class representing affine function's parameters.
/// </summary>
[Serializable]
public sealed class AffineFunctionParams
{
    /// <summary>
    /// The value offset.
    /// </summary>
    [SerializeField]
    private float valueOffset;

    /// <summary>
    /// The value scale.
    /// </summary>
    [SerializeField]
    private float valueScale = 1f;

    /// <summary>
    /// Gets linear function parameters.
    /// </summary>
    /// <value>Linear function parameters.</value>
    public static AffineFunctionParams Linear
    {
        get
        {
            // Returns a new instance on every call, with offset 0 and scale 1, the same as the
            // field defaults.
            return new AffineFunctionParams();
        }
    }

    /// <summary>
    /// Gets value offset.
    /// </summary>
    /// <value>Value offset.</value>
    public float ValueOffset
    {
        get
        {
            return this.valueOffset;
        }
    }

    /// <summary>
    /// Gets value scale.
    /// </summary>
    /// <value>Value scale.</value>
    public float ValueScale
    {
        get
        {
            return this.valueScale;
        }
    }
}
