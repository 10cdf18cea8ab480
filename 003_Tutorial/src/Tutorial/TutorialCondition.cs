namespace Tutorial
{
    /// <summary>
    /// A condition of the tutorial, checked against the current game state each time it is asked.
    /// </summary>
    public abstract class TutorialCondition
    {
        /// <summary>
        /// Determine whether the condition holds now.
        /// </summary>
        public abstract bool Check();

        /// <summary>
        /// Reads an integer parameter; null when the data does not have it.
        /// </summary>
        protected static void TryGetParameter(ITutorialConditionData data, string parameter, out int? value)
        {
            value = data.HasParameter(parameter) ? data.GetIntegerParameter(parameter) : (int?)null;
        }

        /// <summary>
        /// Reads a boolean parameter; null when the data does not have it.
        /// </summary>
        protected static void TryGetParameter(ITutorialConditionData data, string parameter, out bool? value)
        {
            value = data.HasParameter(parameter) ? data.GetBooleanParameter(parameter) : (bool?)null;
        }

        /// <summary>
        /// Reads a string parameter; null when the data does not have it.
        /// </summary>
        protected static void TryGetParameter(ITutorialConditionData data, string parameter, out string value)
        {
            value = data.HasParameter(parameter) ? data.GetStringParameter(parameter) : null;
        }
    }
}
