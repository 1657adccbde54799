using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
#if NETCOREAPP3_0_OR_GREATER
using EvroLio.Utils.EnumDefs;
#else
using EvroLio.Utils;
#endif

namespace EvroLio.Utils
{
    public class CollectionHelper
    {
        private CollectionHelper() { }

        public static List<List<T>> Create<T>(int count)
        {
            var result = new List<List<T>>();
            for (int i = 0; i < count; i++)
            {
                result.Add(new List<T>());
            }
            return result;
        }
        public static List<T>[] CreateListArray<T>(int count)
        {
            var result = new List<T>[count];
            for (int i = 0; i < count; i++)
            {
                result[i] = new List<T>();
            }
            return result;
        }


        public static bool IsNullOrEmpty<T>(List<T> src)
        {
            if (src == null) return true;
            if (src.Count <= 0) return true;
            return false;
        }

        public static bool IsNullOrEmpty(Array src)
        {
            if (src == null) return true;
            if (src.Length <= 0) return true;
            return false;
        }
        public static bool IsNullOrEmpty<T>(T[] src)
        {
            if (src == null) return true;
            if (src.Length == 0) return true;
            return false;
        }

        public static bool IsNullOrEmpty<T>(IEnumerable<T> src)
        {
            if (src == null) return true;
            if (GetCount(src) <= 0) return true;
            return false;
        }


        public static IEnumerable<T> DedupCollection<T>(List<T> input)
        {
            var passedValues = new HashSet<T>();
            foreach (var element in input)
                if (passedValues.Contains(element))
                    continue;
                else
                {
                    passedValues.Add(element);
                }
            return passedValues;
        }

        public static List<U> FindDuplicates<T, U>(List<T> list, Func<T, U> keySelector)
        {
            return list.GroupBy(keySelector).Where(group => group.Count() > 1).Select(group => group.Key).ToList();
        }
        public static void Sort<T,U>(List<T> list, Func<T, U> expression,bool bDecrease=false) where U : IComparable<U>
        {
            if (bDecrease)
            {
                list.Sort((x, y) => -expression(x).CompareTo(expression(y)));
            }
            else
            {
                list.Sort((x, y) => -expression(y).CompareTo(expression(x)));
            }
        }
        private static List<T> Pri_Sort<T>(List<T> src, string propertyName,bool bDecrease = false)
        {
            var rList = new List<T>();
            if (CollectionHelper.IsNullOrEmpty(src))
            {
                return rList;
            }
            if (!bDecrease)
            {
                rList = src.OrderBy(n => GetSortPropertyValue(n, propertyName)).ToList();
            }
            else
            {
                rList = src.OrderByDescending(n => GetSortPropertyValue(n, propertyName)).ToList();
            }
            return rList;

        }
        public static List<T> Sort<T>(List<T> src, string propertyName, bool bDecrease = false)
        {
            return CollectionItem<T>.ToList(Pri_Sort(CollectionItem<T>.ConvertTo(src), propertyName, bDecrease));
            
        }
        private  static object GetSortPropertyValue(object item, string propertyName)
        {
            return item.GetType().GetProperty(propertyName).GetValue(item, null);
        }
        /// <summary>
        /// srcList中沒有出現在 compareValues 內的項目.
        /// </summary>
        public static List<string> SearchNotExistItem(List<string> src, List<string> compareList)
        {
            if (CollectionHelper.IsNullOrEmpty(compareList) || CollectionHelper.IsNullOrEmpty(src))
            {
                return null;
            }
            compareList = compareList.Distinct().ToList();
            src = src.Distinct().ToList();
            if (CollectionHelper.IsNullOrEmpty(compareList) || CollectionHelper.IsNullOrEmpty(src))
            {
                return null;
            }

            var boolList = new List<bool>();
            for (int i = 0; i < src.Count; i++)
            {
                boolList.Add(false);
                if (!StrUtils.IsNullOrEmpty(src[i]))
                {
                    for (int j = 0; j < compareList.Count; j++)
                    {
                        if (!StrUtils.IsNullOrEmpty(compareList[j]) && (compareList[j] == src[i]))
                        {
                            boolList[i] = true;
                            break;
                        }
                    }
                }

            }
            var unfindLines = new List<string>();
            for (int i = 0; i < src.Count; i++)
            {
                if (!StrUtils.IsNullOrEmpty(src[i]))
                {
                    if (boolList[i] == false)
                    {
                        unfindLines.Add(src[i]);
                    }
                }
            }
            return unfindLines;
        }
        public static List<string> SearchNotExistItem(string srcStr, string compareStr)
        {
            var src = StrFormater.GetLines(srcStr,true);
            var compareList = StrFormater.GetLines(compareStr,true);

            if (CollectionHelper.IsNullOrEmpty(compareList) || CollectionHelper.IsNullOrEmpty(src))
            {
                return null;
            }

            compareList = compareList.Distinct().ToList();
            src = src.Distinct().ToList();
            if (CollectionHelper.IsNullOrEmpty(compareList) || CollectionHelper.IsNullOrEmpty(src))
            {
                return null;
            }

            var boolList = new List<bool>();
            for (int i = 0; i < src.Count; i++)
            {
                if (!StrUtils.IsNullOrEmpty(src[i]))
                {
                    boolList.Add(false);
                    for (int j = 0; j < compareList.Count; j++)
                    {
                        if (!StrUtils.IsNullOrEmpty(compareList[j]) && (compareList[j] == src[i]))
                        {
                            boolList[i] = true;
                            break;
                        }
                    }
                }

            }
            var unfindLines = new List<string>();
            for (int i = 0; i < src.Count; i++)
            {
                if (!StrUtils.IsNullOrEmpty(src[i]))
                {
                    if (boolList[i]==false)
                    {
                        unfindLines.Add(src[i]);
                    }
                }
            }
            return unfindLines;
        }

