namespace Dranera.Troopers.Communication.DataTransferObjects
{
    /// <summary>
    /// Device registration: the login fields with the new army's name and the device's country.
    /// </summary>
    public class RegisterRequestDTO : LoginRequestDTO
    {
        public string Name { get; set; }

        public string Country { get; set; }

        public override string ToString()
        {
            return string.Join("|", base.ToString(), Name, Country);
        }
    }
}
