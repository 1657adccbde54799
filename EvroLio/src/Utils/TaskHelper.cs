/*
 * Helpers that check whether a task failed or produced a usable result, and that start lists of
 * tasks from a single task.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

namespace EvroLio.Utils
{
	public static class TaskHelper
	{
		/// <summary>
		/// A null task counts as faulted, so callers treat a missing task the same as a failed one.
		/// </summary>
		public static bool IsFaulted(Task src)
		{
			if (src == null)
			{
				return true;
			}
			return src.IsFaulted;
		}

		/// <summary>
		/// True only for a non-null task that ran to completion with a non-null result; faulted,
		/// canceled or unfinished tasks give false.
		/// </summary>
		public static bool IsOK<TResult>(this Task<TResult> src)
		{
			if (src == null)
			{
				return false;
			}
			if (src.Status != TaskStatus.RanToCompletion)
			{
				return false;
			}
			// Result is only read once the task has run to completion, so it neither blocks nor throws.
			if (src.Result == null)
			{
				return false;
			}
			return true;
		}

		public static List<Task> Create(Task t)
		{
			var list = new List<Task>();
			list.Add(t);
			return list;
		}
		public static void Add(List<Task> list, Task t)
		{
			list.Add(t);
		}

		public static List<Task<T>> Create<T>(Task<T> t)
		{
			var list = new List<Task<T>>();
			list.Add(t);
			return list;
		}
		public static void Add<T>(List<Task<T>> list, Task<T> t)
		{
			list.Add(t);
		}
	}
}