        public static string RemoveNoTextItem(List<string> src)
        {
            return Tostring(src, true);
        }
        /// <summary>
        /// 每行弭去前後空白字串,並且加上換行
        /// </summary>
        public static string TrimLineAppendNewLine(List<string> src)
        {
            if (IsNullOrEmpty(src))
            {
                return "";
            }
            StringBuilder sb = new StringBuilder();
            foreach (var item in src)
            {
                sb.Append(item.Trim() + Environment.NewLine);
            }
            return sb.ToString();
        }
        /// <summary>
        /// 把重複的行移除後，移除沒字串再回傳
        /// </summary>
        public static string DupRepeatLineRemoveNoTextItem(string src)
        {
            var srcSplit = StrFormater.GetLines(src,false);
            if (CollectionHelper.IsNullOrEmpty(srcSplit))
            {
                return "";
            }
            srcSplit = srcSplit.Distinct().ToList();
            if (CollectionHelper.IsNullOrEmpty(srcSplit))
            {
                return "";
            }
            return RemoveNoTextItem(srcSplit);
        }


        [Obsolete("x", true)]
        public List<int> MakeRandomX(List<int> src)
        {
            List<int> result = new List<int>();
            if (src == null)
            {
                return result;
            }
            if (src.Count <= 0)
            {
                return result;
            }
            int copy = src.Count;
            if (src.Count > 1)
            {
                List<int> indexs = RandomHelper.NoRepeatIndex(src.Count);
                if (indexs != null)
                {
                    if (indexs.Count == src.Count)
                    {
                        foreach (int index in indexs)
                        {
                            if ((index >= 0) && (index < src.Count))
                            {
                                result.Add(src[index]);
                            }
                        }
                    }
                }
            }
            else
            {
                result.Add(src[0]);
            }
            if (copy != result.Count)
            {
                result = new List<int>();
            }

            return result;
        }
        public static List<T> MakeRandom<T>(List<T> src)
        {
            List<T> result = new List<T>();
            if (src == null)
            {
                return result;
            }
            if (src.Count <= 0)
            {
                return result;
            }
            int copy = src.Count;
            if (src.Count > 1)
            {
                List<int> indexs = RandomHelper.NoRepeatIndex(src.Count);
                if (indexs != null)
                {
                    if (indexs.Count == src.Count)
                    {
                        foreach (int index in indexs)
                        {
                            if ((index >= 0) && (index < src.Count))
                            {
                                result.Add(src[index]);
                            }
                        }
                    }
                }
            }
            else
            {
                result.Add(src[0]);
            }
            if (copy != result.Count)
            {
                result = new List<T>();
            }

            return result;
        }
        public static List<T> MakeRandom<T>(T[] src)
        {
            List<T> result = new List<T>();
            if (src == null)
            {
                return result;
            }
            if (src.Length == 0)
            {
                return result;
            }
            result.AddRange(src);
            return MakeRandom(result); ;
        }

