/*
 * Carries a friend's ids on several social and game services together with a soldier id, all set
 * once in the constructor.
 */
namespace Dranera.Troopers.Common.Simulation
{
    public class FriendSoldierHelpInfo
    {
        /// <summary>
        /// Values are assigned by name, but the Game Center id comes before the Google id in the
        /// parameter list, unlike the property order, so check the argument order at call sites.
        /// </summary>
        public FriendSoldierHelpInfo(string friendFacebookId, string friendVkId, string friendGameCenterId, string friendGoogleId, int soldierId)
        {
            FriendFacebookId = friendFacebookId;
            FriendVkId = friendVkId;
            FriendGoogleId = friendGoogleId;
            FriendGameCenterId = friendGameCenterId;
            SoldierId = soldierId;
        }
        
        public string FriendFacebookId { get; private set; }
        
        public string FriendVkId { get; private set; }

        public string FriendGoogleId { get; private set; }

        public string FriendGameCenterId { get; private set; }
        
        public int SoldierId { get; private set; }
    }
}
