/*
 * Computes how many pages a list splits into, and the start and end index of one numbered page.
 */
namespace EvroLio.Utils.Classes
{
    public class PageCountSpliter
    {
        public int SplitedCount { get; set; }
        public int StartIndex { get; set; }
        public int MaxIndex { get; set; }

        public int CountMod(int splitPageCount, int listCount)
        {
            // Rounds up: listCount 25 with page size 10 gives mod 5 and SplitedCount 3. A page
            // size of 0 throws DivideByZeroException.
            int mod = listCount % splitPageCount;
            SplitedCount = listCount / splitPageCount;
            if (mod > 0)
            {
                SplitedCount = SplitedCount + 1;
            }

            // Only negative input reaches this branch: listCount -25 with size 10 gives -2, which
            // resets to 0 and returns -1.
            if (SplitedCount < 0)
            {
                SplitedCount = 0;
                return -1;
            }
            return mod;
        }

        public void CountSplit(int splitPageCount, int listCount, int number)
        {
            int num = number;
            MaxIndex = 0;
            if (num < 0)
            {
                num = 0;
            }
            if (num <= 0)
            {
                MaxIndex = splitPageCount;
            }
            else
            {
                // Pages are 1-based and the stride between pages is the constant 10, whatever
                // splitPageCount is. Page 3 with size 10 and listCount 25 gives MaxIndex 30,
                // clamped to 25.
                MaxIndex = ((num - 1) * 10) + splitPageCount;
            }
            if (MaxIndex >= listCount)
            {
                MaxIndex = listCount;
            }

            // Page 3 starts at 20. Page 0 gives (0 - 1) * 10 = -10, clamped to 0, so pages 0 and 1
            // both start at 0.
            StartIndex = (num - 1) * 10;
            if (StartIndex < 0)
            {
                StartIndex = 0;
            }
            if (StartIndex >= listCount)
            {
                StartIndex = listCount;
            }

        }
    }
}
