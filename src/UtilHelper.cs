/*
 * Static helpers: a day number for a date, the absolute day gap between two dates, and replacement
 * of path-unsafe characters with '-'.
 */
using System;
using System.IO;

namespace telbeRex
{
    class UtilHelper
    {
        private UtilHelper()
        { }

        internal static int DateToJulian(DateTime date)
        {
            int theDay = date.Day;
            int theMonth = date.Month;
            int theYear = date.Year;
            // January and February count as months 13 and 14 of the year before, so a leap day
            // falls at the end of the counted year. Example: 2000-03-01 gives 1 + 0 + 730000 + 500
            // - 20 + 5 + 1721119 = 2451605.
            if (theMonth < 3)
            {
                theMonth = theMonth + 12;
                theYear--;
            }

            int remainder;
            int JulianDay = theDay + Math.DivRem((153 * theMonth - 457), 5, out remainder) + (365 * theYear)
                + ((int)Math.Floor((double)theYear / 4)) - ((int)Math.Floor((double)theYear / 100)) +
                ((int)Math.Floor((double)theYear / 400)) + 1721119;

            return JulianDay;
        }

        /// <summary>
        /// Only day, month and year enter the count, so times of day are ignored and argument order
        /// does not matter.
        /// </summary>
        internal static int Diff(DateTime date1, DateTime date2)
        {
            int date1Julian = DateToJulian(date1);
            int date2Julian = DateToJulian(date2);

            int diff = date1Julian - date2Julian;

            if (diff < 0)
                diff = diff * -1;

            return diff;
        }

        /// <summary>
        /// Example: AC/DC: Live? becomes AC-DC- Live-.
        /// </summary>
        internal static String ReplaceInvalidChars(String text)
        {
            char[] c = Path.GetInvalidPathChars();

            foreach (char invalidChar in c)
            {
                text = text.Replace(invalidChar, '-');
            }

            text = text.Replace('/', '-');
            text = text.Replace('\\', '-');
            text = text.Replace('|', '-');
            text = text.Replace(':', '-');
            text = text.Replace('*', '-');
            text = text.Replace('>', '-');
            text = text.Replace('<', '-');
            text = text.Replace('?', '-');
            text = text.Replace('"', '-');

            return text;
        }
    }
}