        public static bool IsAllItemSameCount<T>(List<List<T>> src)
        {
            if (src == null)
            {
                return false;
            }
            if (src.Count == 0)
            {
                return false;
            }
            bool Pass = true;
            foreach (var item1 in src)
            {
                foreach (var item2 in src)
                {
                    if (item1.Count != item2.Count) Pass = false;
                    if (!Pass) break;
                }
                if (!Pass) break;
            }
            return Pass;
        }

        public static bool IsNullOrEmpty<T>(List<List<T>> src)
        {
            if (src == null) return true;
            if (src.Count <= 0) return true;
            return false;
        }
        public static bool IsNullOrEmpty<T>(List<T[]> src)
        {
            if (src == null) return true;
            if (src.Count <= 0) return true;
            return false;
        }

        public static List<bool> ItemNumericToBoolList(List<string> src)
        {
            List<bool> List = new List<bool>();
            if (IsNullOrEmpty(src)) return List;

            foreach (string item in src)
            {
                if (item != null)
                {
                    if (StrUtils.IsNumeric(item))
                    {
                        List.Add(true);
                    }
                    else
                    {
                        List.Add(false);
                    }
                }
            }

            return List;
        }
        public static bool IsAllItemTrue(List<bool> src)
        {
            bool Pass = true;
            foreach (bool item in src)
            {
                Pass = item;
                if (!Pass) break;
            }
            return Pass;
        }
        public static bool IsAllItemFalse(List<bool> src)
        {
            bool Pass = false;
            foreach (bool item in src)
            {
                Pass = item;
                if (Pass) break;
            }
            return !Pass;
        }

        public static void AddRange(List<int> dst, List<int> concat)
        {
            if (dst == null) return;
            if (IsNullOrEmpty(concat)) return;
            dst.AddRange(concat);
        }

        public static int GetCount<T>(IEnumerable<IEnumerable<T>> src, bool rootElement = false)
        {
            if (src == null)
            {
                return 0;
            }
            int count = 0;
            if (rootElement)
            {
                count = src.Count();
            }
            else
            {
                foreach (var item in src)
                {
                    foreach (var item2 in item)
                    {
                        count++;
                    }
                }
            }
            return count;
        }



        public static Stack<T> Reverse<T>(Stack<T> src)
        {
            if (src == null)
            {
                return new Stack<T>();
            }
            if (IsNullOrEmpty(src))
            {
                return new Stack<T>();
            }
            var lst = src.Reverse().ToList();
            if (IsNullOrEmpty(lst))
            {
                return new Stack<T>();
            }
            lst.Reverse();

            return ToStack(lst);
        }

        public static Stack<T> ToStack<T>(IEnumerable<T> src, bool noReverse = true)
        {
            if (IsNullOrEmpty<T>(src))
            {
                return new Stack<T>();
            }
            var stack = new Stack<T>();
            foreach (T item in src)
            {
                stack.Push(item);
            }

            if (noReverse)
            {
                var lst = stack.Reverse().ToList();
                if (IsNullOrEmpty(lst))
                {
                    return new Stack<T>();
                }
                lst.Reverse();
                var result = new Stack<T>();
                foreach (T item in src)
                {
                    result.Push(item);
                }
                return stack;
            }
            else
            {
                return stack;
            }
        }
        public static bool IsNullOrEmpty<T>(SafeStack<T> src)
        {
            if (src == null) return true;
            if (src.Count <= 0) return true;
            return false;
        }

        public static SafeStack<T> Reverse<T>(SafeStack<T> src)
        {
            if (src == null)
            {
                return new SafeStack<T>();
            }
            if (IsNullOrEmpty(src))
            {
                return new SafeStack<T>();
            }
            var lst = src.Get.Reverse().ToList();
            if (IsNullOrEmpty(lst))
            {
                return new SafeStack<T>();
            }
            lst.Reverse();

            return ToSafeStack(lst);
        }

        public static SafeStack<T> ToSafeStack<T>(IEnumerable<T> src, bool noReverse = true)
        {
            if (IsNullOrEmpty<T>(src))
            {
                return new SafeStack<T>();
            }
            var stack = new SafeStack<T>();
            foreach (var item in src)
            {
                stack.Push(item);
            }

            if (noReverse)
            {
                var lst = stack.Get.Reverse().ToList();
                if (IsNullOrEmpty(lst))
                {
                    return new SafeStack<T>();
                }
                lst.Reverse();
                var result = new SafeStack<T>();
                foreach (var item in src)
                {
                    result.Push(item);
                }
                return stack;
            }
            else
            {
                return stack;
            }
        }

