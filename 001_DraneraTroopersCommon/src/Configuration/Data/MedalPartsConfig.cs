/*
 * Holds three separate lists of medal tier and count entries, one each for basic, alpha and
 * special medal part assembly.
 */
using System.Collections;
using System.Collections.Generic;


namespace Dranera.Troopers.Common.Configuration.Data
{
    public class MedalPartAssemblyConfig
    {
        public MedalTier Tier { get; set; }
        public int Count { get; set; }
    }
    
    public class MedalPartsConfig
    {
        /// <summary>
        /// All three lists start empty and have private setters, so callers fill them in place and
        /// never read null.
        /// </summary>
        public MedalPartsConfig()
        {
            BasicMedalPartsAssemblyConfig = new List<MedalPartAssemblyConfig>();
            AlphaMedalPartsAssemblyConfig = new List<MedalPartAssemblyConfig>();
            SpecialMedalPartsAssemblyConfig = new List<MedalPartAssemblyConfig>();
        }
        
        public IList<MedalPartAssemblyConfig> BasicMedalPartsAssemblyConfig{get;private set;}
        public IList<MedalPartAssemblyConfig> AlphaMedalPartsAssemblyConfig{get;private set;}
        public IList<MedalPartAssemblyConfig> SpecialMedalPartsAssemblyConfig{get;private set;}
    }
}
