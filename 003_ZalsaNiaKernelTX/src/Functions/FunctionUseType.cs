using System;
using System.Runtime.InteropServices;

namespace ZalsaNia.Kernel.TX.Functions
{
  /// <summary>
  /// Enum for function use type.
  /// </summary>
  [Guid("3FCB473B-B8C4-4c59-9418-3690FE663DA4")]
  public enum FunctionUseType : byte
  {
    /// <summary>
    /// No function use.
    /// </summary>
    None = 0,

    /// <summary>
    /// The document is a provided function.
    /// </summary>
    Provided = 1,

    /// <summary>
    /// The document is a document defining the function use.
    /// </summary>
    Used = 2
  }
}
