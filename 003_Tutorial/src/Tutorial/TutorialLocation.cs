namespace Tutorial
{
    /// <summary>
    /// Represent abstract location in game.
    /// </summary>
    public abstract class TutorialLocation
    {
        /// <summary>
        /// Determine whether tutorial location is satisfied.
        /// </summary>
        /// <returns>True - if satisfied; false - otherwise.</returns>
        protected abstract bool IsCurrent();

        /// <summary>
        /// Determine whether tutorial location is satisfied.
        /// </summary>
        /// <returns>True - if satisfied; false - otherwise.</returns>
        public bool Check()
        {
            // The only public entry point. Subclasses supply just the test through IsCurrent.
            return IsCurrent();
        }
    }
}
