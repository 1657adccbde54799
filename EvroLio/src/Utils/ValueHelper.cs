/*
 * Stateless numeric and formatting helpers for display: zero-padding, double formatting, turning a
 * count into a TimeSpan of a chosen unit, digit counts and padding strings, three-way comparisons
 * and array joining. GetByteUnit scales a signed byte count into the largest fitting binary unit
 * and returns a ByteUniter, which compares such sizes by treating its unit's integer value as a
 * power of 1024. No method keeps state between calls, so they can be called in any order.
 */
using System;
using System.Globalization;
using System.Linq;

namespace EvroLio.Utils
{
	public class ValueHelper
	{
		/// <summary>
		/// Minute is 60 × Second, so the two are in the same unit.
		/// </summary>
		public const int Second = 1000;
		public const int Minute = 60000;

		public ValueHelper()
		{

		}

		/// <summary>
		/// Pads only 0 to 9 with a leading zero, e.g. 7 gives "07"; 10 stays "10" and negatives
		/// such as -3 stay "-3".
		/// </summary>
		public static string ReplaceLessThan10(int src)
		{
			if (src >= 0 &&
				src <= 9)
			{
				return "0" + src.ToString();
			}
			return (src.ToString() ?? "");
		}

		public static string ReplaceLessThan10(long src)
		{
			if (src >= 0 &&
				src <= 9)
			{
				return "0" + src.ToString();
			}
			return (src.ToString() ?? "");
		}

		/// <summary>
		/// The invariant culture always uses a dot as decimal separator, so the output does not
		/// depend on the machine's settings, e.g. 3.14159 with "0.0" gives "3.1".
		/// </summary>
		public static string ToStr(double src, string sfmt)
		{
			return src.ToString(sfmt, CultureInfo.InvariantCulture);
		}

		public static string ToStr(double src)
		{
			return ToStr(src, "0.0");
		}

		/// <summary>
		/// country is a culture name passed to CreateSpecificCulture, so separators follow that
		/// culture, e.g. "de-DE" prints 2.5 as "2,5".
		/// </summary>
		public static string ToStr(double src, string sfmt, string country)
		{
			return src.ToString(sfmt, CultureInfo.CreateSpecificCulture(country));
		}

		/// <summary>
		/// Math.Round rounds midpoints to even by default, so Format(2.5, 0) gives 2 and
		/// Format(3.5, 0) gives 4.
		/// </summary>
		public static double Format(double src, int unitCount)
		{
			return Math.Round(src, unitCount);
		}

		/// <summary>
		/// Empty text or text that is not a long number gives TimeSpan.Zero instead of an
		/// exception.
		/// </summary>
		public static TimeSpan ToTimeSpanFrom(string sLongValue, TimeSpanFlag flag)
		{
			TimeSpan result = TimeSpan.Zero;
			if (StrUtils.IsNullOrEmpty(sLongValue) == false &&
				StrUtils.IsLongNumeric(sLongValue) == true)
			{
				// The value is read as a 64-bit long, matching the long-number check.
				result = ToTimeSpanFrom(Convert.ToInt64(sLongValue), flag);
			}
			return result;
		}

		/// <summary>
		/// Each flag picks the matching TimeSpan factory, e.g. 90 with Minute gives 1:30:00; a flag
		/// no branch matches leaves TimeSpan.Zero.
		/// </summary>
		public static TimeSpan ToTimeSpanFrom(long vLongValue, TimeSpanFlag flag)
		{
			TimeSpan result = TimeSpan.Zero;
			if (flag == TimeSpanFlag.Day)
			{
				result = TimeSpan.FromDays(vLongValue);
			}
			else if (flag == TimeSpanFlag.Hour)
			{
				result = TimeSpan.FromHours(vLongValue);
			}
			else if (flag == TimeSpanFlag.Minute)
			{
				result = TimeSpan.FromMinutes(vLongValue);
			}
			else if (flag == TimeSpanFlag.Second)
			{
				result = TimeSpan.FromSeconds(vLongValue);
			}
			else if (flag == TimeSpanFlag.Millisecond)
			{
				result = TimeSpan.FromMilliseconds(vLongValue);
			}
			else if (flag == TimeSpanFlag.Tick)
			{
				result = TimeSpan.FromTicks(vLongValue);
			}
			return result;
		}

