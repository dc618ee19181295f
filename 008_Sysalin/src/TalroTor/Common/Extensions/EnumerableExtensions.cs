using System;
using System.Collections.Generic;

namespace TalroTor.Common.Extensions
{
	/// <summary>
	/// Sequence helpers: an action on each item, a projection, and duplicates dropped by a
	/// comparison.
	/// </summary>
	public static class EnumerableExtensions
	{
		public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
		{
			foreach (T item in source)
			{
				action(item);
			}
		}

		/// <summary>
		/// Each item as the converter gives it.
		/// </summary>
		public static IEnumerable<TResult> CastAs<T, TResult>(this IEnumerable<T> source, Func<T, TResult> converter)
		{
			foreach (T item in source)
			{
				yield return converter(item);
			}
		}

		/// <summary>
		/// The items in order, leaving out each one that equals an earlier one by the comparison.
		/// </summary>
		public static IEnumerable<T> Distinct<T>(this IEnumerable<T> source, Func<T, T, bool> equals)
		{
			List<T> kept = new List<T>();
			foreach (T item in source)
			{
				if (!kept.Exists(k => equals(k, item)))
				{
					kept.Add(item);
					yield return item;
				}
			}
		}
	}
}