        public static string Tostring(List<string> src, bool bAppendNewLine)
        {
            if (IsNullOrEmpty(src))
            {
                return "";
            }
            StringBuilder sb = new StringBuilder();
            foreach (var item in src)
            {
                if (bAppendNewLine)
                {
                    sb.Append(item + Environment.NewLine);
                }
                else
                {
                    sb.Append(item);
                }
            }
            return sb.ToString();
        }

        public static string ToTrimStr(List<string> src, bool bAppendNewLine)
        {
            if (IsNullOrEmpty(src))
            {
                return "";
            }
            StringBuilder sb = new StringBuilder();
            foreach (var item in src)
            {
                if (item != null)
                {
                    if (bAppendNewLine)
                    {
                        sb.Append(item.Trim() + Environment.NewLine);
                    }
                    else
                    {
                        sb.Append(item.Trim());
                    }
                }
    
            }
            return sb.ToString();
        }

        public static string ToObjectStr<T>(List<T> src, bool bAppendNewLine)
        {
            if (IsNullOrEmpty(src))
            {
                return "";
            }
            StringBuilder sb = new StringBuilder();
            foreach (var item in src)
            {
                if (bAppendNewLine)
                {
                    sb.Append(item.ToString() + Environment.NewLine);
                }
                else
                {
                    sb.Append(item.ToString());
                }

            }
            return sb.ToString();
        }
        public static string ToObjectTrimStr<T>(List<T> src, bool bAppendNewLine)
        {
            if (IsNullOrEmpty(src))
            {
                return "";
            }
            StringBuilder sb = new StringBuilder();
            foreach (var item in src)
            {
                if(item != null)
                {
                    if (bAppendNewLine)
                    {
                        sb.Append(item.ToString().Trim() + Environment.NewLine);
                    }
                    else
                    {
                        sb.Append(item.ToString().Trim());
                    }
                }
             
            }
            return sb.ToString();
        }

        public static string Tostring<T>(List<T> src, int splitCount, bool appendNewLineReturn, char splitChar = ',')
        {
            StringBuilder stringBuilder = new StringBuilder("");
            if (IsNullOrEmpty(src)) return stringBuilder.ToString();
            if (src.Count <= 0) return stringBuilder.ToString();
            if (src.Count == 1)
            {
                
                if (appendNewLineReturn)
                {
                    stringBuilder.Append(src[0] + "\r\n");
                }
                else
                {
                    stringBuilder.Append(src[0]);
                }
                return stringBuilder.ToString();
            }
                
            if (splitCount <= 0)
            {
                for (int i = 0; i < src.Count; i++)
                {
                    if (i != src.Count - 1)
                    {
                        stringBuilder.Append(src[i] + splitChar.ToString());
                    }
                    else
                    {
                        if (appendNewLineReturn)
                        {
                            stringBuilder.Append(src[i] + "\r\n");
                        }
                        else
                        {
                            stringBuilder.Append(src[i]);
                        }
                    }
                }
            }
            else
            {
                int copy = 0;
                foreach (var item in src)
                {
                    if (copy < splitCount)
                    {
                        stringBuilder.Append(item + splitChar.ToString());
                    }
                    copy++;
                    if (copy >= splitCount)
                    {
                        if (appendNewLineReturn) stringBuilder.Append("\r\n");
                        copy = 0;
                    }
                }
            }
            return stringBuilder.ToString();
        }

        public static string Tostring<T>(List<T> src,  bool appendNewLineReturn, char splitChar=',')
        {
            StringBuilder stringBuilder = new StringBuilder("");
            if (IsNullOrEmpty(src)) return stringBuilder.ToString();
            for (int i = 0; i < src.Count; i++)
            {
                if (i != src.Count - 1)
                {
                    stringBuilder.Append(src[i] + splitChar.ToString());
                }
                else
                {
                    if (appendNewLineReturn)
                    {
                        stringBuilder.Append(src[i] + "\r\n");
                    }
                    else
                    {
                        stringBuilder.Append(src[i]);
                    }
                }
            }
            return stringBuilder.ToString();
        }
        public static string Merge<T>(List<T> src, char splitChar,bool removeLastSplitChar=true)
        {
            var stringBuilder = new StringBuilder("");
            if (IsNullOrEmpty(src)) return stringBuilder.ToString();
          
            foreach (var item in src)
            {
                stringBuilder.Append(item.ToString() + (splitChar));
            }
            if (removeLastSplitChar) { 
                StrUtils.RemoveLast(stringBuilder, splitChar); 
            }
            return stringBuilder.ToString();
        }
        public static void Merge<T>(List<T> result, List<T> src)
        {
            if (result == null)
            {
                return;
            }
            if (!IsNullOrEmpty<T>(src))
            {
                foreach (var item in src)
                {
                    result.Add(item);
                }
            }
        }
        public static void Merge<T>(List<T> result, List<T> src, List<T> src2)
        {
            if (result == null)
            {
                return;
            }
            if (!IsNullOrEmpty<T>(src))
            {
                foreach (var item in src)
                {
                    result.Add(item);
                }
            }
            if (!IsNullOrEmpty<T>(src2))
            {
                foreach (var item in src2)
                {
                    result.Add(item);
                }
            }
        }
       