		/// <summary>
		/// Counts decimal digits by range checks, e.g. 4567 falls in 1000 to 9999 and gives 4;
		/// negative values match no range and keep the default 1.
		/// </summary>
		public static int IntLength(int val)
		{
			int result = 1;
			if (val >= 0 &&
				val <= 9)
			{
				result = 1;
			}
			else if (val >= 10 &&
				val <= 99)
			{
				result = 2;
			}
			else if (val >= 100 &&
				val <= 999)
			{
				result = 3;
			}
			else if (val >= 1000 &&
				val <= 9999)
			{
				result = 4;
			}
			else if (val >= 10000 &&
				val <= 99999)
			{
				result = 5;
			}
			else if (val >= 100000 &&
				val <= 999999)
			{
				result = 6;
			}
			else if (val >= 1000000 &&
				val <= 9999999)
			{
				result = 7;
			}
			else if (val >= 10000000 &&
				val <= 99999999)
			{
				result = 8;
			}
			else if (val >= 100000000 &&
				val <= 999999999)
			{
				result = 9;
			}
			else if (val >= 1000000000 &&
				val <= Int32.MaxValue)
			{
				result = 10;
			}
			return result;
		}

		/// <summary>
		/// Returns only the padding, not the number: as many singleString characters as maxVal has
		/// digits more than src, e.g. src 7 and maxVal 100 give 3 − 1 = 2 characters. When src has
		/// as many digits as maxVal or more, the result is empty.
		/// </summary>
		public static string IntLengthToString(int src, int maxVal, char singleString)
		{
			string result = "";
			int cnt_src = IntLength(src);
			int cnt_max = IntLength(maxVal);
			int cnt = cnt_max - cnt_src;
			if (cnt <= 0)
			{
				return result;
			}
			for (int i = 0; i < cnt; i++)
			{
				result += singleString.ToString();
			}
			return result;
		}

		public static string IntLengthToZeroString(int src, int maxVal)
		{
			return IntLengthToString(src, maxVal, '0');
		}

		/// <summary>
		/// Same range scheme as IntLength over the 64-bit range, up to 19 digits; negative values
		/// also give 1.
		/// </summary>
		public static int LongLength(long val)
		{
			int result = 1;
			if (val >= 0 &&
				val <= 9)
			{
				result = 1;
			}
			else if (val >= 10 &&
				val <= 99)
			{
				result = 2;
			}
			else if (val >= 100 &&
				val <= 999)
			{
				result = 3;
			}
			else if (val >= 1000 &&
				val <= 9999)
			{
				result = 4;
			}
			else if (val >= 10000 &&
				val <= 99999)
			{
				result = 5;
			}
			else if (val >= 100000 &&
				val <= 999999)
			{
				result = 6;
			}
			else if (val >= 1000000 &&
				val <= 9999999)
			{
				result = 7;
			}
			else if (val >= 10000000 &&
				val <= 99999999)
			{
				result = 8;
			}
			else if (val >= 100000000 &&
				val <= 999999999)
			{
				result = 9;
			}
			else if (val >= 1000000000 &&
				val <= 9999999999)
			{
				result = 10;
			}
			else if (val >= 10000000000 &&
				val <= 99999999999)
			{
				result = 11;
			}
			else if (val >= 100000000000 &&
				val <= 999999999999)
			{
				result = 12;
			}
			else if (val >= 1000000000000 &&
				val <= 9999999999999)
			{
				result = 13;
			}
			else if (val >= 10000000000000 &&
				val <= 99999999999999)
			{
				result = 14;
			}
			else if (val >= 100000000000000 &&
				val <= 999999999999999)
			{
				result = 15;
			}
			else if (val >= 1000000000000000 &&
				val <= 9999999999999999)
			{
				result = 16;
			}
			else if (val >= 10000000000000000 &&
				val <= 99999999999999999)
			{
				result = 17;
			}
			else if (val >= 100000000000000000 &&
				val <= 999999999999999999)
			{
				result = 18;
			}
			else if (val >= 1000000000000000000 &&
				val <= Int64.MaxValue)
			{
				result = 19;
			}
			return result;
		}

