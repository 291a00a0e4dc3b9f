/*
 * Provides LINQ-style queries over any IEnumerable<T> as extension methods, each built on a plain
 * foreach, so code importing this namespace needs no System.Linq. The searching methods stop at
 * the first decisive item. LastOrDefault, Count and ToArray always walk the whole sequence. A null
 * sequence fails with NullReferenceException at the foreach. Predicates are Predicate<T> rather
 * than Func<T,bool>.
 */
using System;
using System.Collections.Generic;

namespace PRIRORA.Routing.Remote.EnumerableExtensions {
    /// <summary>
    /// The idea behind these is to replace linq so that c# methods can be used without including linq, and optimized for
    /// the programmers use case
    /// </summary>
    internal static class EnumerableExtensions {
        /// <summary>
        /// Returns on the first item without using it, so only one element of a lazy sequence is
        /// ever produced.
        /// </summary>
        public static bool Any<T>( this IEnumerable<T> enumerable ) {
            foreach (var item in enumerable) {
                return true;
            }

            return false;
        }
        
        public static bool Any<T>( this IEnumerable<T> enumerable, Predicate<T> predicate ) {
            foreach (var item in enumerable) {
                if (predicate(item)) return true;
            }

            return false;
        }
        
        /// <summary>
        /// An empty sequence gives true, since no item can fail the predicate.
        /// </summary>
        public static bool All<T>( this IEnumerable<T> enumerable, Predicate<T> predicate ) {
            foreach (var item in enumerable) {
                if (!predicate(item)) return false;
            }

            return true;
        }
        
        /// <summary>
        /// An empty sequence returns default(T), which is null for references or 0 for int, so an
        /// empty sequence and a first item equal to the default look alike.
        /// </summary>
        public static T FirstOrDefault<T>( this IEnumerable<T> enumerable ) {
            foreach (var item in enumerable) {
                return item;
            }
            
            return default(T);
        }
        
        public static T FirstOrDefault<T>( this IEnumerable<T> enumerable, Predicate<T> predicate ) {
            foreach (var item in enumerable) {
                if (predicate(item)) {
                    return item;
                }
            }

            return default(T);
        }
        
        public static T LastOrDefault<T>( this IEnumerable<T> enumerable ) {
            var result = default(T);
            
            foreach (var item in enumerable) {
                result = item;
            }

            return result;
        }
        
        /// <summary>
        /// Keeps overwriting result, so it ends holding the last match; with no match it stays
        /// default(T).
        /// </summary>
        public static T LastOrDefault<T>( this IEnumerable<T> enumerable, Predicate<T> predicate ) {
            var result = default(T);
            
            foreach (var item in enumerable) {
                if (predicate(item)) {
                    result = item;
                }
            }

            return result;
        }
        
        /// <summary>
        /// Unlike FirstOrDefault, an empty sequence throws InvalidOperationException instead of
        /// returning a default.
        /// </summary>
        public static T First<T>( this IEnumerable<T> enumerable ) {
            foreach (var item in enumerable) {
                return item;
            }
            
            throw new InvalidOperationException("Item does not exist.");
        }
        
        public static T First<T>( this IEnumerable<T> enumerable, Predicate<T> predicate ) {
            foreach (var item in enumerable) {
                if (predicate(item)) {
                    return item;
                }
            }

            throw new InvalidOperationException("Item does not exist.");
        }

        /// <summary>
        /// Buffers into a List first to learn the length, then copies element by element into an
        /// exactly sized array; empty input gives an empty array.
        /// </summary>
        public static T[] ToArray<T>( this IEnumerable<T> enumerable ) {
            var list = new List<T>( enumerable );

            var array = new T[list.Count];
            
            for (int i = 0; i < list.Count; i++) {
                array[i] = list[i];
            }

            return array;
        }

        public static int Count<T>( this IEnumerable<T> enumerable ) {
            int count = 0;
            foreach (var item in enumerable) {
                count++;
            }

            return count;
        }
    }
}
