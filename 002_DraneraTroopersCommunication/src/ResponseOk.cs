/*
 * Success responses: the base carries the server time and a new-offers flag, and ResponseOk<T>
 * adds typed Content.
 */
using System;
using Dranera.Troopers.Communication.DataTransferObjects;

namespace Dranera.Troopers.Communication
{
    public class ResponseOk<T> : ResponseOk
    {
        /// <summary>
        /// The parameterless constructor leaves Content at default(T).
        /// </summary>
        public ResponseOk()
        {
        }
        
        public ResponseOk(T content)
        {
            this.Content = content;
        }

        public T Content { get; set;}
    }

    public class ResponseOk
    {
        public DateTime ServerTime { get; set; }

        public bool HasNewOffers { get; set; }
    }
}
