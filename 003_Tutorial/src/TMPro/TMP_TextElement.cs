/*
 * Declares the kinds of text element, records from tag parsing that store start offsets, lengths
 * and hash codes, and the kinds of tag unit and tag value.
 */
using UnityEngine;


namespace TMPro
{
    public enum TMP_TextElementType { Character, Sprite };

    public struct TagAttribute
    {
        public int startIndex;
        public int length;
        public int hashCode;
    }

    public struct XML_TagAttribute
    {
        public int nameHashCode;
        public int valueStartIndex;
        public int valueDecimalIndex;
        public int valueLength;
        public int valueHashCode;
    }

    public enum TagUnits
    {
        Pixels,
        FontUnits,
        Percentage
    }

    /// <summary>
    /// The values are powers of two (1, 2, 4), so a combination such as 1|2 gives 3 and clashes
    /// with no single member.
    /// </summary>
    public enum TagType
    {
        None = 0,
        NumericalValue = 1,
        StringValue = 2,
        ColorValue = 4,
    }
}
