/*
 * Declares text layout options: texture mapping, overflow handling, masking, render flags and the
 * states of distance-transform events.
 */
namespace TMPro
{
    public enum TextureMappingOptions
    {
        Character,
        Line,
        Paragraph,
        MatchAspect
    }

    public enum TextOverflowModes
    {
        Overflow,
        Ellipsis,
        Masking,
        Truncate,
        ScrollRect,
        Page
    }

    public enum MaskingTypes
    {
        /// <summary>
        /// The explicit values 0, 1 and 2 fix each masking mode's integer even if the members are
        /// reordered.
        /// </summary>
        MaskOff = 0,
        MaskHard = 1,
        MaskSoft = 2
    }

    public enum MaskingOffsetMode
    {
        Percentage,
        Pixel
    }

    public enum TextRenderFlags
    {
        Render = 0,
        DontRender = 1,
        GetPreferredSizes = 2,
    }

    public enum Compute_DistanceTransform_EventTypes { Processing, Completed };
}
