/*
 * Tints the sibling UIWidget between two colors, set in the Inspector or through SetColors, as the
 * UIEffect curve advances. On reset it restores the color saved by SaveInitialState. The widget is
 * fetched in Awake, so the other calls need Awake to have run.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public sealed class UIColorFx : UIEffect
{
    private UIWidget widget;

    [SerializeField]
    private Color fromColor = Color.white;

    [SerializeField]
    private Color toColor = Color.white;

    private Color initialColor = Color.white;

    private void Awake()
    {
        widget = GetComponent<UIWidget>();
    }

    public void SetColors(Color fromColor, Color toColor)
    {
        this.fromColor = fromColor;
        this.toColor = toColor;
    }

    public override void SaveInitialState()
    {
        initialColor = widget.color;
    }

    public override void ResetToInitialState()
    {
        widget.color = initialColor;
    }

    protected override void SetCurveValue(float normalizedCurveValue)
    {
        widget.color = Color.Lerp(fromColor, toColor, normalizedCurveValue); 
    }
}
