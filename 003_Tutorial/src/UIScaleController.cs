/*
 * Scales its GameObject uniformly to suit the screen aspect ratio. Start calls UpdateScale once,
 * which sets IsScaleUpdated, and later calls do nothing unless forced. CalculateScale lerps
 * between the inspector scales of 4:3, 3:2 and 16:9, using the end scales below 4:3 and above
 * 16:9.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIScaleController : MonoBehaviour
{
    private const float RATIO_4_3 = 4f/3f;
    private const float RATIO_3_2 = 3f/2f;
    private const float RATIO_16_10 = 16f/10f;
    private const float RATIO_5_3 = 5f/3f;
    private const float RATIO_16_9 = 16f/9f;

    [SerializeField] protected float scale4_3 = 1f;
    [SerializeField] protected float scale3_2 = 1f;
    [SerializeField] protected float scale16_9 = 1f;

    private float scale = 1f;

    public float Scale
    {
        get { return scale; }
        private set { scale = value; }
    }

    public bool IsScaleUpdated { get; private set; }

    protected void Start()
    {
        UpdateScale(false);
    }

    public void UpdateScale(bool force = false)
    {
        if (IsScaleUpdated && !force)
        {
            return;
        }

        Logger.Log("Use UI scale controller on GameObject: " + gameObject.name, "UI_SCALER");
        IsScaleUpdated = true;

        Scale = CalculateScale();
        transform.localScale = new Vector3(Scale, Scale, Scale);
    }

    private float CalculateScale()
    {
        float[] supportedRatios = GetSupportedAspectRatios();
        float[] ratioScales = GetAspectRatioScales();

        var aspect = (float)Screen.width / Screen.height;
        Logger.Log(string.Format("Screen.width = {0}, Screen.height = {1}, AspectRation = {2}", Screen.width, Screen.height, aspect), "UI_SCALER");

        // Below 4:3, for example 5:4 at 1.25, the 4:3 scale is used unchanged.
        if (aspect < supportedRatios[0])
        {
            Logger.LogWarning(string.Format("Aspect ration {0} is smaller than the smallest supported one {1}", aspect, supportedRatios[0]), "UI_SCALER");
            return ratioScales[0];
        }

        // Tries the pairs (4:3, 3:2) and then (3:2, 16:9). For 16:10, which is 1.6, the second
        // pair gives (1.6-1.5)/(1.778-1.5)=0.36, so with scale3_2 at 1 and scale16_9 at 1.2 the
        // result is about 1.072.
        for (int count = 0; count < supportedRatios.Length - 1; count++)
        {
            float leftRatio = supportedRatios[count];
            float rightRatio = supportedRatios[count + 1];
            if (IsValueBetweenRange(aspect, leftRatio, rightRatio))
            {
                float scale = LerpValueOnRange(aspect, leftRatio, rightRatio, ratioScales[count], ratioScales[count + 1]);
                Logger.Log(string.Format("Aspect ration {0} is in the range between {1} and {2}. Lerp to {3}", aspect, leftRatio, rightRatio, scale), "UI_SCALER");
                return scale;
            }
        }

        // Reached only for aspects of 1.778 or more, for example 2.0, which takes the 16:9 scale.
        Logger.Log(string.Format("Scale to max supported aspect ration {0}", supportedRatios[ratioScales.Length - 1]), "UI_SCALER");
        return ratioScales[ratioScales.Length - 1];
    }

    /// <summary>
    /// Maps the value on the interval [0; 1]. Then lerps between the scales of the range ends.
    /// </summary>
    private float LerpValueOnRange(float value, float left, float right, float leftScale, float rightScale)
    {
        float range = right - left;
        float normalizedValue = (value - left) / range;
        float lerp = Mathf.Lerp(leftScale, rightScale, normalizedValue);
        return lerp;
    }

    /// <summary>
    /// Compares truncated thousandths, so 16/9 and 1.7779 both become 1777 and still match the last
    /// pair. Mathf.Lerp clamps the slightly-over-1 fraction, which keeps the result at scale16_9.
    /// </summary>
    private bool IsValueBetweenRange(float value, float left, float right)
    {
        const float precision = 1000f;
        return ((int)(value * precision) >= (int)(left * precision)
                && (int) (value*precision) <= (int)(right*precision));
    }

    /// <summary>
    /// Must stay in the same order as GetAspectRatioScales, since both arrays are read by the same
    /// index.
    /// </summary>
    private float[] GetSupportedAspectRatios()
    {
        var ratios = new List<float>
        {
            RATIO_4_3, RATIO_3_2, RATIO_16_9
        };
        
        return ratios.ToArray();
    }

    private float[] GetAspectRatioScales()
    {
        var ratioScales = new List<float>()
        {
            scale4_3, scale3_2, scale16_9
        };

        return ratioScales.ToArray();
    }
}
