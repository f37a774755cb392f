/*
 * Turns a byte count into a size with a unit, dividing by 1024 at each step: 1536 gives 1.5 KB and
 * 1024 gives 1 KB. An int never needs more than three divisions, so the index stays within the
 * four suffixes.
 */
using System;

namespace LANRAREL.classes.helpers.utils
{
    public static class ByteFormatter
    {
        public static string Format(int bytes)
        {
            string[] suffix = { "B", "KB", "MB", "GB" };
            double dblBytes = bytes;
            int i = 0;
            while (dblBytes >= 1024 && ++i < suffix.Length)
            {
                dblBytes = (dblBytes / 1024);
            }
            return String.Format("{0:0.##} {1}", dblBytes, suffix[i]);
        }
    }
}
