/*
 * Marker on a wave progress track that shows either a number or, for the finish point, no number
 * label. Its slider can be filled completely.
 */
using UnityEngine;

public sealed class WavePointView : MonoBehaviour
{
    [SerializeField]
    private UISprite finishSprite;

    [SerializeField]
    private UILabel numberLabel;

    [SerializeField]
    private UISlider slider;

    public void FillPoint()
    {
        slider.value = 1;
    }

    /// <summary>
    /// The speed is ignored: the slider fills at once and 0 is returned.
    /// </summary>
    public float FillWithSpeed(float speed)
    {
        slider.value = 1;
        return 0;
    }

    public void InitializeWithFinishSprite()
    {
        numberLabel.enabled = false;
    }

    /// <summary>
    /// Showing a number hides the finish sprite, while the finish variant hides the number label.
    /// Neither method re-enables what the other switched off.
    /// </summary>
    public void InitializeWithNumber(int number)
    {
        numberLabel.text = number.ToString();
        finishSprite.enabled = false;
    }
}
