/*
 * Assertion helpers for debug builds, plus a predicate check over a sequence. Both Assert
 * overloads are Conditional on DEBUG, so calls to them, argument evaluation included, are dropped
 * when DEBUG is not defined. ForAll stays in every build.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace PRIRORA.UtilsLib
{
    public static class PriroraAssert
    {
        [Conditional("DEBUG")]
        public static void Assert(bool condition)
        {
            Debug.Assert(condition);
        }

        [Conditional("DEBUG")]
        public static void Assert(bool condition, string message)
        {
            Debug.Assert(condition, message);
        }

        /// <summary>
        /// Stops at the first item that fails, and returns true for an empty sequence.
        /// </summary>
        public static bool ForAll<T>(IEnumerable<T> items, Predicate<T> predicate)
        {
            foreach (T item in items)
            {
                if (!predicate(item))
                    return false;
            }
            return true;
        }
    }
}
