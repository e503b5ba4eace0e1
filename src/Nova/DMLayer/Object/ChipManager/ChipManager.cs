/*
 * Table of chip properties keyed by chip type string.
 */
using System.Collections.Generic;

namespace Nova.DMLayer.Object.ChipManager
{
    public class ChipManager
    {
        public Dictionary<string, ChipBaseProp> ChipBaseProps = new Dictionary<string, ChipBaseProp>();

        /// <summary>
        /// Returns null for a null or unknown chip type instead of throwing: Dictionary rejects
        /// null keys, and TryGetValue leaves null when the key is missing.
        /// </summary>
        public ChipBaseProp GetChipBaseProp(string chipType)
        {
            ChipBaseProp chipProp = null;
            if (chipType != null)
            {
                ChipBaseProps.TryGetValue(chipType, out chipProp);
            }
            return chipProp;
        }
    }
}