		/// <summary>
		/// 64-bit counterpart of IntLengthToString, e.g. src 42 and maxVal 99999 give 5 − 2 = 3
		/// padding characters.
		/// </summary>
		public static string LongLengthToString(long src, long maxVal, char singleString)
		{
			string result = "";
			int cnt_src = LongLength(src);
			int cnt_max = LongLength(maxVal);
			int cnt = cnt_max - cnt_src;
			if (cnt <= 0)
			{
				return result;
			}
			for (int i = 0; i < cnt; i++)
			{
				result += singleString.ToString();
			}
			return result;
		}

		public static string LongLengthToZeroString(long src, long maxVal)
		{
			return LongLengthToString(src, maxVal, '0');
		}

		/// <summary>
		/// First when val is greater, Second when val2 is, Equal when neither is.
		/// </summary>
		public static MaxParam GetMax(long val, long val2)
		{
			MaxParam result = MaxParam.Equal;
			if (val > val2)
			{
				return MaxParam.First;
			}
			else if (val2 > val)
			{
				return MaxParam.Second;
			}
			return result;
		}

		public static MaxParam GetMax(ulong val, ulong val2)
		{
			MaxParam result = MaxParam.Equal;
			if (val > val2)
			{
				return MaxParam.First;
			}
			else if (val2 > val)
			{
				return MaxParam.Second;
			}
			return result;
		}

		/// <summary>
		/// Every comparison with NaN is false, so a NaN argument yields Equal.
		/// </summary>
		public static MaxParam GetMax(double val, double val2)
		{
			MaxParam result = MaxParam.Equal;
			if (val > val2)
			{
				return MaxParam.First;
			}
			else if (val2 > val)
			{
				return MaxParam.Second;
			}
			return result;
		}

		/// <summary>
		/// Mirror of GetMax: First means val is the smaller one.
		/// </summary>
		public static MaxParam GetMin(long val, long val2)
		{
			MaxParam result = MaxParam.Equal;
			if (val < val2)
			{
				return MaxParam.First;
			}
			else if (val2 < val)
			{
				return MaxParam.Second;
			}
			return result;
		}

		public static MaxParam GetMin(ulong val, ulong val2)
		{
			MaxParam result = MaxParam.Equal;
			if (val < val2)
			{
				return MaxParam.First;
			}
			else if (val2 < val)
			{
				return MaxParam.Second;
			}
			return result;
		}

		public static MaxParam GetMin(double val, double val2)
		{
			MaxParam result = MaxParam.Equal;
			if (val < val2)
			{
				return MaxParam.First;
			}
			else if (val2 < val)
			{
				return MaxParam.Second;
			}
			return result;
		}

