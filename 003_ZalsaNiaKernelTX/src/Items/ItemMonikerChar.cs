using ZalsaNia.Kernel.SX;

namespace ZalsaNia.Kernel.TX.Items
{
  /// <summary>
  /// Delimiter bytes used in item monikers; each value is the ASCII code of its character.
  /// KeyLevelSeparator, AuxiliarySeparator and MergeSeparator all equal ',' (44), so these three
  /// enum values cannot be told apart. ToString or Enum.GetName on 44 gives only one of the three
  /// names, and a switch statement may not list more than one of them. A parser can tell these
  /// commas apart only by the enclosing start and end characters, such as '{' '}', '(' ')' or '['
  /// ']'.
  /// </summary>
  public enum ItemMonikerChar : byte
  {
    /// <summary>
    /// Item key level start char.
    /// </summary>
    KeyLevelStart = (byte)'{',

    /// <summary>
    /// Item key level end char.
    /// </summary>
    KeyLevelEnd = (byte)'}',

    /// <summary>
    /// Item key level separator char.
    /// </summary>
    KeyLevelSeparator = (byte)',',

    /// <summary>
    /// Item key separator char.
    /// </summary>
    KeySeparator = (byte)'.',

    /// <summary>
    /// Item auxiliary start char.
    /// </summary>
    AuxiliaryStart = (byte)'(',

    /// <summary>
    /// Item auxiliary end char.
    /// </summary>
    AuxiliaryEnd = (byte)')',

    /// <summary>
    /// Item auxiliary separator char.
    /// </summary>
    AuxiliarySeparator = (byte)',',

    /// <summary>
    /// Item auxiliary string start char.
    /// </summary>
    AuxiliaryStringStart = (byte)'<',

    /// <summary>
    /// Item auxiliary string end char.
    /// </summary>
    AuxiliaryStringEnd = (byte)'>',

    /// <summary>
    /// Item modification separator char.
    /// </summary>
    ModificationSeparator = (byte)'+',

    /// <summary>
    /// Item split separator char.
    /// </summary>
    SplitSeparator = (byte)'/',

    /// <summary>
    /// Item merge start char.
    /// </summary>
    MergeStart = (byte)'[',

    /// <summary>
    /// Item merge end char.
    /// </summary>
    MergeEnd = (byte)']',

    /// <summary>
    /// Item merge separator char.
    /// </summary>
    MergeSeparator = (byte)',',

    /// <summary>
    /// Item unsafe char.
    /// </summary>
    Unsafe = (byte)'?',

    /// <summary>
    /// Names the moniker code uses for the same characters.
    /// </summary>
    OpeningParentheses = AuxiliaryStart,
    ClosingParentheses = AuxiliaryEnd,
    AuxiliaryIdentifiersSeparator = AuxiliarySeparator,
    AdditionalIdentifiersOpening = AuxiliaryStringStart,
    AdditionalIdentifiersClosing = AuxiliaryStringEnd,
    AdditionalIdentifiersSeparator = AuxiliarySeparator,
    LevelOpeningBracket = KeyLevelStart,
    LevelClosingBracket = KeyLevelEnd,
    MergeOpeningBracket = MergeStart,
    MergeClosingBracket = MergeEnd
  }
}