        public static List<string> AppendRN(List<string> src)
        {
            var result = new List<string>();
            if (IsNullOrEmpty(src))
            {
                return result;
            }
            foreach(var item in src)
            {
                result.Add(item + "\r\n");
            }
            return result;
        }

        public static List<string> Replace(List<string> src, string oldValue, string newValue)
        {
            var result = new List<string>();
            if (IsNullOrEmpty(src))
            {
                return result;
            }
            for (int i = 0; i < src.Count; i++)
            {
                result.Add(string.IsNullOrEmpty(oldValue) ? src[i] : src[i].Replace(oldValue, newValue));
            }

            return result;
        }

        public static int FindMinMaxInt<T>(List<T> list, MinMaxTypes minOrMax, Converter<T, string> projection)
        {
            if (list.Count == 0)
            {
                return int.MinValue;
            }
            int MinMax = int.MinValue;
            switch (minOrMax)
            {

                case MinMaxTypes.Min:
                    MinMax = int.MaxValue;
                    foreach (T item in list)
                    {
                        string tempValue = projection(item);
                        if (StrUtils.IsNumeric(tempValue))
                        {
                            int x = StrUtils.ToInt32(tempValue);
                            if (x < MinMax)
                            {
                                MinMax = x;
                            }
                        }
                    }
                    break;
                case MinMaxTypes.Max:
                    MinMax = int.MinValue;
                    foreach (T item in list)
                    {
                        string tempValue = projection(item);
                        if (StrUtils.IsNumeric(tempValue))
                        {
                            int x = StrUtils.ToInt32(tempValue);
                            if (x > MinMax)
                            {
                                MinMax = x;
                            }
                        }
                    }
                    break;
            }
            return MinMax;
        }
        public static int FindMinMaxInt<T>(List<T> list, MinMaxTypes minOrMax, Converter<T, int> projection)
        {
            if (list.Count == 0)
            {
                return int.MinValue;
            }
            int MinMax = int.MinValue;
            switch (minOrMax)
            {

                case MinMaxTypes.Min:
                    MinMax = int.MaxValue;
                    foreach (T item in list)
                    {
                        int TempValue = projection(item);
                        if (TempValue < MinMax)
                        {
                            MinMax = TempValue;
                        }
                    }
                    break;
                case MinMaxTypes.Max:
                    MinMax = int.MinValue;
                    foreach (T item in list)
                    {
                        int tempValue = projection(item);
                        if (tempValue > MinMax)
                        {
                            MinMax = tempValue;
                        }
                    }
                    break;
            }
            return MinMax;
        }
        public static long FindMinMaxLong<T>(List<T> list, MinMaxTypes minOrMax, Converter<T, string> projection)
        {
            if (list.Count == 0)
            {
                return long.MinValue;
            }
            long MinMax = long.MinValue;
            switch (minOrMax)
            {

                case MinMaxTypes.Min:
                    MinMax = long.MaxValue;
                    foreach (T item in list)
                    {
                        string tempValue = projection(item);
                        if (StrUtils.IsNumeric(tempValue))
                        {
                            long x = StrUtils.ToInt64(tempValue);
                            if (x < MinMax)
                            {
                                MinMax = x;
                            }
                        }
                    }
                    break;
                case MinMaxTypes.Max:
                    MinMax = long.MinValue;
                    foreach (T item in list)
                    {
                        string tempValue = projection(item);
                        if (StrUtils.IsNumeric(tempValue))
                        {
                            long x = StrUtils.ToInt64(tempValue);
                            if (x > MinMax)
                            {
                                MinMax = x;
                            }
                        }
                    }
                    break;
            }
            return MinMax;
        }
        public static long FindMinMaxLong<T>(List<T> list, MinMaxTypes minOrMax, Converter<T, long> projection)
        {
            if (list.Count == 0)
            {
                return long.MinValue;
            }
            long MinMax = long.MinValue;
            switch (minOrMax)
            {

                case MinMaxTypes.Min:
                    MinMax = long.MaxValue;
                    foreach (T item in list)
                    {
                        long TempValue = projection(item);
                        if (TempValue < MinMax)
                        {
                            MinMax = TempValue;
                        }
                    }
                    break;
                case MinMaxTypes.Max:
                    MinMax = long.MinValue;
                    foreach (T item in list)
                    {
                        long tempValue = projection(item);
                        if (tempValue > MinMax)
                        {
                            MinMax = tempValue;
                        }
                    }
                    break;
            }
            return MinMax;
        }
        public static uint FindMinMaxUInt<T>(List<T> list, MinMaxTypes minOrMax, Converter<T, string> projection)
        {
            if (list.Count == 0)
            {
                return (uint)0;
            }
            uint MinMax = (uint)0;
            switch (minOrMax)
            {

                case MinMaxTypes.Min:
                    MinMax = uint.MaxValue;
                    foreach (T item in list)
                    {
                        string tempValue = projection(item);
                        if (StrUtils.IsNumeric(tempValue))
                        {
                            uint x = StrUtils.ToUInt32(tempValue);
                            if (x < MinMax)
                            {
                                MinMax = x;
                            }
                        }
                    }
                    break;
                case MinMaxTypes.Max:
                    MinMax = (uint)0;
                    foreach (T item in list)
                    {
                        string tempValue = projection(item);
                        if (StrUtils.IsNumeric(tempValue))
                        {
                            uint x = StrUtils.ToUInt32(tempValue);
                            if (x > MinMax)
                            {
                                MinMax = x;
                            }
                        }
                    }
                    break;
            }
            return MinMax;
        }
        public static uint FindMinMaxUInt<T>(List<T> list, MinMaxTypes minOrMax, Converter<T, uint> projection)
        {
            if (list.Count == 0)
            {
                return (uint)0;
            }
            uint MinMax = (uint)0;
            switch (minOrMax)
            {

                case MinMaxTypes.Min:
                    MinMax = uint.MaxValue;
                    foreach (T item in list)
                    {
                        uint TempValue = projection(item);
                        if (TempValue < MinMax)
                        {
                            MinMax = TempValue;
                        }
                    }
                    break;
                case MinMaxTypes.Max:
                    MinMax = (uint)0;
                    foreach (T item in list)
                    {
                        uint tempValue = projection(item);
                        if (tempValue > MinMax)
                        {
                            MinMax = tempValue;
                        }
                    }
                    break;
            }
            return MinMax;
        }
        public static string[] Split(string src, char splitChar)
        {
            if (string.IsNullOrWhiteSpace(src))
            {
                return null;
            }
            return src.Split(splitChar);
        }

