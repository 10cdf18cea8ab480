/*
 * Medal subtype that always sets its type to Alpha at construction.
 */
using Dranera.Troopers.Common;

public class AlphaMedal : Medal
{
    public AlphaMedal(AlphaMedalIdentity medalIdentity) : base(medalIdentity, MedalType.Alpha)
    {
    }
}
