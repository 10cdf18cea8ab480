/*
 * Abstract base giving each configuration an identifier fixed at construction and a writable
 * version.
 */
using System;

namespace Dranera.Troopers.Common.Configuration.Data
{
    public abstract class ConfigBase
    {
        protected ConfigBase(string id)
	    {
            Id = id;
        }

        /// <summary>
        /// Only this class's constructor sets Id, and it stores the argument unchecked.
        /// </summary>
        public string Id { get; private set; }
        public string Version { get; set; }
    }
}
