using System;
using System.Collections.Generic;

namespace EvroLio.Utils
{
	public class StructHelper
	{
		public StructHelper()
		{
		}

		/// <summary>
		/// 判斷該Struct是否為NULL
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <typeparam name="TU"></typeparam>
		/// <param name="pair"></param>
		/// <returns></returns>
		public static bool IsNull<T,TU>(KeyValuePair<T,TU> pair){
			// Compares with the default pair, so a real pair whose key and value are both default
			// also counts as null.
			return pair.Equals(default(KeyValuePair<T,TU>));
		}
	}
}
