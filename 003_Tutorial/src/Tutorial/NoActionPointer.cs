namespace Tutorial
{
    /// <summary>
    /// The pointer of a wait action that has nothing on screen to point at.
    /// </summary>
    public sealed class NoActionPointer : ITutorialActionPointer
    {
        public void Show()
        {
        }

        public void Hide()
        {
        }
    }
}
