using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.TX.Pdm;
using Double = ZalsaNia.Kernel.SX.Double;
using Math = System.Math;
using String = System.String;


namespace ZalsaNia.Kernel.TX.Units {
  /// <summary>
  /// This class represents a unit type and configuration.
  /// </summary>
  [Serializable]
  [DebuggerDisplay("UnitType = {UnitType}; UnitIndex = {UnitIndex}; DecimalDigits = {DecimalDigits}")]
  public struct UnitFormat : IEquatable<UnitFormat>, IComparable<UnitFormat>, IMemoryUsage, ISerializable {
    /// <summary>
    /// Empty unit format.
    /// </summary>
    public static readonly UnitFormat Empty = new UnitFormat(UnitId.Empty);

    /// <summary>
    /// Maximum number of decimal digits allowed.
    /// </summary>
    public const byte MaxDecimalDigits = 15;
    /// <summary>
    /// Used by UnitFormat(UnitId), as the floor in MakePrecise, and as the lower bound when a parse
    /// infers the decimal count from the text.
    /// </summary>
    private const byte DefaultDecimalDigits = 6;

    /// <summary>
    /// Bit set of UnitFormatFlags; the separator choice occupies the SeparatorMask bits, while each
    /// boolean property owns one bit.
    /// </summary>
    private UnitFormatFlags flags;
    private UnitId unitId;
    /// <summary>
    /// Older file versions store this field in one byte, as do Convert(out int, out short) and
    /// Set(int, short).
    /// </summary>
    private ushort denominator;
    /// <summary>
    /// Two nibbles: the low one is DecimalDigits and the high one MinDecimalDigits; assigning the
    /// whole byte, as the constructor, MakePrecise and the parsers do, resets MinDecimalDigits to
    /// 0.
    /// </summary>
    private byte decimalDigitsField;
    /// <summary>
    /// Two nibbles: the low one holds the negated ScientificThresholdExponent (stored 0..15 meaning
    /// 0 down to −15), the high one ScientificCeilingExponent.
    /// </summary>
    private byte scientificExponents;

    #region  Constructors & Destructor

    /// <summary>
    /// Constructs a unit.
    /// </summary>
    /// <param name="inUnitType">Unit type</param>
    public UnitFormat(UnitType inUnitType) : this(Session.UsesImperialDefault ? UnitTypeDefinition.Definitions[(byte)inUnitType].DefaultImperialUnit.Id : UnitTypeDefinition.Definitions[(byte)inUnitType].DefaultMetricUnit.Id) { }

    /// <summary>
    /// Constructs a unit.
    /// </summary>
    /// <param name="inUnitId">Unit identifier</param>
    public UnitFormat(UnitId inUnitId) : this(UnitFormatFlags.RemovesTrailingZeros, inUnitId, DefaultDecimalDigits, 8) { }

    /// <summary>
    /// Constructs a unit.
    /// </summary>
    /// <param name="inFlags">Flags</param>
    /// <param name="inUnitId">Unit identifier</param>
    /// <param name="inDecimalDigits">Number of decimals</param>
    /// <param name="inDenominator">Fraction denominator</param>
    internal UnitFormat(UnitFormatFlags inFlags, UnitId inUnitId, byte inDecimalDigits, ushort inDenominator) {
      // The range check keeps the count inside the low nibble; a larger value would spill into the
      // MinDecimalDigits nibble of decimalDigitsField.
      if (inDecimalDigits > MaxDecimalDigits) {
        throw new ArgumentOutOfRangeException("inDecimalDigits", "Invalid number of digits.");
      }
      flags = inFlags;
      unitId = inUnitId;
      // Stored whole, so MinDecimalDigits starts at 0, which AppendFormat reads as 'all
      // DecimalDigits are required' when trailing zeros are kept.
      decimalDigitsField = inDecimalDigits;
      denominator = inDenominator;
      scientificExponents = 0;
    }

    /// <summary>
    /// Deserialize a unit.
    /// </summary>
    /// <param name="inReader">Reader</param>
    public UnitFormat(IReader inReader) {
      // The read order must mirror Write: flags, unit identifier, decimal-digit byte, denominator,
      // then the exponent byte when the file version carries it.
      flags = (UnitFormatFlags)inReader.ReadUInt16();
      unitId = new UnitId(inReader);
      decimalDigitsField = inReader.ReadByte();
      // Older files hold the denominator in a single byte and newer ones in a full ushort, using
      // the same version test as Write.
      if (inReader.FileVersion.IsBefore(7, 14, 97)) {
        denominator = inReader.ReadByte();
      } else {
        denominator = inReader.ReadUInt16();
      }
      // Files from the older range, or from the version band tested in the second clause, have no
      // exponent byte, so both nibbles start at 0.
      if (inReader.FileVersion.IsBefore(7, 7, 147) || !inReader.FileVersion.IsBefore(7, 8, 0) && inReader.FileVersion.IsBefore(7, 8, 4)) {
        scientificExponents = 0;
      } else {
        scientificExponents = inReader.ReadByte();
      }
    }

    /// <summary>
    /// Deserialize a unit.
    /// </summary>
    /// <param name="info">Serialization informations</param>
    /// <param name="context">Streaming context</param>
    public UnitFormat(SerializationInfo info, StreamingContext context) : this(new SerializationBinaryReader(info)) { }
    #endregion Constructors & Destructor
    #region  Operators

