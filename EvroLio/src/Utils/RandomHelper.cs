/*
 * Produces random orderings of integer ranges and sets of distinct random integers. Overloads
 * under different names share the same bodies and differ only in how the generator is seeded. One
 * static lock serializes every call, and each call builds its own Random.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvroLio.Utils;

public class RandomHelper
{
    /// <summary>
    /// Every method holds this lock for its whole body, so calls run one at a time.
    /// </summary>
    static readonly object theLock = new object();

    public RandomHelper()
    {


    }

    /// <summary>
    /// Generate random number list
    /// </summary>
    /// <param name="minVal">>=</param>
    /// <param name="maxVal">=<</param>
    public static List<int> RandomNoRepeat(int minVal, int maxVal)
    {
        lock (theLock)
        {
            Random ran = new();
            // Each value from minVal to maxVal inclusive gets a random key, and the SortedList
            // orders entries by key, so the values come out shuffled; for example, 1..3 might give
            // 2,3,1. If minVal > maxVal, the list is empty.
            SortedList<int, int> sortedList = new();
            for (int i = minVal; i <= maxVal; i++)
            {
                int key;
                // A key that is already present is redrawn, because Add throws on a duplicate key.
                do { key = ran.Next(); } while (sortedList.ContainsKey(key));
                sortedList.Add(key, i);
            }

            return sortedList.Values.ToList();
        }
    }

    public static List<int> NoRepeatIndex(int count)
    {
        lock (theLock)
        {
            // Sorting by fresh Guids shuffles 0..count-1, and a count of 0 gives an empty list.
            var result = Enumerable.Range(0, count)
                          .OrderBy(x => Guid.NewGuid())
                          .Take(count);
            return result.ToList();
        }
    }

    public static int[] RandomNoRepeat(int size, int minVal, int maxVal)
    {
        lock (theLock)
        {
            // Next excludes maxVal, so only maxVal - minVal distinct values exist, and the long
            // cast keeps that difference from overflowing.
            if (size > 1 && size > (long)maxVal - minVal)
                throw new ArgumentOutOfRangeException(nameof(size));
            int[] result = new int[size];
            int i, temp;

            for (i = 0; i < size; i++)
            {
                Random ran = new(Guid.NewGuid().GetHashCode());
                temp = ran.Next(minVal, maxVal);

                for (int j = i - 1; j >= 0; j--)
                {
                    if (result[j] == temp)
                    {
                        temp = ran.Next(minVal, maxVal);
                        // Setting j to i makes the loop's j-- restart at i - 1, so the redraw is
                        // checked against all earlier entries again.
                        j = i;
                    }
                }
                result[i] = temp;
            }
            return result;
        }
    }

    public static List<int> Ran(int minVal, int maxVal)
    {
        lock (theLock)
        {
            // Same as RandomNoRepeat(minVal, maxVal), but seeded from a Guid hash.
            Random ran = new(Guid.NewGuid().GetHashCode());
            SortedList<int, int> sortedList = new();
            for (int i = minVal; i <= maxVal; i++)
            {
                int key;
                do { key = ran.Next(); } while (sortedList.ContainsKey(key));
                sortedList.Add(key, i);
            }

            return sortedList.Values.ToList();
        }
    }

    public static List<int> Ran(int count)
    {
        lock (theLock)
        {
            var result = Enumerable.Range(0, count)
                          .OrderBy(x => Guid.NewGuid())
                          .Take(count);
            return result.ToList();
        }
    }

    public static int[] Ran(int size, int minVal, int maxVal)
    {
        lock (theLock)
        {
            if (size > 1 && size > (long)maxVal - minVal)
                throw new ArgumentOutOfRangeException(nameof(size));
            int[] result = new int[size];
            int i, temp;

            for (i = 0; i < size; i++)
            {
                Random ran = new(Guid.NewGuid().GetHashCode());
                temp = ran.Next(minVal, maxVal);

                for (int j = i - 1; j >= 0; j--)
                {
                    if (result[j] == temp)
                    {
                        temp = ran.Next(minVal, maxVal);
                        j = i;
                    }
                }
                result[i] = temp;
            }
            return result;
        }

    }
    public static List<int> RanSeed(int newSeed, int minVal, int maxVal)
    {
        lock (theLock)
        {
            // A fixed seed repeats the same order for the same range on the same runtime.
            Random ran = new(newSeed);
            SortedList<int, int> sortedList = new();
            for (int i = minVal; i <= maxVal; i++)
            {
                int key;
                do { key = ran.Next(); } while (sortedList.ContainsKey(key));
                sortedList.Add(key, i);
            }

            return sortedList.Values.ToList();
        }
    }
}