		/// <summary>
		/// Picks the largest unit whose threshold the absolute value reaches, then shifts the
		/// signed value right by ten bits fewer than that unit needs and leaves the last step to
		/// the shared division by 1024. For 1,610,612,736 bytes the GB branch gives 1610612736
		/// &gt;&gt; 20 = 1536, and 1536 / 1024 = 1.5 GB. The shift keeps the sign, so negative
		/// counts give negative sizes.
		/// </summary>
		public static ByteUniter GetByteUnit(long i)
		{
			long l = i < 0 ? -i : i;
			ByteUniter result = new ByteUniter();
			if (l >= 1152921504606846976)
			{
				result.Unit = ByteUnitFlag.EB;
				result.Size = i >> 50;
			}
			else if (l >= 1125899906842624)
			{
				result.Unit = ByteUnitFlag.PB;
				result.Size = i >> 40;
			}
			else if (l >= 1099511627776)
			{
				result.Unit = ByteUnitFlag.TB;
				result.Size = i >> 30;
			}
			else if (l >= 1073741824)
			{
				result.Unit = ByteUnitFlag.GB;
				result.Size = i >> 20;
			}
			else if (l >= 1048576)
			{
				result.Unit = ByteUnitFlag.MB;
				result.Size = i >> 10;
			}
			else if (l >= 1024)
			{
				result.Unit = ByteUnitFlag.KB;
				result.Size = i;
			}
			else
			{
				result.Unit = ByteUnitFlag.B;
				// Below 1024 bytes the size is reported as the byte count, and the
				// division is skipped.
				result.Size = i;
				return result;
			}
			
			// Size is a double, so this last step keeps a fraction, e.g. 1536 becomes 1.5 rather
			// than 1.
			result.Size /= 1024;
			return result;
		}

		/// <summary>
		/// The result's length is the sum of both lengths and second starts right after first, e.g.
		/// [1,2] and [3] give [1,2,3].
		/// </summary>
		public static T[] Combine<T>(T[] first, T[] second)
		{
			T[] ret = new T[first.Length + second.Length];
			Array.Copy(first, 0, ret, 0, CollectionHelper.GetCount(first));
			Array.Copy(second, 0, ret, first.Length, CollectionHelper.GetCount(second));
			return ret;
		}

		public static T[] Combine<T>(T[] first, T[] second, T[] third)
		{
			T[] ret = new T[first.Length + second.Length + third.Length];
			Array.Copy(first, 0, ret, 0, CollectionHelper.GetCount(first));
			Array.Copy(second, 0, ret, first.Length, CollectionHelper.GetCount(second));
			Array.Copy(third, 0, ret, first.Length + second.Length, CollectionHelper.GetCount(third));
			return ret;
		}

		/// <summary>
		/// offset grows by each array's length, so the arrays keep their order, e.g. [a], [b,c] and
		/// [d] give [a,b,c,d].
		/// </summary>
		public static T[] Combine<T>(params T[][] arrays)
		{
			T[] ret = new T[arrays.Sum(x => x.Length)];
			int offset = 0;
			foreach (T[] data in arrays)
			{
				Array.Copy(data, 0, ret, offset, CollectionHelper.GetCount(data));
				offset += data.Length;
			}
			return ret;
		}
	}

	/// <summary>
	/// Unit and size produced by GetByteUnit.
	/// </summary>
	public class ByteUniter
	{
		public ByteUnitFlag Unit;
		public double Size;

		public ByteUniter()
		{
			Unit = ByteUnitFlag.B;
			Size = 0d;
		}

		/// <summary>
		/// Exact match of both fields, so 1 KB and 1024 B are not equal.
		/// </summary>
		public bool IsEqual(double size, ByteUnitFlag flag)
		{
			if (Size == size &&
				Unit == flag)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// True when this size is larger than the given pair; both are converted to bytes first, so
		/// 2 GB is larger than 500 MB.
		/// </summary>
		public bool IsLargeThan(double size, ByteUnitFlag flag)
		{
			if (Size * Math.Pow(1024, (int)Unit) <= size * Math.Pow(1024, (int)flag))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Compares units only and ignores Size: true when Unit equals flag or is greater, so 0.1
		/// GB counts as larger than MB.
		/// </summary>
		public bool IsLargeThan(ByteUnitFlag flag)
		{
			if (Unit < flag)
			{
				return false;
			}
			return true;
		}
	}
}
