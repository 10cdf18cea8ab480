/*
 * Lists the two application stores as enum values, Apple 0 and Google 1.
 */
namespace Dranera.Troopers.Common
{
    public enum ApplicationStoreName
    {
        Apple,
        Google
    }
}
