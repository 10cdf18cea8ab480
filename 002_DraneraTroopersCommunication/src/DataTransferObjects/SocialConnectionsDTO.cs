/*
 * Holds one connection each for Game Center and Google.
 */
namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class SocialConnectionsDTO
    {
        public SocialConnectionDTO GameCenter { get; set; }

        public SocialConnectionDTO Google { get; set; }
    }
}
