using System;
using System.Runtime.InteropServices;

using ZalsaNia.Kernel.SX;

namespace ZalsaNia.Kernel.TX.FormattedNames
{
  /// <summary>
  /// Counter type.
  /// </summary>
  [Guid("A3C55D2E-201D-4F2F-992C-C1DA02796233")]
  public enum FormattedNameCounterType
  {
    /// <summary>
    /// Unknown.
    /// </summary>
    Unknown = 0,

    /// <summary>
    /// Numeric.
    /// </summary>
    Numeric = 1,

    /// <summary>
    /// Alphabetic (lower case).
    /// </summary>
    AlphabeticLowerCase = 2,

    /// <summary>
    /// Alphabetic (upper case).
    /// </summary>
    AlphabeticUpperCase = 3,

    /// <summary>
    /// Names other code uses for the same counters.
    /// </summary>
    None = Unknown,
    Number = Numeric,
    AlphabeticalLower = AlphabeticLowerCase,
    AlphabeticalUpper = AlphabeticUpperCase
  }
}
