/*
 * Wraps any single item, null included, in a one-element lazy sequence.
 */
using System.Collections.Generic;

namespace TeldaVel.Util
{
    public static class EnumerableUtil
    {
        public static IEnumerable<T> Yield<T>(this T item)
        {
            yield return item;
        }
    }
}
