/*
 * Identifies a mission by campaign id, mission id and difficulty, with value equality over all
 * three. Both public Equals overloads delegate to the private static Equals, and GetHashCode mixes
 * the same three fields, so equal descriptors hash alike in hashed collections.
 */
using System;
using Dranera.Troopers.Common.Utils;

namespace Dranera.Troopers.Common
{
    public class MissionDescriptor : IEquatable<MissionDescriptor>
    {
        public MissionDescriptor(string campaignId, Difficulty difficulty, string missionId)
        {
            // Rejecting empty ids here lets GetHashCode call GetHashCode on both strings without a
            // null check.
            AssertUtils.NotEmpty(campaignId, "campaignId");
            AssertUtils.NotEmpty(missionId, "missionId");
        
            MissionId = missionId;
            CampaignId = campaignId;
            Difficulty = difficulty;
        }

        public string MissionId { get; private set; }

        public string CampaignId { get; private set; }

        public Difficulty Difficulty { get; private set; }

        public override bool Equals(object obj)
        {
            // An object that is not a MissionDescriptor becomes null and compares unequal.
            return Equals(this, obj as MissionDescriptor);
        }

        public override int GetHashCode()
        {
            // The multiply-add can exceed int range; unchecked lets it wrap instead of throwing.
            unchecked
            {
                var result = 17;
                result = result * 31 + CampaignId.GetHashCode();
                result = result * 31 + MissionId.GetHashCode();
                result = result * 31 + Difficulty.GetHashCode();

                return result;
            }
        }

        public bool Equals(MissionDescriptor other)
        {
            return Equals(this, other);
        }

        private static bool Equals(MissionDescriptor a, MissionDescriptor b)
        {
            if (ReferenceEquals(a, b))
                return true;

            if (a == null)
                return b == null;

            if (b == null)
                return false;

            return a.CampaignId == b.CampaignId && a.MissionId == b.MissionId && a.Difficulty == b.Difficulty;
        }
    }
}
