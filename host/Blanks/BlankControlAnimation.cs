using Dranera.Utils.Unity;

namespace Troopers.Host
{
    /// <summary>The blank placeholder of a control animation reference: it plays nothing.</summary>
    public sealed class BlankControlAnimation : UIControlAnimation
    {
        public override void Play()
        {
        }

        public override void Stop()
        {
        }
    }
}
