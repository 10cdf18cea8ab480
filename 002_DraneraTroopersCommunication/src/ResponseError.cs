/*
 * An error response pairing an ApiErrorCode with a message.
 */
using Dranera.Troopers.Communication.DataTransferObjects;

namespace Dranera.Troopers.Communication
{
    public class ResponseError
    {
        public ApiErrorCode Code { get; set; }

        public string Message { get; set; }
    }
}
