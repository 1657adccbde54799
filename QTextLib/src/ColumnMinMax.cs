using System.Collections.Generic;

namespace QTextLib
{
    /// <summary>
    /// Most fields found on a line of a text; Max bounds the valid column indexes.
    /// </summary>
    public class ColumnMinMax
    {
        /// <summary> Most fields on a line (0 when there are no lines). </summary>
        public int Max { get; set; }

        /// <summary> True when index is negative or not below Max. </summary>
        public bool IsIndexOutOfColumnMaxRange(int index)
        {
            return index < 0 || index >= Max;
        }
        /// <summary> True when the list is null or any index in it is out of range. </summary>
        public bool IsIndexOutOfColumnMaxRange(List<int> indexes)
        {
            if (indexes == null)
            {
                return true;
            }
            foreach (int index in indexes)
            {
                if (IsIndexOutOfColumnMaxRange(index))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// The indexes 0 to Max - 1 that are not in indexes, in ascending order. For example, Max 4
        /// and [1, 3] give [0, 2].
        /// </summary>
        public List<int> ReverseListByMax(List<int> indexes)
        {
            List<int> lstRes = new List<int>();
            for (int i = 0; i < Max; i++)
            {
                if (indexes == null || !indexes.Contains(i))
                {
                    lstRes.Add(i);
                }
            }
            return lstRes;
        }
    }
}