        public static bool IsNullOrLengthError(string[] src, int splitCount)
        {
            if (IsNullOrEmpty(src))
            {
                return true;
            }
            if (src.Length < splitCount)
            {
                return true;
            }
            return false;
        }


        public static int GetCount<T>(T[] src)
        {
            return src.Length;
        }
        public static int GetCount<T>(ICollection<T> src)
        {
            return src.Count;
        }
        public static int GetCount<T>(IEnumerable<T> src)
        {

            return src.Count();
        }

        public static bool IsAllSame<T>(IEnumerable<T> enumerable)
        {
            if (enumerable == null)
            {
                throw new ArgumentNullException("enumerable");
            }

            using (var enumerator = enumerable.GetEnumerator())
            {
                T first = default(T);
                if (enumerator.MoveNext())
                {
                    first = enumerator.Current;
                }

                while (enumerator.MoveNext())
                {
                    if (!(first == null ? enumerator.Current == null : first.Equals(enumerator.Current)))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public static IEnumerable<IEnumerable<T>> Split<T>(IEnumerable<T> source, int parts)
        {
            List<T> list = new List<T>(source);
            int defaultSize = (int)((double)list.Count / (double)parts);
            int offset = list.Count % parts;
            int position = 0;

            for (int i = 0; i < parts; i++)
            {
                int size = defaultSize;
                if (i < offset)
                    size++;

                yield return list.GetRange(position, size);

                position += size;
            }
        }
    }
}
