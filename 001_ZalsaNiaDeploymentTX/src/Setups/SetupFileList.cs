using System;
using System.Collections.Generic;

namespace ZalsaNia.Deployment.TX.Setups
{
    /// <summary>
    /// Represents a collection of setup files.
    /// </summary>
    internal class SetupFileList : List<SetupFile>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SetupFileList" /> class.
        /// </summary>
        public SetupFileList()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sorts this instance by path.
        /// </summary>
        public void SortByPath()
        {
            // Sort is not stable, so files whose paths compare equal may come out in any order.
            Sort(Comparison);
        }

        /// <summary>
        /// Compares paths.
        /// </summary>
        /// <param name="x">First path.</param>
        /// <param name="y">Second path.</param>
        /// <returns>The comparison result.</returns>
        private int Comparison(SetupFile x, SetupFile y)
        {
            string evPath1 = x.RelativePath;
            string evPath2 = y.RelativePath;

            int evLastPartStart1 = 0;
            int evLastPartStart2 = 0;
            while (true)
            {
                evLastPartStart1 = evPath1.IndexOf("\\", evLastPartStart1);
                evLastPartStart2 = evPath2.IndexOf("\\", evLastPartStart2);

                // When no separator is left in either path, the whole paths are compared ignoring
                // case.
                if (evLastPartStart1 == -1 && evLastPartStart2 == -1)
                {
                    return String.Compare(evPath1, evPath2, true);
                }
                // When only one path has a further separator, the subtraction gives a negative
                // result for the side with none. That puts files directly in a folder before files
                // in its subfolders. For example, a\x sorts before a\b\y.
                if (evLastPartStart1 == -1 || evLastPartStart2 == -1)
                {
                    return evLastPartStart1 - evLastPartStart2;
                }

                string evFolderName1 = evPath1.Substring(0, evLastPartStart1);
                string evFolderName2 = evPath2.Substring(0, evLastPartStart2);
                // Once the folder prefixes differ, the loop stops and the whole paths are compared
                // ignoring case.
                if (String.Compare(evFolderName1, evFolderName2, true) != 0)
                {
                    break;
                }

                // The search moves past the separator just found, so the next pass finds the
                // following level.
                evLastPartStart1++;
                evLastPartStart2++;
            }

            return String.Compare(evPath1, evPath2, true);
        }

        #endregion
    }
}
