/*
 * Extension helpers over sequences for joining into text, deep cloning, null filtering, skipping
 * up to an element and recursive traversal. WhereNotNull, From and DeepTraverseParentToChild are
 * lazy iterators that run only when enumerated. AsString and DeepClones walk their input at once.
 * ForAll hands its work to PriroraAssert.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PRIRORA.UtilsLib
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// For items a and b with both flags set, the result is "2 [a, b]"; eol is the separator
        /// placed between items.
        /// </summary>
        public static string AsString<T>(this IEnumerable<T> items, bool withCount = false, bool withBrackets = false, string eol = ", ")
        {
            StringBuilder text = new StringBuilder();
            int count = 0;
            foreach (T item in items)
            {
                // The separator goes before every item except the first, so nothing trails the
                // last one.
                if (count++ > 0)
                    text.Append(eol);
                text.Append(item);
            }

            string joined = withBrackets ? "[" + text + "]" : text.ToString();
            return withCount ? count + " " + joined : joined;
        }

        /// <summary>
        /// Eager: each DeepClone result is cast back to T, and a clone of another type throws
        /// InvalidCastException.
        /// </summary>
        public static IEnumerable<T> DeepClones<T>(this IEnumerable<T> items) where T : IDeepCloneable
        {
            List<T> clones = new List<T>();
            foreach (T item in items)
                clones.Add((T)item.DeepClone());
            return clones;
        }

        public static bool ForAll<T>(this IEnumerable<T> items, Predicate<T> predicate)
        {
            return PriroraAssert.ForAll(items, predicate);
        }

        public static IEnumerable<T> WhereNotNull<T>(this IEnumerable<T> items) where T : class
        {
            foreach (T item in items)
            {
                if (item != null)
                    yield return item;
            }
        }

        /// <summary>
        /// Yields from the first element equal to item onward, that element included; for [1, 2, 3,
        /// 2] and 2 it gives 2, 3, 2, and it gives nothing if no element matches.
        /// </summary>
        public static IEnumerable<T> From<T>(this IEnumerable<T> items, T item)
        {
            bool found = false;
            foreach (T candidate in items)
            {
                found = found || EqualityComparer<T>.Default.Equals(candidate, item);
                if (found)
                    yield return candidate;
            }
        }

        /// <summary>
        /// Depth-first, parent before its children; childrenSelector is called once per item, and
        /// each tree level adds one nested iterator.
        /// </summary>
        public static IEnumerable<T> DeepTraverseParentToChild<T>(this IEnumerable<T> items, Func<T, IEnumerable<T>> childrenSelector)
        {
            foreach (T item in items)
            {
                yield return item;
                foreach (T descendant in childrenSelector(item).DeepTraverseParentToChild(childrenSelector))
                    yield return descendant;
            }
        }
    }
}