    /// <summary>
    /// Indicates if the 2 specified unit formats are equal.
    /// </summary>
    /// <param name="inUF1">First unit format to compare</param>
    /// <param name="inUF2">Second unit format to compare</param>
    public static bool operator ==(UnitFormat inUF1, UnitFormat inUF2) {
      // Equality covers all five fields, so two formats for the same unit that differ only in
      // decimals or flags are not equal.
      if (inUF1.flags != inUF2.flags) {
        return false;
      }
      if (inUF1.unitId != inUF2.unitId) {
        return false;
      }
      if (inUF1.decimalDigitsField != inUF2.decimalDigitsField) {
        return false;
      }
      if (inUF1.denominator != inUF2.denominator) {
        return false;
      }
      if (inUF1.scientificExponents != inUF2.scientificExponents) {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Indicates if the 2 specified unit formats are not equal.
    /// </summary>
    /// <param name="inUF1">First unit format to compare</param>
    /// <param name="inUF2">Second unit format to compare</param>
    public static bool operator !=(UnitFormat inUF1, UnitFormat inUF2) {
      // Mirror of ==, checking the fields in the same order and returning on the first difference.
      if (inUF1.flags != inUF2.flags) {
        return true;
      }
      if (inUF1.unitId != inUF2.unitId) {
        return true;
      }
      if (inUF1.decimalDigitsField != inUF2.decimalDigitsField) {
        return true;
      }
      if (inUF1.denominator != inUF2.denominator) {
        return true;
      }
      if (inUF1.scientificExponents != inUF2.scientificExponents) {
        return true;
      }
      return false;
    }
    #endregion Operators
    #region  Properties

    /// <summary>
    /// Indicates if trailing zeros are removed.
    /// </summary>
    public bool RemovesTrailingZeros {
      get {
        // Each boolean property reads or toggles a single flag bit and leaves every other bit
        // untouched.
        return ((flags & UnitFormatFlags.RemovesTrailingZeros) != 0);
      }
      set {
        if (value) {
          flags |= UnitFormatFlags.RemovesTrailingZeros;
        } else {
          flags &= ~UnitFormatFlags.RemovesTrailingZeros;
        }
      }
    }

    /// <summary>
    /// Indicates if the leading 0 is removed.
    /// </summary>
    public bool RemovesLeadingZero {
      get {
        return ((flags & UnitFormatFlags.RemovesLeadingZero) != 0);
      }
      set {
        if (value) {
          flags |= UnitFormatFlags.RemovesLeadingZero;
        } else {
          flags &= ~UnitFormatFlags.RemovesLeadingZero;
        }
      }
    }

    /// <summary>
    /// Indicates if the real format is a fraction.
    /// </summary>
    public bool UsesFraction {
      get {
        return ((flags & UnitFormatFlags.UsesFraction) != 0);
      }
      set {
        if (value) {
          flags |= UnitFormatFlags.UsesFraction;
        } else {
          flags &= ~UnitFormatFlags.UsesFraction;
        }
      }
    }

    /// <summary>
    /// Indicates if the fraction has an integral part.
    /// </summary>
    public bool UsesFractionWithIntegralPart {
      get {
        // Stored inverted: the bit means 'no integral part', so a cleared bit reads as true and
        // formats built with default flags print mixed numbers like 2 3/8 rather than 19/8.
        return ((flags & UnitFormatFlags.UsesFractionWithoutIntegralPart) == 0);
      }
      set {
        if (value) {
          flags &= ~UnitFormatFlags.UsesFractionWithoutIntegralPart;
        } else {
          flags |= UnitFormatFlags.UsesFractionWithoutIntegralPart;
        }
      }
    }

    /// <summary>
    /// Indicates if the real format is a scientific notation.
    /// </summary>
    public bool UsesScientificNotation {
      get {
        return ((flags & UnitFormatFlags.UsesScientificNotation) != 0);
      }
      set {
        if (value) {
          flags |= UnitFormatFlags.UsesScientificNotation;
        } else {
          flags &= ~UnitFormatFlags.UsesScientificNotation;
        }
      }
    }

    /// <summary>
    /// Indicates if the real format rounds to significant digits.
    /// </summary>
    public bool RoundsToSignificantDigits {
      get {
        return ((flags & UnitFormatFlags.RoundsToSignificantDigits) != 0);
      }
      set {
        if (value) {
          flags |= UnitFormatFlags.RoundsToSignificantDigits;
        } else {
          flags &= ~UnitFormatFlags.RoundsToSignificantDigits;
        }
      }
    }

    /// <summary>
    /// Indicates the scientific threshold exponent.
    /// </summary>
    public sbyte ScientificThresholdExponent {
      // Masking with 15 keeps the result in −15..0 whatever the high nibble holds; a stored 3
      // reads as −3.
      get { return (sbyte)-(scientificExponents & 15); }
      set {
        // Clearing the low nibble first preserves the ceiling in the high nibble; the value is
        // negated and bounded by SX.Math.Fit between 0 and 15 before it is stored, so −3 stores 3.
        scientificExponents &= 240;
        scientificExponents |= (byte)SX.Math.Fit(0, 15, unchecked(-value));
      }
    }

    /// <summary>
    /// Indicates the scientific ceiling exponent.
    /// </summary>
    public byte ScientificCeilingExponent {
      // Taken from the high nibble, so the result always lies in 0..15.
      get { return (byte)(scientificExponents >> 4); }
      set {
        // Keeps the threshold nibble and replaces the high nibble with the value, bounded by
        // SX.Math.Fit between 0 and 15 and shifted up four bits.
        scientificExponents &= 15;
        scientificExponents |= (byte)(SX.Math.Fit(0, 15, value) << 4);
      }
    }

    /// <summary>
    /// Indicates if the real format rounds to the closest fraction.
    /// </summary>
    public bool RoundsToFraction {
      get {
        return ((flags & UnitFormatFlags.RoundsToFraction) != 0);
      }
      set {
        if (value) {
          flags |= UnitFormatFlags.RoundsToFraction;
        } else {
          flags &= ~UnitFormatFlags.RoundsToFraction;
        }
      }
    }

    /// <summary>
    /// Indicates if the real format tries to simplify the real fraction.
    /// </summary>
    public bool SimplifiesFraction {
      get {
        return ((flags & UnitFormatFlags.SimplifiesFraction) != 0);
      }
      set {
        if (value) {
          flags |= UnitFormatFlags.SimplifiesFraction;
        } else {
          flags &= ~UnitFormatFlags.SimplifiesFraction;
        }
      }
    }

    /// <summary>
    /// Indicates if the real format uses fraction characters.
    /// </summary>
    public bool UsesFractionCharacters {
      get {
        return ((flags & UnitFormatFlags.UsesFractionCharacters) != 0);
      }
      set {
        if (value) {
          flags |= UnitFormatFlags.UsesFractionCharacters;
        } else {
          flags &= ~UnitFormatFlags.UsesFractionCharacters;
        }
      }
    }

    /// <summary>
    /// Indicates if the real format omits the end symbol.
    /// </summary>
    public bool OmitsEndSymbol {
      get {
        return ((flags & UnitFormatFlags.OmitsEndSymbol) != 0);
      }
      set {
        if (value) {
          flags |= UnitFormatFlags.OmitsEndSymbol;
        } else {
          flags &= ~UnitFormatFlags.OmitsEndSymbol;
        }
      }
    }

    /// <summary>
    /// Indicates if the real format uses the alternate symbol.
    /// </summary>
    public bool UsesAlternateSymbol {
      get {
        return ((flags & UnitFormatFlags.UsesAlternateSymbol) != 0);
      }
      set {
        if (value) {
          flags |= UnitFormatFlags.UsesAlternateSymbol;
        } else {
          flags &= ~UnitFormatFlags.UsesAlternateSymbol;
        }
      }
    }

    /// <summary>
    /// Indicates if the real format uses exponent characters in symbol.
    /// </summary>
    public bool UsesExponentCharactersInSymbol {
      get {
        return ((flags & UnitFormatFlags.UsesExponentCharactersInSymbol) != 0);
      }
      set {
        if (value) {
          flags |= UnitFormatFlags.UsesExponentCharactersInSymbol;
        } else {
          flags &= ~UnitFormatFlags.UsesExponentCharactersInSymbol;
        }
      }
    }

    /// <summary>
    /// Gets or sets separator between complex units.
    /// </summary>
    public string Separator {
      get {
        // Only the separator bits are compared; a combination matching none of the three cases
        // reads as the empty separator.
        switch (flags & UnitFormatFlags.SeparatorMask) {
          case UnitFormatFlags.EmptySeparator: return string.Empty;
          case UnitFormatFlags.SpaceSeparator: return " ";
          case UnitFormatFlags.HyphenSeparator: return "-";
          default: return string.Empty;
        }
      }
      set {
        // Any string other than a single space or a hyphen, null included, stores the empty
        // separator, so the getter then returns an empty string.
        if (value == string.Empty) {
          flags = flags & ~UnitFormatFlags.SeparatorMask | UnitFormatFlags.EmptySeparator;
        } else if (value == " ") {
          flags = flags & ~UnitFormatFlags.SeparatorMask | UnitFormatFlags.SpaceSeparator;
        } else if (value == "-") {
          flags = flags & ~UnitFormatFlags.SeparatorMask | UnitFormatFlags.HyphenSeparator;
        } else {
          flags = flags & ~UnitFormatFlags.SeparatorMask | UnitFormatFlags.EmptySeparator;
        }
      }
    }

    /// <summary>
    /// Gets or sets unit identifier.
    /// </summary>
    public UnitId UnitId {
      get { return unitId; }
      set { unitId = value; }
    }

    /// <summary>
    /// Gets unit type.
    /// </summary>
    public UnitType UnitType {
      get { return unitId.Type; }
    }

    /// <summary>
    /// Gets unit index.
    /// </summary>
    public byte UnitIndex {
      get { return unitId.Index; }
    }

    /// <summary>
    /// Indicates if the unit format is empty.
    /// </summary>
    public bool IsEmpty {
      // Decided by the unit identifier alone; decimals, flags and denominator do not affect
      // emptiness.
      get { return UnitId.IsEmpty; }
    }

    /// <summary>
    /// Indicates the number of decimal digits to print.
    /// </summary>
    public byte DecimalDigits {
      // Low nibble of decimalDigitsField.
      get { return (byte)(decimalDigitsField & 15); }
      set {
        if (value > MaxDecimalDigits) {
          throw new Exception("Invalid number of digits.");
        }
        // Values above 15 have already thrown; the low nibble is cleared and the new count ORed
        // in, leaving MinDecimalDigits in the high nibble intact.
        decimalDigitsField &= 240;
        decimalDigitsField |= value;
      }
    }

    /// <summary>
    /// Indicates the minimum number of decimal digits to print.
    /// </summary>
    public byte MinDecimalDigits {
      get { return (byte)(decimalDigitsField >> 4); }
      set {
        if (value > MaxDecimalDigits) {
          throw new Exception("Invalid number of digits.");
        }
        // Keeps DecimalDigits in the low nibble and shifts the minimum into the high nibble, so a
        // minimum of 3 is stored as 0x30.
        decimalDigitsField &= 15;
        decimalDigitsField |= (byte)(value << 4);
      }
    }

    /// <summary>
    /// Gets or sets the fraction denominator.
    /// </summary>
    public ushort Denominator {
      get { return denominator; }
      set { denominator = value; }
    }
    #endregion Properties
    #region  Methods

    /// <summary>
    /// Makes the format precise to ease converting back to SI unit.
    /// </summary>
    public void MakePrecise() {
      // Raises a smaller digit count to the default; assigning the whole field also resets
      // MinDecimalDigits to 0, and trailing-zero removal keeps round values short despite the
      // extra digits.
      if (DecimalDigits < DefaultDecimalDigits) {
        decimalDigitsField = DefaultDecimalDigits;
        RemovesTrailingZeros = true;
      }
      // A denominator below 128 is raised to 128, with SimplifiesFraction set so the finer
      // fraction passes through Int.NormalizeFraction before printing.
      if (denominator < 128) {
        denominator = 128;
        SimplifiesFraction = true;
      }
      // With RoundsToFraction off, AppendFormat falls back to decimals whenever the nearest
      // fraction misses the value by more than one decimal step.
      RoundsToFraction = false;
    }

    /// <summary>
    /// Gets unit for this unit format.
    /// </summary>
    public Unit GetUnit() {
      return UnitId.GetUnit();
    }

    /// <summary>
    /// Formats the specified value with this unit and current culture.
    /// </summary>
    /// <param name="inValue">Value in SI unit</param>
    public string Format(double inValue) {
      StringBuilder sb = new StringBuilder();
      // Uses the calling thread's culture for the decimal separator, the digit formatting and the
      // localized symbols.
      AppendFormat(Thread.CurrentThread.CurrentCulture, inValue, sb);
      return sb.ToString();
    }

    /// <summary>
    /// Formats the specified value with this unit.
    /// </summary>
    /// <param name="inCulture">Culture information</param>
    /// <param name="inValue">Value in SI unit</param>
    public string Format(CultureInfo inCulture, double inValue) {
      StringBuilder sb = new StringBuilder();
      AppendFormat(inCulture, inValue, sb);
      return sb.ToString();
    }

    /// <summary>
    /// Formats the specified value with this unit and current culture.
    /// </summary>
    /// <param name="inValue">Value in SI unit</param>
    /// <param name="ioString">StringBuilder to append to</param>
    public void AppendFormat(double inValue, StringBuilder ioString) {
      AppendFormat(Thread.CurrentThread.CurrentCulture, inValue, ioString);
    }

    /// <summary>
    /// Formats the specified value with this unit.
    /// </summary>
    /// <param name="inCulture">Culture information</param>
    /// <param name="inValue">Value in SI unit</param>
    /// <param name="ioString">StringBuilder to append to</param>
    public void AppendFormat(CultureInfo inCulture, double inValue, StringBuilder ioString) {
      // NaN and infinities skip unit conversion entirely and are printed with the culture's
      // general format and no symbol.
      if (!Double.IsFinite(inValue)) {
        ioString.AppendFormat(inCulture, "{0:G}", inValue);
        return;
      }
      Unit unit = GetUnit();
      // A format whose identifier resolves to no unit appends nothing at all.
      if (unit == null) {
        return;
      }
      // lastUnit tracks whose symbol ends the output; for composites it moves to the last
      // component actually printed.
      Unit lastUnit = unit;
      // The value is converted into the display unit before the sign is split off, so everything
      // below works on a non-negative magnitude.
      double val = unit.BaseUnit.FromSI(inValue);
      double integralPart;
      int sign;
      if (val < 0) {
        sign = -1;
        val = -val;
      } else {
        sign = 1;
      }
      // Multiplying by 1 + 2 * Double.Epsilon nudges the magnitude up before flooring, so a value
      // a hair below a whole number can floor to that number.
      integralPart = Math.Floor(val * (1 + 2 * Double.Epsilon));
      // Max with 0 keeps the fractional part from going negative when the nudge lifts integralPart
      // above val.
      double fractionalPart = Math.Max(val - integralPart, 0);
      int digits = DecimalDigits;
      // A MinDecimalDigits of 0 means all DecimalDigits are required; the minimum only matters
      // when trailing zeros are kept.
      int minRequiredDigits = MinDecimalDigits == 0 ? digits : MinDecimalDigits;
      double modValue, invModValue;

      // Significant-digit mode turns the digit count into a decimal count. For val 0.012345 and 3
      // digits, log10 gives about −1.91, minus 2 is −3.91, floored to −4, so 4 decimals remain and
      // 0.0123 keeps three significant digits. With a positive exponent the decimals drop to 0 and
      // val itself is rounded: 1234.5 with 3 digits gives exponent 1 and val 1230.
      if (RoundsToSignificantDigits && val != 0 && digits > 0) {
        int exponent = (int)Math.Floor(Math.Log10(val) - digits + 1);
        if (exponent <= 0) {
          digits = -exponent;
        } else {
          digits = 0;
          val *= Math.Pow(10, -exponent);
          val = Math.Round(val);
          val *= Math.Pow(10, exponent);
        }
        // No minimum applies in this mode, so only RemovesTrailingZeros and the rounding decide
        // which decimals show.
        minRequiredDigits = 0;
      }
      // modValue is the Double.Powers10 entry for the decimal count and invModValue its
      // reciprocal, the smallest step the decimal output can show; both also serve as tolerances
      // for fractions and composite parts.
      modValue = Double.Powers10[digits];
      invModValue = 1 / modValue;

      if (UsesScientificNotation) {
        bool scientificNotation = false;
        // The threshold lies in −15..0 and the ceiling in 0..15, so this holds only when both
        // nibbles are 0: the default exponents force scientific notation for every value, zero
        // included.
        if (ScientificThresholdExponent >= ScientificCeilingExponent) {
          scientificNotation = true;
        } else if (val != 0) {
          // Otherwise a value switches to scientific form when it falls below the threshold bound
          // or reaches the ceiling bound; zero never does.
          double scientificThreshold = 10.0 / Double.Powers10[-ScientificThresholdExponent];
          double scientificCeiling = Double.Powers10[ScientificCeilingExponent];
          if (val < scientificThreshold || val >= scientificCeiling) {
            scientificNotation = true;
          }
        }

        if (scientificNotation) {
          // The sign is written separately because val already holds the magnitude.
          if (sign == -1) {
            ioString.Append("-");
          }
          // Builds a custom .NET numeric format: with 3 digits and trailing-zero removal it is
          // {0:0.###E+00}; with zeros kept and a minimum of 2 it is {0:0.00#E+00}.
          StringBuilder formatbld = new StringBuilder();
          formatbld.Append("{0:0.");
          for (int i = 0; i < digits; ++i) {
            formatbld.Append((RemovesTrailingZeros || i >= minRequiredDigits) ? '#' : '0');
          }
          formatbld.Append("E+00}");
          String format = formatbld.ToString();
          ioString.AppendFormat(inCulture, format, val);
          // Composite units always get a symbol even when OmitsEndSymbol is set, here and at the
          // end of the method.
          if (!OmitsEndSymbol || unit.IsComposite) {
            AppendSymbol(inCulture, unit, ioString);
          }
          return;
        }
      }

      int numerator;
      int denominatorVal;

      bool usesFraction = UsesFraction;
      numerator = 0;
      denominatorVal = denominator;
      bool removesLeadingZero = RemovesLeadingZero;
      // Fractions are chosen here only for simple units; composite units get their numerator later
      // from the remainder of their last component.
      if (usesFraction && !unit.IsComposite) {
        // Example: a fractional part of 0.375 with denominator 8 gives numerator 3, an exact
        // match. With 0.3 the nearest is 2/8, off by 0.05; unless RoundsToFraction is set, that
        // miss exceeds invModValue whenever the decimal step is under 0.05, and the value falls
        // back to decimal output with the leading zero restored.
        numerator = (int)Math.Round(fractionalPart * denominatorVal);
        if (!RoundsToFraction && Math.Abs(fractionalPart - (double)numerator / denominatorVal) > invModValue) {
          usesFraction = false;
          removesLeadingZero = false;
        }
      }
      if (usesFraction && !unit.IsComposite) {
        // Rounding can reach a whole unit, for example 0.97 × 8 rounds to 8, so it carries into
        // the integral part and leaves a zero numerator.
        if (numerator == denominatorVal) {
          integralPart += 1;
          numerator = 0;
        }
        if (SimplifiesFraction) {
          Int.NormalizeFraction(ref numerator, ref denominatorVal);
        }
        // With the integral part folded into the numerator, 2 3/8 becomes 19/8. A zero numerator
        // under simplification keeps the integral part; without simplification, a whole 2 over
        // denominator 8 folds into 16/8.
        if (!(numerator == 0 && SimplifiesFraction)) {
          if (!UsesFractionWithIntegralPart) {
            numerator += (int)integralPart * denominatorVal;
            integralPart = 0;
          }
        }
        // fractionalPart is recomputed from the chosen fraction so the zero test below sees the
        // rounded value.
        fractionalPart = (double)numerator / denominatorVal;
      } else {
        // Decimal rounding: scale by modValue, round, scale back, with a nudge that grows with the
        // magnitude. A result within half a step of 1 carries, so with modValue 1000, 2.9996
        // becomes 3 with no fraction.
        fractionalPart = Math.Round(fractionalPart * modValue * (1 + Math.Max(1, val) * 2 * Double.Epsilon)) * invModValue;
        if (fractionalPart >= 1 - 0.5 * invModValue) {
          integralPart += 1;
          fractionalPart = 0;
        }
      }
      // A value that rounds to zero prints a bare 0 without a sign, so −0.0001 at three decimals
      // shows as 0.
      if (integralPart == 0 && fractionalPart == 0) {
        ioString.Append("0");
      } else {
        if (sign == -1) {
          ioString.Append("-");
        }
        if (integralPart == 0) {
          // A leading zero is written unless suppressed, and never for a fraction without integral
          // part, so a half over denominator 8 without simplification shows as 4/8 rather than 0
          // 4/8.
          if (!removesLeadingZero && (!usesFraction || UsesFractionWithIntegralPart)) {
            ioString.Append("0");
          }
        } else if (unit.IsComposite) {
          CompositeUnit composite = (CompositeUnit)unit;
          // Composite output restarts from the SI input instead of val and takes each component's
          // share in turn.
          double val2 = Math.Abs(inValue);
          string separator = Separator;

          // Adding half the smallest shown step, converted to SI, makes the later floors round to
          // nearest rather than truncate.
          val2 += 0.5 * unit.BaseUnit.ToSI(invModValue);
          lastUnit = composite[0];
          for (int i = 0; i < composite.Count; ++i) {
            // Later components stop once what is left, in the composite's base unit, is below one
            // step and no numerator has been set, so a zero tail is not printed.
            if (i > 0 && numerator == 0 && unit.BaseUnit.FromSI(val2) < invModValue) {
              break;
            }
            SimpleUnit u = composite[i];
            // The 1e-10 relative nudge keeps a component that is exactly whole in SI from flooring
            // one below after conversion.
            double intValue = Math.Floor(u.FromSI(val2 * (1 + 1e-10)));
            if (i == 0 || val2 != 0) {
              // The previous component's symbol is written only once the next part is about to
              // print, followed by the composite's culture separator and then this format's
              // Separator.
              if (i != 0) {
                AppendSymbol(inCulture, lastUnit, ioString);
                ioString.Append(composite.GetSeparator(inCulture));
                ioString.Append(separator);
              }
              if (i != composite.Count - 1 || !usesFraction || numerator == 0) {
                ioString.AppendFormat(inCulture, "{0:f0}", intValue);
              }
              lastUnit = u;
            }
            // Max with 0 keeps a tiny negative remainder from floating-point subtraction out of
            // the next step.
            val2 = Math.Max(val2 - u.ToSI(intValue), 0);
            if ((i == composite.Count - 1) && usesFraction) {
              // For the last component the leftover becomes a numerator over the format's
              // denominator; a remainder of 0.25 of that unit with denominator 8 gives 2.
              numerator += (int)Math.Round(u.FromSI(val2 * (1 + 1e-10)) * denominatorVal);
            }
          }
        } else {
          // f0 writes the already floored integral part with the culture's digits and no decimals.
          ioString.AppendFormat(inCulture, "{0:f0}", integralPart);
        }
      }
      if (usesFraction) {
        if (numerator != 0) {
          // A space separates the fraction from a preceding integer or from the leading zero.
          if (integralPart != 0 || !removesLeadingZero) {
            ioString.Append(" ");
          }
          // Normalized again here because composite numerators are only known after the component
          // loop.
          if (SimplifiesFraction) {
            Int.NormalizeFraction(ref numerator, ref denominatorVal);
          }
          // With an integral part, an improper fraction is split, so 19/8 prints as 2 3/8.
          if (UsesFractionWithIntegralPart && numerator > denominatorVal) {
            int intNum = (numerator / denominatorVal);
            numerator = numerator % denominatorVal;

            ioString.AppendFormat(inCulture, "{0:d} ", intNum);
          }
          // Only these three exact pairs have single-character glyphs; every other fraction is
          // written as numerator/denominator.
          if (UsesFractionCharacters) {
            if (numerator == 1 && denominatorVal == 2) {
              ioString.Append("½");
            } else if (numerator == 1 && denominatorVal == 4) {
              ioString.Append("¼");
            } else if (numerator == 3 && denominatorVal == 4) {
              ioString.Append("¾");
            } else {
              ioString.AppendFormat(inCulture, "{0:d}/{1:d}", numerator, denominatorVal);
            }
          } else {
            ioString.AppendFormat(inCulture, "{0:d}/{1:d}", numerator, denominatorVal);
          }
        }
      } else if (digits != 0) {
        // Decimals are written from an integer: with modValue 1000, a fractional 0.5 gives 500 and
        // 0.05 gives 50, which the d3 format pads to 050.
        ioString.Append(inCulture.NumberFormat.NumberDecimalSeparator);
        ioString.AppendFormat(inCulture, "{0:d" + digits + "}", (long)Math.Round(fractionalPart * modValue));
        int digitsLeftOut;
        // All trailing zeros are trimmed when RemovesTrailingZeros is set, otherwise only those
        // beyond the required minimum; with digits 500 and removal on, trimming stops at 5 and
        // leaves 2.5.
        if (RemovesTrailingZeros) {
          digitsLeftOut = digits;
        } else {
          digitsLeftOut = digits - minRequiredDigits;
        }
        int i = ioString.Length;
        while (digitsLeftOut > 0) {
          if (ioString[i - 1] != '0') {
            break;
          }
          --digitsLeftOut;
          --i;
        }
        ioString.Length = i;
        // When every decimal was trimmed, the separator is the last character and is removed as
        // well, so 2.000 becomes 2.
        if (!Char.IsDigit(ioString[i - 1])) {
          ioString.Length = i - 1;
        }
      }
      // The end symbol belongs to lastUnit, which for composites is the last component printed.
      if (!OmitsEndSymbol || unit.IsComposite) {
        AppendSymbol(inCulture, lastUnit, ioString);
      }
    }

    /// <summary>
    /// Appends symbol of the specified unit to the specified string builder.
    /// </summary>
    /// <param name="inCulture">Culture information</param>
    /// <param name="inUnit">Unit for which to append symbol</param>
    /// <param name="ioString">String builder in which to append</param>
    public void AppendSymbol(CultureInfo inCulture, Unit inUnit, StringBuilder ioString) {
      // Remembers where the symbol starts, so the superscript replacement touches only the symbol
      // and not the number written before it.
      int ix = ioString.Length;
      if (UsesAlternateSymbol) {
        // The alternate symbol is used when the base unit has one; otherwise the regular symbol is
        // the fallback.
        string alternateSymbol = inUnit.BaseUnit.GetAlternateSymbol(inCulture);
        if (!string.IsNullOrEmpty(alternateSymbol)) {
          ioString.Append(alternateSymbol);
        } else {
          ioString.Append(inUnit.BaseUnit.GetSymbol(inCulture));
        }
      } else {
        ioString.Append(inUnit.BaseUnit.GetSymbol(inCulture));
      }
      if (UsesExponentCharactersInSymbol) {
        // Only the digits 2 and 3 become superscripts, so m2 turns into m² and m3 into m³.
        ioString.Replace('2', '²', ix, ioString.Length - ix);
        ioString.Replace('3', '³', ix, ioString.Length - ix);
      }
    }

    /// <summary>
    /// Gets symbol of the specified unit.
    /// </summary>
    /// <param name="inCulture">Culture information</param>
    /// <param name="inUnit">Unit for which to append symbol</param>
    public string GetSymbol(CultureInfo inCulture, Unit inUnit) {
      string symbol;
      if (UsesAlternateSymbol) {
        string alternateSymbol = inUnit.BaseUnit.GetAlternateSymbol(inCulture);
        if (!string.IsNullOrEmpty(alternateSymbol)) {
          symbol = alternateSymbol;
        } else {
          symbol = inUnit.BaseUnit.GetSymbol(inCulture);
        }
      } else {
        symbol = inUnit.BaseUnit.GetSymbol(inCulture);
      }
      if (UsesExponentCharactersInSymbol) {
        // Same mapping as AppendSymbol, applied here to the whole returned string.
        symbol = symbol.Replace('2', '²');
        symbol = symbol.Replace('3', '³');
      }
      return symbol;
    }

    /// <summary>
    /// Parses a value from the specified string.
    /// </summary>
    /// <param name="inUnitType">Unit type</param>
    /// <param name="inUnitIndex">Unit index</param>
    /// <param name="inString">String in which to parse</param>
    /// <param name="ioIx">Index in string</param>
    public double Parse(UnitType inUnitType, byte inUnitIndex, string inString, ref int ioIx) {
      // The current-thread overloads only forward to the culture-taking versions.
      return Parse(Thread.CurrentThread.CurrentCulture, inUnitType, inUnitIndex, inString, ref ioIx);
    }

    /// <summary>
    /// Tries to parse a value from the specified string.
    /// </summary>
    /// <param name="inUnitType">Unit type</param>
    /// <param name="inUnitIndex">Unit index</param>
    /// <param name="inString">String in which to parse</param>
    /// <param name="ioIx">Index in string</param>
    /// <param name="outVal">Value matching the specified string</param>
    /// <param name="outErrorMessage">Error message if the string could not be parsed</param>
    public bool TryParse(UnitType inUnitType, byte inUnitIndex, string inString, ref int ioIx, out double outVal, out string outErrorMessage) {
      return TryParse(Thread.CurrentThread.CurrentCulture, inUnitType, inUnitIndex, inString, ref ioIx, out outVal, out outErrorMessage);
    }

    /// <summary>
    /// Tries to parse the longest value with unit from the specified string.
    /// </summary>
    /// <param name="inUnitType">Unit type</param>
    /// <param name="inUnitIndex">Unit index</param>
    /// <param name="inString">String in which to parse</param>
    /// <param name="ioIx">Index in string</param>
    /// <param name="outVal">Value matching the specified string</param>
    /// <param name="outErrorMessage">Error message if the string could not be parsed</param>
    public bool TryParseLongest(UnitType inUnitType, byte inUnitIndex, string inString, ref int ioIx, out double outVal, out string outErrorMessage) {
      return TryParseLongest(Thread.CurrentThread.CurrentCulture, inUnitType, inUnitIndex, inString, ref ioIx, out outVal, out outErrorMessage);
    }

    /// <summary>
    /// Parses a value from the specified string.
    /// </summary>
    /// <param name="inCulture">Culture information</param>
    /// <param name="inUnitType">Unit type</param>
    /// <param name="inUnitIndex">Unit index</param>
    /// <param name="inString">String in which to parse</param>
    /// <param name="ioIx">Index in string</param>
    public double Parse(CultureInfo inCulture, UnitType inUnitType, byte inUnitIndex, string inString, ref int ioIx) {
      double val;
      string errorMsg;
      // Failure surfaces as a FormatException carrying the localized message set by TryParse.
      if (!TryParse(inCulture, inUnitType, inUnitIndex, inString, ref ioIx, out val, out errorMsg)) {
        throw new FormatException(errorMsg);
      }
      return val;
    }

    /// <summary>
    /// Tries to parse a value from the specified string.
    /// </summary>
    /// <param name="inCulture">Culture information</param>
    /// <param name="inUnitType">Unit type</param>
    /// <param name="inUnitIndex">Unit index</param>
    /// <param name="inString">String in which to parse</param>
    /// <param name="ioIx">Index in string</param>
    /// <param name="outVal">Value matching the specified string</param>
    /// <param name="outErrorMessage">Error message if the string could not be parsed</param>
    public bool TryParse(CultureInfo inCulture, UnitType inUnitType, byte inUnitIndex, string inString, ref int ioIx, out double outVal, out string outErrorMessage) {

      // Runs the longest-prefix parse and then insists that nothing is left over.
      if (!TryParseLongest(inCulture, inUnitType, inUnitIndex, inString, ref ioIx, out outVal, out outErrorMessage)) {
        return false;
      }
      // Any leftover text, even characters after a valid unit, is reported as an unexpected
      // character.
      if (ioIx < inString.Length) {
        outErrorMessage = Resources.Manager.GetString("Unexpected character.");
        return false;
      }
      return true;
    }

    /// <summary>
    /// Tries to parse the longest value with unit from the specified string.
    /// </summary>
    /// <param name="inCulture">Culture information</param>
    /// <param name="inUnitType">Unit type</param>
    /// <param name="inUnitIndex">Unit index</param>
    /// <param name="inString">String in which to parse</param>
    /// <param name="ioIx">Index in string</param>
    /// <param name="outVal">Value matching the specified string</param>
    /// <param name="outErrorMessage">Error message if the string could not be parsed</param>
    public bool TryParseLongest(CultureInfo inCulture, UnitType inUnitType, byte inUnitIndex, string inString, ref int ioIx, out double outVal, out string outErrorMessage) {
      int ix0;

      int count = inString.Length;
      outVal = 0;
      outErrorMessage = null;

      // Starting at or past the end of the string means there is no number to read.
      if (count <= ioIx) {
        outErrorMessage = Resources.Manager.GetString("Invalid numerical value.");
        return false;
      }

      StringBuilder sb = new StringBuilder(count);
      bool isNegative = false;
      // The sign is consumed here but applied only after the fraction forms are folded in, so −2
      // 3/8 means −2.375.
      if (inString[ioIx] == '+') {
        ++ioIx;
      } else if (inString[ioIx] == '-') {
        isNegative = true;
        ++ioIx;
      }
      int startIx = ioIx;
      while (ioIx < count && char.IsDigit(inString[ioIx])) {
        ++ioIx;
      }
      // Parsing rewrites this instance's format to describe what was read; because this is a
      // struct, a call on a copy loses the inferred settings.
      UsesFraction = false;
      RemovesLeadingZero = false;
      RemovesTrailingZeros = true;
      UsesScientificNotation = false;
      bool wasDecimal = false;
      bool needsPadding = false;
      byte decimalDigits = 0;
      // Only the first character of the culture's decimal separator is compared.
      if (ioIx < count && inString[ioIx] == inCulture.NumberFormat.NumberDecimalSeparator[0]) {
        wasDecimal = true;
        if (ioIx == startIx) {
          // A number that starts with the separator, such as .5, records that the leading zero was
          // omitted.
          RemovesLeadingZero = true;
        }
        ++ioIx;
        while (ioIx < count && char.IsDigit(inString[ioIx])) {
          ++decimalDigits;
          // needsPadding reflects only the last decimal read: 1.250 sets it, 1.205 does not, and
          // it later decides whether trailing zeros are kept.
          needsPadding = inString[ioIx] == '0';
          ++ioIx;
        }
      }
      // With no digits at all, the rest of the string goes to double.TryParse, and only a
      // non-finite result such as the culture's infinity or NaN symbol is accepted, consuming the
      // whole string.
      if (ioIx == startIx) {
        double parsedValue;
        if (double.TryParse(inString.Substring(startIx), NumberStyles.Float, inCulture, out parsedValue) && !Double.IsFinite(parsedValue)) {
          outVal = isNegative ? -parsedValue : parsedValue;
          ioIx = inString.Length;
          return true;
        }
        outErrorMessage = Resources.Manager.GetString("Invalid numerical value.");
        return false;
      }
      // Support exponent
      if(ioIx < count - 1) {
        // An exponent is consumed only when at least one digit follows the E and its optional
        // sign; otherwise the E stays for the symbol scan. The outer check guarantees a character
        // after E exists before it is read.
        if (inString[ioIx] == 'E' || inString[ioIx] == 'e') {
          int j = ioIx + 1;
          if (inString[j] == '+' || inString[j] == '-') { ++j; }
          if (j < count && char.IsDigit(inString[j])) {
            while (j < count && char.IsDigit(inString[j])) ++j;
            ioIx = j;
            UsesScientificNotation = true;
          }
        }
      }
      double value;
      // The number text runs from after the sign to the current index, exponent included.
      if (!double.TryParse(inString.Substring(startIx, ioIx - startIx), NumberStyles.Float, inCulture, out value)) {
        outErrorMessage = Resources.Manager.GetString("Invalid numerical value.");
        return false;
      }
      while (ioIx < count && char.IsWhiteSpace(inString[ioIx])) {
        ++ioIx;
      }
      // Form a/b with no integral part: 3/8 yields 0.375, turns fractions on, removes the leading
      // zero and drops the integral part. A zero denominator fails with ioIx on the denominator;
      // denominator text that does not parse leaves ioIx on the slash.
      if (!wasDecimal && ioIx < count && inString[ioIx] == '/') {
        ix0 = ioIx + 1;
        while (ix0 < count && char.IsWhiteSpace(inString[ix0])) {
          ++ix0;
        }
        int errorIx = ix0;
        startIx = ix0;
        while (ix0 < count && char.IsDigit(inString[ix0])) {
          ++ix0;
        }
        ushort localDenominator;
        if (ushort.TryParse(inString.Substring(startIx, ix0 - startIx), NumberStyles.Integer, inCulture, out localDenominator)) {
          if (localDenominator == 0) {
            outErrorMessage = Resources.Manager.GetString("Cannot divide by zero.");
            ioIx = errorIx;
            return false;
          }
          UsesFraction = true;
          RemovesLeadingZero = true;
          UsesFractionWithIntegralPart = false;
          denominator = localDenominator;
          value /= localDenominator;
          ioIx = ix0;
        }
      } else if (!wasDecimal && ioIx < count && char.IsDigit(inString[ioIx])) {
        // Mixed number a b/c: for 2 3/8 the first number is 2 and 3/8 is added, giving 2.375. If
        // no valid slash and denominator follow the second number, ioIx stays at the second
        // number.
        ix0 = ioIx;
        startIx = ioIx;
        while (ix0 < count && char.IsDigit(inString[ix0])) {
          ++ix0;
        }
        int intPart;
        if (int.TryParse(inString.Substring(startIx, ix0 - startIx), NumberStyles.Integer, inCulture, out intPart)) {
          while (ix0 < count && char.IsWhiteSpace(inString[ix0])) {
            ++ix0;
          }
          if (ix0 < count && inString[ix0] == '/') {
            ++ix0;
            while (ix0 < count && char.IsWhiteSpace(inString[ix0])) {
              ++ix0;
            }
            int errorIx = ix0;
            startIx = ix0;
            while (ix0 < count && char.IsDigit(inString[ix0])) {
              ++ix0;
            }
            ushort localDenominator;
            if (ushort.TryParse(inString.Substring(startIx, ix0 - startIx), NumberStyles.Integer, inCulture, out localDenominator)) {
              if (localDenominator == 0) {
                outErrorMessage = Resources.Manager.GetString("Cannot divide by zero.");
                ioIx = errorIx;
                return false;
              }
              UsesFraction = true;
              UsesFractionWithIntegralPart = true;
              denominator = localDenominator;
              value += ((double)intPart / localDenominator);
              ioIx = ix0;
              while (ioIx < count && char.IsWhiteSpace(inString[ioIx])) {
                ++ioIx;
              }
            }
          }
        }
      }
      if (isNegative) {
        value = -value;
      }

      // Get symbol
      ix0 = ioIx;
      // The symbol candidate runs to the next whitespace; ² and ³ are mapped back to plain digits
      // one for one, so the length reported by UnitStore.ParseUnit still lines up with the
      // original string.
      sb.Length = 0;
      while (ix0 < count && !char.IsWhiteSpace(inString[ix0])) {
        char ch = inString[ix0];
        switch (ch) {
          case '²':
            ch = '2';
            UsesExponentCharactersInSymbol = true;
            break;
          case '³':
            ch = '3';
            UsesExponentCharactersInSymbol = true;
            break;
        }
        sb.Append(ch);
        ++ix0;
      }
      // Without a recognised symbol, the unit falls back to the caller's type and index.
      unitId = new UnitId(inUnitType, inUnitIndex);
      if (sb.Length != 0) {
        bool usesAlternateSymbol;
        // ParseUnit reports in ix0 how many symbol characters it matched, which advances ioIx; a
        // null unit jumps to validation and skips the decimal-digit inference below.
        Unit unit = UnitStore.ParseUnit(inCulture, inUnitType, sb.ToString(), out usesAlternateSymbol, out ix0);
        UsesAlternateSymbol = usesAlternateSymbol;
        if (unit != null) {
          unitId = unit.Id;
          ioIx += ix0;

          // Composite unit
          if (!(wasDecimal || UsesFraction)) {
            // A composite reading is tried only for a whole number followed, after optional space,
            // by another digit, as in 5 ft 3 in.
            ix0 = ioIx;
            while (ix0 < count && char.IsWhiteSpace(inString[ix0])) {
              ++ix0;
            }
            if ((ix0 < count) && char.IsDigit(inString[ix0])) {
              // Get potential composite units
              System.Collections.Generic.List<CompositeUnit> compositeUnits = new System.Collections.Generic.List<CompositeUnit>();
              int maxCount = 0;

              // Candidates are the composites of the same type whose first component is the unit
              // just parsed; maxCount limits how many further parts are read.
              foreach (Unit u in UnitStore.Units[(byte)unitId.Type]) {
                if (u.IsComposite) {
                  CompositeUnit composite = (CompositeUnit)u;
                  if (composite[0].Id == unitId) {
                    compositeUnits.Add(composite);
                    if (composite.Count > maxCount) {
                      maxCount = composite.Count;
                    }
                  }
                }
              }
              if (compositeUnits.Count > 0) {
                // Parse units
                int j, k;

                System.Collections.Generic.List<double> values = new System.Collections.Generic.List<double>();
                System.Collections.Generic.List<SimpleUnit> simpleUnits = new System.Collections.Generic.List<SimpleUnit>();

                // Each further part is a number (decimal, a/b or a b/c), optional whitespace, then
                // a symbol. A missing number ends the loop; an unreadable number or symbol jumps
                // to validation with only the first part counted and ioIx after its symbol, so
                // TryParse then reports the rest as unexpected.
                for (int i = 1, l1 = maxCount; i < l1; ++i) {
                  while (ix0 < count && char.IsWhiteSpace(inString[ix0])) { ++ix0; }
                  startIx = ix0;
                  while (ix0 < count && char.IsDigit(inString[ix0])) { ++ix0; }
                  if (ix0 < count && inString[ix0] == inCulture.NumberFormat.NumberDecimalSeparator[0]) {
                    wasDecimal = true;
                    ++ix0;
                    while (ix0 < count && char.IsDigit(inString[ix0])) {
                      ++decimalDigits;
                      needsPadding = inString[ix0] == '0';
                      ++ix0;
                    }
                  }
                  if (ix0 == startIx) {
                    break;
                  }
                  double value2;
                  if (!double.TryParse(inString.Substring(startIx, ix0 - startIx), NumberStyles.Float, inCulture, out value2)) {
                    goto Initial;
                  }
                  while (ix0 < count && char.IsWhiteSpace(inString[ix0])) {
                    ++ix0;
                  }
                  if (!wasDecimal && ix0 < count && inString[ix0] == '/') {
                    ++ix0;
                    while (ix0 < count && char.IsWhiteSpace(inString[ix0])) {
                      ++ix0;
                    }
                    int errorIx = ix0;
                    startIx = ix0;
                    while (ix0 < count && char.IsDigit(inString[ix0])) {
                      ++ix0;
                    }
                    ushort localDenominator;
                    if (ushort.TryParse(inString.Substring(startIx, ix0 - startIx), NumberStyles.Integer, inCulture, out localDenominator)) {
                      if (localDenominator == 0) {
                        outErrorMessage = Resources.Manager.GetString("Cannot divide by zero.");
                        ioIx = errorIx;
                        return false;
                      }
                      UsesFraction = true;
                      RemovesLeadingZero = true;
                      UsesFractionWithIntegralPart = true;
                      denominator = localDenominator;
                      value2 /= localDenominator;
                    }
                  } else if (!(wasDecimal || ix0 >= count || !char.IsDigit(inString[ix0]))) {
                    startIx = ix0;
                    while (ix0 < count && char.IsDigit(inString[ix0])) {
                      ++ix0;
                    }
                    int intPart;
                    if (int.TryParse(inString.Substring(startIx, ix0 - startIx), NumberStyles.Integer, inCulture, out intPart)) {
                      while (ix0 < count && char.IsWhiteSpace(inString[ix0])) {
                        ++ix0;
                      }
                      if (ix0 < count && inString[ix0] == '/') {
                        ++ix0;
                        while (ix0 < count && char.IsWhiteSpace(inString[ix0])) {
                          ++ix0;
                        }
                        int errorIx = ix0;
                        startIx = ix0;
                        while (ix0 < count && char.IsDigit(inString[ix0])) {
                          ++ix0;
                        }
                        ushort localDenominator;
                        if (ushort.TryParse(inString.Substring(startIx, ix0 - startIx), NumberStyles.Integer, inCulture, out localDenominator)) {
                          if (localDenominator == 0) {
                            outErrorMessage = Resources.Manager.GetString("Cannot divide by zero.");
                            ioIx = errorIx;
                            return false;
                          }
                          UsesFraction = true;
                          UsesFractionWithIntegralPart = true;
                          denominator = localDenominator;
                          value2 += ((double)intPart / localDenominator);
                        }
                      }
                    }
                  }
                  // Every later part takes the first number's sign, so a negative reading like −5
                  // ft 3 in sums two negative parts.
                  if (isNegative) {
                    value2 = -value2;
                  }
                  while (ix0 < count && char.IsWhiteSpace(inString[ix0])) {
                    ++ix0;
                  }
                  startIx = ix0;
                  while (ix0 < count && !char.IsWhiteSpace(inString[ix0]) && !char.IsDigit(inString[ix0])) {
                    ++ix0;
                  }
                  if (ix0 == startIx) {
                    goto Initial;
                  }
                  // A part's symbol runs to the next whitespace or digit, and ParseUnit's matched
                  // length j moves ix0, so an unmatched tail of that text is left for the next
                  // part.
                  SimpleUnit u = UnitStore.ParseUnit(inCulture, inUnitType, inString.Substring(startIx, ix0 - startIx), out usesAlternateSymbol, out j);
                  if (u == null) {
                    goto Initial;
                  }
                  ix0 = startIx + j;
                  UsesAlternateSymbol = usesAlternateSymbol;
                  values.Add(value2);
                  simpleUnits.Add(u);
                }
                // Drops every candidate whose components after the first do not contain the parsed
                // units in the same order; gaps are allowed, so a lone second-level part still
                // matches a longer composite.
                for (int i = compositeUnits.Count - 1; i >= 0; --i) {
                  CompositeUnit u = compositeUnits[i];
                  j = 1;
                  for (k = 0; k < simpleUnits.Count; ++k) {
                    while (j < u.Count && u[j].Id != simpleUnits[k].Id) {
                      ++j;
                    }
                    if (j == u.Count) {
                      compositeUnits.RemoveAt(i);
                      break;
                    }
                  }
                }
                if (compositeUnits.Count > 0) {
                  // Among the survivors the composite with the fewest components wins, and ties go
                  // to the earliest in UnitStore order.
                  CompositeUnit u = compositeUnits[0];
                  for (int i = 1, l1 = compositeUnits.Count; i < l1; ++i) {
                    if (compositeUnits[i].Count < u.Count) {
                      u = compositeUnits[i];
                    }
                  }
                  // The first number is converted with the first component's base unit, each
                  // parsed part is added in SI when it matches the next expected component, and
                  // the sum is expressed in the composite's base unit, which Initial converts back
                  // to SI.
                  value = u[0].BaseUnit.ToSI(value);
                  j = 0;
                  for (int i = 1, l1 = u.Count; i < l1; ++i) {
                    if (j < simpleUnits.Count && u[i].Id == simpleUnits[j].Id) {
                      double val = values[j];
                      value += u[i].BaseUnit.ToSI(val);
                      ++j;
                    }
                  }
                  value = u.BaseUnit.FromSI(value);
                  unitId = u.Id;
                  ioIx = ix0;
                }
              }
              // Composite attempts, successful or not, skip the decimal-digit inference and go
              // straight to validation.
              goto Initial;
            }
          }
        } else {
          goto Initial;
        }
      }
      if (wasDecimal) {
        // The typed decimal count is bounded by SX.Math.Fit between the default and the maximum
        // and written over the whole field, resetting the minimum; a trailing 0 then keeps
        // trailing zeros with the minimum set to the digits typed, so 1.250 keeps three decimals.
        decimalDigitsField = SX.Math.Fit<byte>(DefaultDecimalDigits, MaxDecimalDigits, decimalDigits);
        if (needsPadding) {
          RemovesTrailingZeros = false;
          MinDecimalDigits = Math.Min(decimalDigits, MaxDecimalDigits);
        }
      }
    // Final step for every path: the identifier must be valid, and the value is converted to SI
    // through the unit's base unit. When the identifier resolves to no unit, outVal keeps 0 and
    // the call still reports success.
    Initial:
      if (!unitId.IsValid) {
        outErrorMessage = Resources.Manager.GetString("Invalid unit identifier.");
        return false;
      }
      if (unitId.GetUnit() != null) {
        if (!unitId.GetUnit().BaseUnit.TryToSI(value, out outVal)) {
          outErrorMessage = Resources.Manager.GetString("Unable to convert to SI unit.");
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Search longest unit symbol in a culture for a favorite unit type.
    /// </summary>
    /// <param name="inCulture">Culture information</param>
    /// <param name="inFavoriteUnitType">Favorite unit type</param>
    /// <param name="inString">String in which to parse</param>
    /// <param name="ioIx">Index in string</param>
    /// <param name="outValue">Value matching the specified string</param>
    /// <param name="outFormat">Unit format of value</param>
    public static bool SearchLongestUnitSymbol(CultureInfo inCulture, UnitType inFavoriteUnitType, string inString, ref int ioIx, out double outValue, out UnitFormat outFormat) {
      // As in the parser, only the first character of the decimal separator counts.
      char decimalSeparator = inCulture.NumberFormat.NumberDecimalSeparator[0];

      int initialIx = ioIx;
      outValue = 0;
      outFormat = new UnitFormat();
      // The fast scan settles plain numbers and number-symbol pairs; only a ComplexUnit result
      // falls through to the full parser.
      SearchLongestUnitSymbolFastResult result = SearchLongestUnitSymbolFast(inCulture, inFavoriteUnitType, inString, decimalSeparator, ref ioIx, out outValue, out outFormat);
      switch (result) {
        case SearchLongestUnitSymbolFastResult.NumberWithUnit:
          return true;
        case SearchLongestUnitSymbolFastResult.NotNumber:
        case SearchLongestUnitSymbolFastResult.NumberWithoutUnit:
          return false;
      }

      // The full parse restarts at the original position, keeps the unit type found by the fast
      // scan and passes unit index 255.
      ioIx = initialIx;
      UnitType unitType = outFormat.UnitType;

      UnitFormat unitFormat = new UnitFormat();
      int endIx = initialIx;
      string errorMessage;
      double outDoubleValue;
      if (unitFormat.TryParseLongest(inCulture, unitType, 255, inString, ref endIx, out outDoubleValue, out errorMessage)) {
        // A fraction result is rejected, and the parse must end at the string end or at a
        // character IsExpressionSeparator accepts, so a unit glued to letters or digits is not
        // taken.
        if (!unitFormat.UsesFraction) {
          bool isExpressionSeparator = true;
          if (endIx < inString.Length) {
            isExpressionSeparator = IsExpressionSeparator(inString[endIx], decimalSeparator);
          }
          if (isExpressionSeparator) {
            ioIx = endIx;
            outValue = outDoubleValue;
            outFormat = unitFormat;
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Outcome of the fast scan; only ComplexUnit makes SearchLongestUnitSymbol run the full
    /// parser.
    /// </summary>
    private enum SearchLongestUnitSymbolFastResult {
      ComplexUnit = 0,
      NotNumber = 1,
      NumberWithoutUnit = 2,
      NumberWithUnit = 3
    }

    /// <summary>
    /// Per-culture lookup data: the symbol map plus the longest symbol length and the set of every
    /// character used in any symbol, which let the scan stop early.
    /// </summary>
    private sealed class LocalizedUnitsData {
      public readonly int MaxSymbolLength;
      public readonly MultiValueDictionary<string, SimpleUnit> SymbolToUnitMap;
      public readonly Set<char> SymbolCharacters;

      public LocalizedUnitsData(MultiValueDictionary<string, SimpleUnit> inSymbolToUnitMap) {
        int maxSymbolLength = 0;
        SymbolToUnitMap = inSymbolToUnitMap;
        SymbolCharacters = new Set<char>();
        foreach (string symbol in inSymbolToUnitMap.Keys) {
          if (symbol.Length > maxSymbolLength) maxSymbolLength = symbol.Length;
          foreach (char ch in symbol) {
            SymbolCharacters.Add(ch);
          }
        }
        MaxSymbolLength = maxSymbolLength;
      }
    }

    /// <summary>
    /// Filled lazily on first use for each culture and shared across threads.
    /// </summary>
    private static readonly ConcurrentDictionary<CultureInfo, LocalizedUnitsData> localizedUnitsFromSymbolMaps = new ConcurrentDictionary<CultureInfo, LocalizedUnitsData>();

    private static bool IsExpressionSeparator(char inChar, char inDecimalSeparator, bool inEnableDigits = false) {
      // False for digits (unless inEnableDigits), the decimal separator, ASCII letters and
      // characters 128 to 0xFFFE; true otherwise. So 'é' or 'µ' continues a token, while a space,
      // '+', '*' or ')' ends it.
      return !((!inEnableDigits && char.IsDigit(inChar)) || inChar == inDecimalSeparator || (inChar >= 'a' && inChar <= 'z') || (inChar >= 'A' && inChar <= 'Z') || (inChar >= 128 && inChar <= 0xFFFE));
    }

    private static SearchLongestUnitSymbolFastResult SearchLongestUnitSymbolFast(CultureInfo inCulture, UnitType inFavoriteUnitType, string inString, char inDecimalSeparator, ref int ioIx, out double outValue, out UnitFormat outUnitFormat) {
      int currentIx = ioIx;
      int count = inString.Length;
      bool isNegative = false;

      outValue = 0;
      outUnitFormat = new UnitFormat();
      outUnitFormat.UsesFraction = false;
      outUnitFormat.RemovesLeadingZero = false;
      outUnitFormat.RemovesTrailingZeros = true;
      outUnitFormat.UsesScientificNotation = false;

      // The first character is read without an end check, so ioIx must index a character of
      // inString.
      if (inString[currentIx] == '+') {
        ++currentIx;
      } else if (inString[currentIx] == '-') {
        isNegative = true;
        ++currentIx;
      }
      int startIx = currentIx;
      while (currentIx < count && char.IsDigit(inString[currentIx])) {
        ++currentIx;
      }
      bool wasDecimal = false;
      bool needsPadding = false;
      bool usesScientificNotation = false;
      byte decimalDigits = 0;
      // The number scan mirrors TryParseLongest, but fraction forms are not recognised and the
      // sign is applied after parsing.
      if (currentIx < count && inString[currentIx] == inDecimalSeparator) {
        wasDecimal = true;
        if (currentIx == startIx) {
          outUnitFormat.RemovesLeadingZero = true;
        }
        ++currentIx;
        while (currentIx < count && char.IsDigit(inString[currentIx])) {
          ++decimalDigits;
          needsPadding = inString[currentIx] == '0';
          ++currentIx;
        }
      }
      // Support exponent
      if (currentIx < count - 1) {
        if (inString[currentIx] == 'E' || inString[currentIx] == 'e') {
          int j = currentIx + 1;
          if (inString[j] == '+' || inString[j] == '-') { ++j; }
          if (j < count && char.IsDigit(inString[j])) {
            while (j < count && char.IsDigit(inString[j])) ++j;
            currentIx = j;
            usesScientificNotation = true;
          }
        }
      }
      // No digits before an exponent or symbol means no number; ioIx is left where scanning
      // stopped, after any sign.
      if (currentIx == startIx) {
        ioIx = currentIx;
        return SearchLongestUnitSymbolFastResult.NotNumber;
      }
      if (!double.TryParse(inString.Substring(startIx, currentIx - startIx), NumberStyles.Float, inCulture, out outValue)) {
        ioIx = currentIx;
        return SearchLongestUnitSymbolFastResult.NotNumber;
      }
      if (isNegative) {
        outValue = -outValue;
      }

      while (currentIx < inString.Length && char.IsWhiteSpace(inString[currentIx])) { ++currentIx; }

      // A number that reaches the end, possibly after whitespace, has no unit.
      if (currentIx == count) {
        ioIx = currentIx;
        return SearchLongestUnitSymbolFastResult.NumberWithoutUnit;
      }

      // GetOrAdd may run the factory more than once under contention, but one result is kept per
      // culture. Each non-composite unit of every type is keyed by its culture symbol, and units
      // sharing a symbol sit under one key.
      LocalizedUnitsData localizedUnits = localizedUnitsFromSymbolMaps.GetOrAdd(inCulture, new Func<CultureInfo, LocalizedUnitsData>(culture => {
        MultiValueDictionary<string, SimpleUnit> symbolToUnitMap = new MultiValueDictionary<string, SimpleUnit>(StringComparer.InvariantCulture);
        foreach (Unit[] typeUnits in UnitStore.Units) {
          if (typeUnits != null) {
            foreach (Unit unit in typeUnits) {
              if (!unit.IsComposite) {
                string key = unit.BaseUnit.GetSymbol(inCulture);
                symbolToUnitMap.Add(key, unit.BaseUnit);
              }
            }
          }
        }
        return new LocalizedUnitsData(symbolToUnitMap);
      }));
      var symbolToUnitMap = localizedUnits.SymbolToUnitMap;
      var symbolCharacters = localizedUnits.SymbolCharacters;

      int symbolStartPos = currentIx;
      // The scan never looks further than the longest known symbol.
      int maxEndLen = Math.Min(count, symbolStartPos + localizedUnits.MaxSymbolLength);
      int lastKnownValidSymbolPos = -1;
      SimpleUnit currentBestSymbol = null;

      // Match until not a symbol character.
      for (; currentIx < maxEndLen; ++currentIx) {
        // Stops at the first character that occurs in no symbol at all.
        if (!symbolCharacters.Contains(inString[currentIx])) {
          break;
        }
      }

      // Find first match starting from the end.
      for (; currentIx > symbolStartPos && currentBestSymbol == null; --currentIx) {
        // Candidate ends are tried from longest to shortest, and only where the following
        // character ends a token (digits allowed) or at the string end, so kgx is not read as kg.
        if (currentIx < count && !IsExpressionSeparator(inString[currentIx], inDecimalSeparator, true)) {
          continue;
        }

        string sym = inString.Substring(symbolStartPos, currentIx - symbolStartPos);
        var values = symbolToUnitMap.GetValues(sym);
        // For the longest matching text, a unit of the favourite type wins; otherwise the first
        // unit listed under that symbol is kept.
        foreach (SimpleUnit value in values) {
          if (value.Type == inFavoriteUnitType) {
            currentBestSymbol = value;
            lastKnownValidSymbolPos = currentIx;
            break;
          } else if (currentBestSymbol == null) {
            currentBestSymbol = value;
            lastKnownValidSymbolPos = currentIx;
          }
        }
      }

      // No symbol matched: the number stands alone and ioIx points at the text after it and its
      // whitespace.
      if (currentBestSymbol == null) {
        ioIx = symbolStartPos;
        return SearchLongestUnitSymbolFastResult.NumberWithoutUnit;
      }

      outUnitFormat.UnitId = currentBestSymbol.Id;
      outUnitFormat.UsesScientificNotation = usesScientificNotation;
      // Decimal inference matches TryParseLongest: the count is bounded between the default and
      // the maximum, and trailing zeros are kept when the last typed decimal is 0.
      if (wasDecimal) {
        outUnitFormat.decimalDigitsField = SX.Math.Fit<byte>(DefaultDecimalDigits, MaxDecimalDigits, decimalDigits);
        if (needsPadding) {
          outUnitFormat.RemovesTrailingZeros = false;
          outUnitFormat.MinDecimalDigits = Math.Min(decimalDigits, MaxDecimalDigits);
        }
      }
      ioIx = lastKnownValidSymbolPos;
      // The value is converted to SI with the matched unit before the composite check, so the
      // caller receives it already converted.
      outValue = currentBestSymbol.ToSI(outValue);

      // Looks like a composite unit.
      if (lastKnownValidSymbolPos < count && char.IsDigit(inString[lastKnownValidSymbolPos])) {
        // A digit directly after the symbol hints at a composite written without spaces; ioIx goes
        // back to the symbol start and the caller reparses from the beginning.
        ioIx = symbolStartPos;
        return SearchLongestUnitSymbolFastResult.ComplexUnit;
      }

      return SearchLongestUnitSymbolFastResult.NumberWithUnit;
    }

    /// <summary>
    /// Casts to a 64 bits integer.
    /// </summary>
    /// <param name="inUnitFormat">Unit format to cast</param>
    public static explicit operator long(UnitFormat inUnitFormat) {
      // Layout: flags in bits 0–15, unit identifier 16–31, decimal-digit byte 32–39, exponent byte
      // 40–47, denominator 48–63; the explicit cast back reverses it field for field.
      return ((long)(ushort)inUnitFormat.flags
          | ((long)(ushort)inUnitFormat.unitId << 16)
          | ((long)(inUnitFormat.decimalDigitsField) << 32)
          | ((long)(inUnitFormat.scientificExponents) << 40)
          | ((long)(inUnitFormat.denominator) << 48));
    }

    /// <summary>
    /// Casts from a 64 bits integer.
    /// </summary>
    /// <param name="inULong">64 bits integer to cast</param>
    public static explicit operator UnitFormat(long inULong) {
      UnitFormat unitFormat;
      // Every field is assigned, as a struct local must be before it is returned.
      unitFormat.flags = (UnitFormatFlags)(ushort)inULong;
      unitFormat.unitId = (UnitId)(ushort)(inULong >> 16);
      unitFormat.decimalDigitsField = (byte)(inULong >> 32);
      unitFormat.scientificExponents = (byte)(inULong >> 40);
      unitFormat.denominator = (ushort)(inULong >> 48);
      return unitFormat;
    }

    /// <summary>
    /// Converts unit format to a 32 bits integer and a 16 bits integer.
    /// </summary>
    public void Convert(out int outInt, out short outShort) {
      // Packs 48 bits: flags and unit identifier in the int; the short holds the decimal-digit
      // byte low and, in its high byte, the exponents when scientific notation is on or the
      // denominator otherwise.
      outInt = (ushort)flags;
      int val32 = (ushort)unitId;
      outInt |= (val32 << 16);
      ushort val16 = decimalDigitsField;
      if (UsesScientificNotation) {
        val16 |= (ushort)(scientificExponents << 8);
      } else {
        val16 |= (ushort)(denominator << 8);
      }
      outShort = (short)val16;
    }

    /// <summary>
    /// Sets unit format from a 32 bits integer and a 16 bits integer.
    /// </summary>
    public void Set(int inInt, short inShort) {
      ushort val16 = (ushort)inShort;
      this.flags = (UnitFormatFlags)((ushort)(inInt & 0xFFFF));
      this.unitId = (UnitId)((ushort)(inInt >> 16));
      this.decimalDigitsField = (byte)((ushort)(val16 & 0xFF));
      // The flags restored just above decide how the high byte is read; in scientific mode the
      // denominator becomes 8, the constructor default.
      if (UsesScientificNotation) {
        this.denominator = 8;
        this.scientificExponents = (byte)(val16 >> 8);
      } else {
        this.denominator = (byte)(val16 >> 8);
        this.scientificExponents = 0;
      }
    }

    /// <summary>
    /// Converts unit format to 64 bits integer.
    /// </summary>
    public void Convert(out long outValue) {
      // Same bit layout as the explicit long cast.
      ulong val64 = (ushort)flags;
      val64 |= (((ulong)(ushort)unitId) << 16);
      val64 |= (((ulong)decimalDigitsField) << 32);
      val64 |= (((ulong)scientificExponents) << 40);
      val64 |= (((ulong)denominator) << 48);
      outValue = (long)val64;
    }

    /// <summary>
    /// Sets unit format from 64 bits integer.
    /// </summary>
    public void Set(long inValue) {
      ulong val64 = (ulong)inValue;
      this.flags = (UnitFormatFlags)((ushort)(val64 & 0xFFFF));
      this.unitId = (UnitId)((ushort)((val64 >> 16) & 0xFFFF));
      this.decimalDigitsField = (byte)((val64 >> 32) & 0xFF);
      this.scientificExponents = (byte)((val64 >> 40) & 0xFF);
      this.denominator = (ushort)((val64 >> 48) & 0xFFFF);
    }
    #endregion Methods

    /// <summary>
    /// Serializes this unit.
    /// </summary>
    /// <param name="inWriter">Writer</param>
    public void Write(IWriter inWriter) {
      // The write order must match the IReader constructor, and the denominator width follows the
      // same version test.
      inWriter.Write((ushort)flags);
      unitId.Write(inWriter);
      inWriter.Write(decimalDigitsField);
      if (inWriter.FileVersion.IsBefore(7, 14, 97)) {
        inWriter.Write((byte)denominator);
      } else {
        inWriter.Write(denominator);
      }
      inWriter.Write(scientificExponents);
    }

    #region  Interface Implementations

    /// <summary>
    /// Indicates whether this instance and the specified object are equal.
    /// </summary>
    /// <param name="o">An object to compare with this instance</param>
    public override bool Equals(object o) {
      return (o is UnitFormat && this == (UnitFormat)o);
    }

    /// <summary>
    /// Gets a hash code for this unit.
    /// </summary>
    public override int GetHashCode() {
      // Hashes only the unit identifier: equal formats share it, while formats of one unit with
      // different settings collide.
      return unitId.GetHashCode();
    }

    /// <summary>
    /// Compares the current instance with another object of the same type.
    /// </summary>
    /// <param name="inOther">An object to compare with this instance</param>
    public bool Equals(UnitFormat inOther) {
      return (this == inOther);
    }

    /// <summary>
    /// Compares the current instance with another object of the same type and returns an integer that indicates whether the current instance precedes, follows, or occurs in the same position in the sort order as the other object.
    /// </summary>
    /// <param name="inOther">An object to compare with this instance</param>
    public int CompareTo(UnitFormat inOther) {
      // Orders by unit first, then by flags, decimal-digit byte, denominator and exponent byte,
      // each compared unsigned.
      int res = unitId.CompareTo(inOther.unitId);
      if (res != 0) {
        return res;
      }
      if ((ushort)flags < (ushort)inOther.flags) {
        return -1;
      } else if ((ushort)flags > (ushort)inOther.flags) {
        return 1;
      }

      if (decimalDigitsField < inOther.decimalDigitsField) {
        return -1;
      } else if (decimalDigitsField > inOther.decimalDigitsField) {
        return 1;
      }

      if (denominator < inOther.denominator) {
        return -1;
      } else if (denominator > inOther.denominator) {
        return 1;
      }

      if (scientificExponents < inOther.scientificExponents) {
        return -1;
      } else if (scientificExponents > inOther.scientificExponents) {
        return 1;
      }
      return 0;
    }

    /// <summary>
    /// Finds current instance memory usage.
    /// </summary>
    public long FindMemoryUsage() {
      // A constant 8, the byte count of the packed long form.
      return 8;
    }

    /// <summary>
    /// Gets serialization informations.
    /// </summary>
    /// <param name="info">Serialization informations</param>
    /// <param name="context">Streaming context</param>
    public void GetObjectData(SerializationInfo info, StreamingContext context) {
      // .NET serialization reuses Write through a writer over the SerializationInfo, matching the
      // constructor that reads back through SerializationBinaryReader.
      SerializationBinaryWriter sbw = new SerializationBinaryWriter(info);
      Write(sbw);
      sbw.Close();
    }
    #endregion Interface Implementations
  }
}
