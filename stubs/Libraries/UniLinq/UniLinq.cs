// Stand-in for UniLinq (Unity's copy of LINQ): the extension methods the game calls, each handing on to System.Linq.Enumerable.
// Each method has one extra optional parameter, so a file that imports both UniLinq and System.Linq still
// compiles: C# then prefers the System.Linq overload (no default argument needed) instead of reporting an ambiguity.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UniLinq
{
	// Type of the unused optional parameter; it can not be made, so only the default null is ever passed.
	public sealed class UniLinqUnused
	{
		private UniLinqUnused()
		{
		}
	}

	public static class UniLinqEnumerable
	{
		public static IEnumerable<TResult> Cast<TResult>(this IEnumerable source, UniLinqUnused unused = null)
		{
			return System.Linq.Enumerable.Cast<TResult>(source);
		}

		public static IEnumerable<TSource> Where<TSource>(this IEnumerable<TSource> source, Func<TSource, bool> predicate, UniLinqUnused unused = null)
		{
			return System.Linq.Enumerable.Where(source, predicate);
		}

		public static List<TSource> ToList<TSource>(this IEnumerable<TSource> source, UniLinqUnused unused = null)
		{
			return System.Linq.Enumerable.ToList(source);
		}

		public static TAccumulate Aggregate<TSource, TAccumulate>(this IEnumerable<TSource> source, TAccumulate seed, Func<TAccumulate, TSource, TAccumulate> func, UniLinqUnused unused = null)
		{
			return System.Linq.Enumerable.Aggregate(source, seed, func);
		}

		public static bool Contains<TSource>(this IEnumerable<TSource> source, TSource value, UniLinqUnused unused = null)
		{
			return System.Linq.Enumerable.Contains(source, value);
		}

		public static TSource Last<TSource>(this IEnumerable<TSource> source, UniLinqUnused unused = null)
		{
			return System.Linq.Enumerable.Last(source);
		}
	}
}
