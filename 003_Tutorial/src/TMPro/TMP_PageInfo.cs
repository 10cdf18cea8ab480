namespace TMPro
{
    /// <summary>
    /// Information about a page of text.
    /// </summary>
    public struct TMP_PageInfo
    {
        public int firstCharacterIndex;
        public int lastCharacterIndex;
        /// <summary>
        /// Vertical metrics of the page: ascender lies above baseLine and descender below it.
        /// </summary>
        public float ascender;
        public float baseLine;
        public float descender;
    }
}
