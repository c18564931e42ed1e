using System;
using System.Collections.Generic;

namespace TopTrack.Business.Services
{
    /// <summary>
    /// Orders strings the way people read them: runs of digits compare by their value, so "1.9.2"
    /// comes before "1.14.0" and "Company 2" before "Company 10"; other runs compare without case.
    /// A null string comes first.
    /// </summary>
    public class AlphanumComparer : IComparer<string>
    {
        public int Compare(string inX, string inY)
        {
            if (inX == null || inY == null)
            {
                return (inX == null ? 0 : 1) - (inY == null ? 0 : 1);
            }
            int lX = 0, lY = 0;
            while (lX < inX.Length && lY < inY.Length)
            {
                string lRunX = NextRun(inX, ref lX);
                string lRunY = NextRun(inY, ref lY);
                int lResult;
                if (char.IsDigit(lRunX[0]) && char.IsDigit(lRunY[0]))
                {
                    // Values of any length: without leading zeros, the longer run is the larger.
                    string lValueX = lRunX.TrimStart('0'), lValueY = lRunY.TrimStart('0');
                    lResult = lValueX.Length != lValueY.Length ? lValueX.Length.CompareTo(lValueY.Length) : string.CompareOrdinal(lValueX, lValueY);
                }
                else
                {
                    lResult = string.Compare(lRunX, lRunY, StringComparison.OrdinalIgnoreCase);
                }
                if (lResult != 0)
                {
                    return lResult;
                }
            }
            // All runs alike so far: the string with runs left over comes last.
            return (inX.Length - lX).CompareTo(inY.Length - lY);
        }

        /// <summary>
        /// Returns the run of digits or of other characters starting at ioIndex, and moves ioIndex past it.
        /// </summary>
        private static string NextRun(string inText, ref int ioIndex)
        {
            int lStart = ioIndex;
            bool lDigits = char.IsDigit(inText[ioIndex]);
            while (ioIndex < inText.Length && char.IsDigit(inText[ioIndex]) == lDigits)
            {
                ioIndex++;
            }
            return inText.Substring(lStart, ioIndex - lStart);
        }
    }
}
