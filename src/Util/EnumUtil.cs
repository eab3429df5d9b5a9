/*
 * Joins enum Q's member names into one string, one name per line.
 */
using System;

namespace TeldaVel.Util
{
    public static class EnumUtil
    {
        public static string GetEnumNameListing<Q>() where Q : struct, Enum
        {
            return string.Join(Environment.NewLine, Enum.GetNames(typeof(Q)));
        }
    }
}
