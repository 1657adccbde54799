/*
 * Turns a numeric language ID into the matching LCid member by checking each member in turn,
 * falling back to LCid.None when none match.
 */
using System;
using System.Collections.Generic;

namespace EvroLio.Natives
{
    
    public class LCidHelper
    {
        public static LCidHelper Ins { get; } = new LCidHelper();

        private LCidHelper()
        {
        }

        public static LCid ParseLangId(int langid)
        {
            LCid result = LCid.None;
            IEnumerable<Enum> ienums = Utils.EnumHelper.GetEnums(typeof(LCid));
            foreach (LCid le in ienums)
            {
                // Each member is narrowed to short before comparing, and the first equal member
                // wins.
                if (langid == (short)le)
                {
                    result = le;
                    break;
                }
            }
            return result;
        }
    }
}
