namespace Tutorial
{
    /// <summary>
    /// A condition that never holds: a part that starts on it never starts, one that is skipped on it
    /// is never skipped.
    /// </summary>
    public sealed class AlwaysFalseCondition : TutorialCondition
    {
        public override bool Check()
        {
            return false;
        }
    }
}
