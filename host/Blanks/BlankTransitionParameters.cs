namespace Troopers.Host
{
    /// <summary>
    /// The blank placeholder of a transition parameters reference: the parameters' own defaults (linear,
    /// 0.2 seconds).
    /// </summary>
    public sealed class BlankTransitionParameters : TransitionParametersProvider
    {
        private readonly ProceduralTransitionParameters parameters = new ProceduralTransitionParameters();

        public override ITransitionParameters GetTransitionParameters()
        {
            return parameters;
        }
    }
}
