/*
 * Names two ways of combining location sets: taking their intersection or their union.
 */
namespace Tutorial
{
    public enum LocationsCombineMode
    {
        Intersection,
        Union
    }
}
