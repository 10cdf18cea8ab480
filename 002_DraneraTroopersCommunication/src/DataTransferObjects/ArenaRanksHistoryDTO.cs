/*
 * Records the best rank reached for an arena configuration, both absolute and relative, each
 * nullable.
 */
namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class ArenaRanksHistoryDTO
    {
        public string ArenaConfigurationId { get; set; }

        public int? BestRank { get; set; }

        public double? BestRelativeRank { get; set; }
    }
}
