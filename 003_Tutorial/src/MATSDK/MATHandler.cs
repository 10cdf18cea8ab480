/*
 * Declares options for banner placement and advertising gender as plain enums, numbered from zero.
 */
namespace MATSDK
{
    public enum MATBannerPosition
    {
        BOTTOM_CENTER,
        TOP_CENTER
    }

    public enum MATAdGender
    {
        UNKNOWN,
        MALE,
        FEMALE
    }
}
