/*
 * Base for signed payloads: Data defaults to ToString() and can be overridden; it is paired with a
 * Signature.
 */
using System;

namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public abstract class SignableDTO
    {
        public virtual String Data
        {
            get { return ToString(); }
        }

        public String Signature { get; set; }
    }
}
