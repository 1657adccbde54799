/*
 * Selects the sort mode passed to NumberStringValueWk.Sort for NumberStringValue lists.
 */
using EvroLio.Utils;

namespace QTextLib
{
    enum NumberStringValueSortType
    {
        Num,
        Num2,
        Num3,
        Str
    }
}
