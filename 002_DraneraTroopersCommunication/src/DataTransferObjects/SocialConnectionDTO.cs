/*
 * One social connection: an internal id, a login token and the time that token expires.
 */
using System;
using Dranera.Troopers.Common.Configuration.Data;

namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class SocialConnectionDTO
    {
        public string InternalId { get; set; }

        public string LoginToken { get; set; }
    
        public DateTime LoginTokenExpirationDate { get; set; }
    }
}
