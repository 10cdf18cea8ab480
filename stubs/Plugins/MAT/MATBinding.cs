// Stand-in for the MAT (Tune) SDK: measurement that sends nothing.
namespace MATSDK
{
    /// <summary>
    /// Sessions and events are measured nowhere.
    /// </summary>
    public static class MATBinding
    {
        public static void Init(string advertiserId, string conversionKey)
        {
        }

        public static void MeasureSession()
        {
        }

        public static void MeasureEvent(string eventName)
        {
        }
    }
}
