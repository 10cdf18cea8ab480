using System;

namespace Troopers.Host
{
    /// <summary>The blank placeholder of a layout reference: it places nothing and is done at once.</summary>
    public sealed class BlankLayout : UILayout
    {
        public override void Reposition()
        {
            OnRepositioned();
        }

        public override void Reposition(Action onRepositioned)
        {
            Reposition();
            if (onRepositioned != null)
            {
                onRepositioned();
            }
        }
    }
}
