using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.TX.Units;
using String = System.String;

namespace ZalsaNia.Kernel.TX.Units
{
    /// <summary>
    /// Represents a number with a unit format.
    /// </summary>
    [Serializable]
    public struct Real : IComparable, IComparable<Real>, IEquatable<Real>, IConvertible, IMemoryUsage, ISerializable
    {
        /// <summary>
        /// The empty Real.
        /// </summary>
        public static readonly Real Empty = new Real(0.0, UnitFormat.Empty);

        #region Internal Fields

        private double value;

        private UnitFormat unitFormat;

        #endregion Internal Fields

        /// <summary>
        /// Initialize a new instance of the real
        /// </summary>
        /// <param name="inValue"></param>
        /// <param name="inUnitFormat"></param>
        public Real(double inValue, UnitFormat inUnitFormat)
        {
            // The value is stored as given and taken to be SI already. Only the SimpleUnit
            // constructor converts.
            this.value = inValue;
            this.unitFormat = inUnitFormat;
        }

        /// <summary>
        /// Initialize a new instance of the real
        /// </summary>
        /// <param name="inValue"></param>
        /// <param name="inSimpleUnit"></param>
        public Real(double inValue, SimpleUnit inSimpleUnit)
        {
            // The number is converted from the given unit to SI before storage, and the format
            // refers to that unit for display.
            this.value = inSimpleUnit.ToSI(inValue);
            this.unitFormat = new UnitFormat(inSimpleUnit.Id);
        }

        /// <summary>
        /// Constructor is defined to help implementing <see cref="ISerializable"/> pattern.
        /// </summary>
        /// <param name="inReader">the <see cref="SerializationBinaryReader"/> object</param>
        public Real(IReader inReader)
        {
            // The read order mirrors Write: the double value first, then the unit format.
            this.value = inReader.ReadDouble();
            this.unitFormat = new UnitFormat(inReader);
        }

        /// <summary>
        /// Constructor is defined to help implementing <see cref="ISerializable"/> pattern.
        /// </summary>
        /// <param name="info">the SerializationInfo object</param>
        /// <param name="context">the StreamingContext object</param>
        public Real(SerializationInfo info, StreamingContext context)
            : this(new SerializationBinaryReader(info))
        { }

        /// <summary>
        /// Implicit operator for cast of real to double.
        /// </summary>
        /// <param name="inR">The input value</param>
        public static implicit operator double(Real inR)
        {
            // The conversion yields the SI value and drops the unit, so arithmetic with doubles
            // works in SI.
            return inR.value;
        }

        /// <summary>
        /// Overload of operator == for two real.
        /// </summary>
        /// <param name="inR1"></param>
        /// <param name="inR2"></param>
        /// <returns></returns>
        public static bool operator ==(Real inR1, Real inR2)
        {
            // Equality is exact on the stored SI value and also needs equal formats, so the same
            // quantity with different display settings is not ==. Use IsEquivalentTo for a
            // tolerance.
            return inR1.value == inR2.value && inR1.unitFormat == inR2.unitFormat;
        }

        /// <summary>
        /// Overload of operator != for two real.
        /// </summary>
        /// <param name="inR1"></param>
        /// <param name="inR2"></param>
        /// <returns></returns>
        public static bool operator !=(Real inR1, Real inR2)
        {
            // This is the exact negation of ==.
            return inR1.value != inR2.value || inR1.unitFormat != inR2.unitFormat;
        }

        /// <summary>
        /// Overload of operator &lt; for two real.
        /// </summary>
        /// <param name="inR1"></param>
        /// <param name="inR2"></param>
        /// <returns></returns>
        public static bool operator <(Real inR1, Real inR2)
        {
            // All four relational operators go through CompareTo and share its unit-type-first
            // order.
            return inR1.CompareTo(inR2) < 0;
        }

        /// <summary>
        /// Overload of operator &lt;= for two real.
        /// </summary>
        /// <param name="inR1"></param>
        /// <param name="inR2"></param>
        /// <returns></returns>
        public static bool operator <=(Real inR1, Real inR2)
        {
            return inR1.CompareTo(inR2) <= 0;
        }

        /// <summary>
        /// Overload of operator &gt; for two real.
        /// </summary>
        /// <param name="inR1"></param>
        /// <param name="inR2"></param>
        /// <returns></returns>
        public static bool operator >(Real inR1, Real inR2)
        {
            return inR1.CompareTo(inR2) > 0;
        }

        /// <summary>
        /// Overload of operator &gt;= for two real.
        /// </summary>
        /// <param name="inR1"></param>
        /// <param name="inR2"></param>
        /// <returns></returns>
        public static bool operator >=(Real inR1, Real inR2)
        {
            return inR1.CompareTo(inR2) >= 0;
        }

        /// <summary>
        /// Multiplo operator for a scalar and a real
        /// </summary>
        public static Real operator *(double inScalar, Real inR)
        {
            // r is a struct copy, so inR is left unchanged and the format is kept; only the SI
            // value is scaled.
            Real r = inR;
            r.Value *= inScalar;
            return r;
        }

        /// <summary>
        /// Negative operator for a real
        /// </summary>
        /// <param name="inR"></param>
        /// <returns></returns>
        public static Real operator -(Real inR)
        {
            // Negation keeps the unit format and flips only the SI value.
            Real r = inR;
            r.Value = -r.Value;
            return r;
        }

        /// <summary>
        /// Gets a value indicating whether this Real contains a value with format.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is empty; otherwise, <c>false</c>.
        /// </value>
        public bool IsEmpty
        {
            get
            {
                // Emptiness depends only on the format. A Real with a value but an empty format
                // still counts as empty.
                return unitFormat.IsEmpty;
            }
        }

        /// <summary>
        /// Gets or sets value of unit format.
        /// </summary>
        /// <value>The in SI value</value>
        public double Value
        {
            get { return value; }
            set { this.value = value; }
        }

        /// <summary>
        /// Gets or sets the unit format to format or to parse the text.
        /// </summary>
        /// <value>The format of the unit</value>
        public UnitFormat UnitFormat
        {
            get { return unitFormat; }
            // Replacing the format does not convert the value; the same SI value is then shown in
            // the new unit.
            set { unitFormat = value; }
        }

        /// <summary>
        /// Gets the UnitType.
        /// </summary>
        /// <value>The type of the unit</value>
        public UnitType UnitType
        {
            get { return unitFormat.UnitType; }
        }

        /// <summary>
        /// Gets the UnitIndex.
        /// </summary>
        /// <value>The index of the unit</value>
        public byte UnitIndex
        {
            get { return unitFormat.UnitIndex; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance removes trailing zeros.
        /// </summary>
        /// <value><c>true</c> if removes trailing zeros; otherwise, <c>false</c>.</value>
        public bool RemovesTrailingZeros
        {
            get { return unitFormat.RemovesTrailingZeros; }
            set { unitFormat.RemovesTrailingZeros = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance removes leading zero.
        /// </summary>
        /// <value><c>true</c> if removes leading zero; otherwise, <c>false</c>.</value>
        public bool RemovesLeadingZero
        {
            get { return unitFormat.RemovesLeadingZero; }
            set { unitFormat.RemovesLeadingZero = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance uses fraction.
        /// </summary>
        /// <value><c>true</c> if uses fraction; otherwise, <c>false</c>.</value>
        public bool UsesFraction
        {
            get { return unitFormat.UsesFraction; }
            set { unitFormat.UsesFraction = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance rounds to fraction.
        /// </summary>
        /// <value><c>true</c> if rounds to fraction; otherwise, <c>false</c>.</value>
        public bool RoundsToFraction
        {
            get { return unitFormat.RoundsToFraction; }
            set { unitFormat.RoundsToFraction = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance simplifies fraction.
        /// </summary>
        /// <value><c>true</c> if simplifies fraction; otherwise, <c>false</c>.</value>
        public bool SimplifiesFraction
        {
            get { return unitFormat.SimplifiesFraction; }
            set { unitFormat.SimplifiesFraction = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance uses fraction characters.
        /// </summary>
        /// <value><c>true</c> if uses fraction characters; otherwise, <c>false</c>.</value>
        public bool UsesFractionCharacters
        {
            get { return unitFormat.UsesFractionCharacters; }
            set { unitFormat.UsesFractionCharacters = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance omits end symbol.
        /// </summary>
        /// <value><c>true</c> if omits end symbol; otherwise, <c>false</c>.</value>
        public bool OmitsEndSymbol
        {
            get { return unitFormat.OmitsEndSymbol; }
            set { unitFormat.OmitsEndSymbol = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance uses Alternate Symbol.
        /// </summary>
        /// <value><c>true</c> if uses Alternate Symbol; otherwise, <c>false</c>.</value>
        public bool UsesAlternateSymbol
        {
            get { return unitFormat.UsesAlternateSymbol; }
            set { unitFormat.UsesAlternateSymbol = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance uses exponent characters in symbol.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if uses exponent characters in symbol; otherwise, <c>false</c>.
        /// </value>
        public bool UsesExponentCharactersInSymbol
        {
            get { return unitFormat.UsesExponentCharactersInSymbol; }
            set { unitFormat.UsesExponentCharactersInSymbol = value; }
        }

        /// <summary>
        /// Gets or sets the number of decimal digits to use.
        /// </summary>
        /// <value>The number of Decimal Digits</value>
        public byte DecimalDigits
        {
            get { return unitFormat.DecimalDigits; }
            // Decimal digits only affect formatting and parsing; the stored value is not rounded.
            set { unitFormat.DecimalDigits = value; }
        }

        /// <summary>
        /// Gets or sets the denominator.
        /// </summary>
        /// <value>The denominator</value>
        public ushort Denominator
        {
            get { return unitFormat.Denominator; }
            set { unitFormat.Denominator = value; }
        }

        /// <summary>
        /// Create a <see cref="Real"/> from a value and a unit format.
        /// </summary>
        /// <param name="inText">The text to parse</param>
        /// <param name="inUnitFormat">The unit format to use</param>
        /// <param name="outErrIx">The index of the first character in error, or 0 if success</param>
        /// <returns>
        /// A <see cref="Real"/>
        /// </returns>
        public static Real Make(string inText, UnitFormat inUnitFormat, out int outErrIx)
        {
            outErrIx = 0;

            // Null or empty text gives a value of 0.0 with the caller's format and outErrIx left
            // at 0.
            Real r = new Real(0.0, inUnitFormat);
            if (!string.IsNullOrEmpty(inText))
            {
                // Parse runs on r.unitFormat, so any format it reads from the text stays with the
                // result. The check below compares against the requested unit type, and a text
                // naming a unit of another quantity throws.
                r.value = r.unitFormat.Parse(inUnitFormat.UnitType, inUnitFormat.UnitIndex, inText, ref outErrIx);
            }
            if (r.UnitType != inUnitFormat.UnitType)
            {
                throw new Exception(Resources.Manager.GetString("The type of unit is invalid."));
            }

            return r;
        }

        /// <summary>
        /// Create a <see cref="Real"/> from a value and a unit format.
        /// </summary>
        /// <param name="inText">The text to parse</param>
        /// <param name="inCulture">The culture info to be used.</param>
        /// <param name="inUnitFormat">The unit format to use</param>
        /// <param name="outErrIx">The index of the first character in error, or 0 if success</param>
        /// <returns>
        /// A <see cref="Real"/>
        /// </returns>
        public static Real Make(string inText, CultureInfo inCulture, UnitFormat inUnitFormat, out int outErrIx)
        {
            outErrIx = 0;

            Real r = new Real(0.0, inUnitFormat);
            if (!string.IsNullOrEmpty(inText))
            {
                r.value = r.unitFormat.Parse(inCulture, inUnitFormat.UnitType, inUnitFormat.UnitIndex, inText, ref outErrIx);
            }
            if (r.UnitType != inUnitFormat.UnitType)
            {
                throw new Exception(Resources.Manager.GetString("The type of unit is invalid."));
            }

            return r;
        }

        /// <summary>
        /// Swaps the specified in first real.
        /// </summary>
        /// <param name="ioFirstReal">The io first real.</param>
        /// <param name="ioSecondReal">The io second real.</param>
        public static void Swap(ref Real ioFirstReal, ref Real ioSecondReal)
        {
            // Both values and formats are exchanged together.
            Real tmp = ioFirstReal;
            ioFirstReal = ioSecondReal;
            ioSecondReal = tmp;
        }

        /// <summary>
        /// Return the string representation of a Real
        /// </summary>
        /// <returns>The string representation of a Real</returns>
        public override String ToString()
        {
            return unitFormat.Format(value);
        }

        /// <summary>
        /// Return the string representation of a Real
        /// </summary>
        /// <returns>The string representation of a Real</returns>
        public String ToString(CultureInfo inCulture)
        {
            return unitFormat.Format(inCulture, value);
        }

        /// <summary>
        /// Return the string representation of a Real without end symbol.
        /// </summary>
        /// <param name="inOmitsSymbolIfCurrent">if set to <c>true</c> [in omits symbol if current].</param>
        /// <param name="inCurrentFormats">Current unit formats to use </param>
        /// <returns>The string representation of a Real</returns>
        public String ToString(bool inOmitsSymbolIfCurrent, UnitFormatArray inCurrentFormats)
        {
            // The current format for this quantity is looked up by unit type, and only its unit
            // index is used here.
            UnitFormat format = inCurrentFormats[this.UnitType];
            // If No end symbol and current unit is used
            if (!inOmitsSymbolIfCurrent || this.UnitIndex != format.UnitIndex)
            {
                return this.ToString();
            }

            // The flag is set on a local format, so this Real's own format keeps its end symbol.
            format = this.unitFormat;
            format.OmitsEndSymbol = true;
            return format.Format(value);
        }

        /// <summary>
        /// Return the string representation of a Real without end symbol.
        /// </summary>
        /// <param name="inCulture">The culture info to be used.</param>
        /// <param name="inOmitsSymbolIfCurrent">if set to <c>true</c> [in omits symbol if current].</param>
        /// <param name="inCurrentFormats">Current unit formats to use </param>
        /// <returns>The string representation of a Real</returns>
        public String ToString(CultureInfo inCulture, bool inOmitsSymbolIfCurrent, UnitFormatArray inCurrentFormats)
        {
            UnitFormat format = inCurrentFormats[this.UnitType];
            // If No end symbol and current unit is used
            if (!inOmitsSymbolIfCurrent || this.UnitIndex != format.UnitIndex)
            {
                return this.ToString(inCulture);
            }

            format = this.unitFormat;
            format.OmitsEndSymbol = true;
            return format.Format(inCulture, value);
        }

        /// <summary>
        /// Return the string representation of a Real without end symbol.
        /// </summary>
        /// <param name="inCulture">The culture info to be used.</param>
        /// <param name="inOmitsSymbolIfCurrent">if set to <c>true</c> [in omits symbol if current].</param>
        /// <param name="inCurrentFormats">Current unit formats to use.</param>
        /// <param name="inDecimalDigits">The decimal digits to use.</param>
        /// <returns>
        /// The string representation of a Real
        /// </returns>
        public String ToString(CultureInfo inCulture, bool inOmitsSymbolIfCurrent, UnitFormatArray inCurrentFormats, byte inDecimalDigits)
        {
            UnitFormat format = inCurrentFormats[this.UnitType];
            // If No end symbol and current unit is used
            bool current = inOmitsSymbolIfCurrent && this.UnitIndex == format.UnitIndex;
            if (!current)
            {
                // If format is the same
                if (this.UnitFormat.DecimalDigits == inDecimalDigits)
                {
                    return this.ToString(inCulture);
                }
            }
            format = this.unitFormat;
            format.OmitsEndSymbol = current;
            format.DecimalDigits = inDecimalDigits;
            return format.Format(inCulture, value);
        }

        /// <summary>
        /// Return the string representation of a Real without end symbol.
        /// </summary>
        /// <param name="inCulture">The culture info to be used.</param>
        /// <param name="inOmitsSymbolIfCurrent">if set to <c>true</c> [in omits symbol if current].</param>
        /// <param name="inCurrentFormats">Current unit formats to use.</param>
        /// <param name="inDecimalDigits">The decimal digits to use.</param>
        /// <param name="inRemovesTrailingZeros">if set to <c>true</c> [in removes trailing zeros].</param>
        /// <returns>
        /// The string representation of a Real
        /// </returns>
        public String ToString(CultureInfo inCulture, bool inOmitsSymbolIfCurrent, UnitFormatArray inCurrentFormats, byte inDecimalDigits, bool inRemovesTrailingZeros)
        {
            UnitFormat format = inCurrentFormats[this.UnitType];
            // If No end symbol and current unit is used
            bool current = inOmitsSymbolIfCurrent && this.UnitIndex == format.UnitIndex;
            if (!current)
            {
                // If format is the same
                if (this.UnitFormat.DecimalDigits == inDecimalDigits)
                {
                    return this.ToString(inCulture);
                }
            }
            format = this.unitFormat;
            format.OmitsEndSymbol = current;
            format.DecimalDigits = inDecimalDigits;
            // Trailing zeros are applied only on the rebuilt format, after the symbol and digit
            // settings.
            format.RemovesTrailingZeros = inRemovesTrailingZeros;
            return format.Format(inCulture, value);
        }

        /// <summary>
        /// Extracts value and unit format from a text
        /// CultureInfo used is locale of current thread
        /// </summary>
        /// <param name="inText"> The text to parse</param>
        /// <param name="outValue"> The extracted value</param>
        /// <param name="outFormat"> The extracted unit format</param>
        /// <param name="outErrIx"> The index of the first character in error, 0 if no error</param>
        /// <exception cref="ArgumentException"> if not possible to parse</exception>
        public void MakeValueAndUnitFormat(string inText, out double outValue, out UnitFormat outFormat, out int outErrIx)
        {
            // The thread's current culture decides the decimal and group separators.
            MakeValueAndUnitFormat(inText, Thread.CurrentThread.CurrentCulture, out outValue, out outFormat, out outErrIx);
        }

        /// <summary>
        /// Extracts value and unit format from a text
        /// </summary>
        /// <param name="inText">The text to parse</param>
        /// <param name="inCulture">The culture info to be used.</param>
        /// <param name="outValue">The extracted value</param>
        /// <param name="outFormat">The extracted unit format</param>
        /// <param name="outErrIx">The index of the first character in error, 0 if no error</param>
        /// <exception cref="ArgumentException">if not possible to parse</exception>
        public void MakeValueAndUnitFormat(string inText, CultureInfo inCulture, out double outValue, out UnitFormat outFormat, out int outErrIx)
        {
            outErrIx = 0;
            outValue = 0.0;
            // Parsing starts from this Real's format and fills outFormat, which may take the unit
            // found in the text. This instance itself is left unchanged.
            outFormat = this.UnitFormat;
            if (!string.IsNullOrEmpty(inText))
            {
                outValue = outFormat.Parse(inCulture, this.unitFormat.UnitType, this.unitFormat.UnitIndex, inText, ref outErrIx);
            }
            // A unit from another quantity in the text is rejected even when parsing succeeded.
            if (outFormat.UnitId.Type != this.unitFormat.UnitType)
            {
                throw new Exception(Resources.Manager.GetString("The type of unit is invalid."));
            }
        }

        /// <summary>
        /// Makes the rounded.
        /// </summary>
        /// <param name="inTol">The in tolerance.</param>
        /// <returns></returns>
        public Real MakeRounded(double inTol)
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Unit unit = this.unitFormat.GetUnit();
            // A format with no unit has no base unit to scale the tolerance into, so the value is
            // returned unrounded.
            if (unit == null)
            {
                return this;
            }

            var nbDecPrecision = System.Math.Log10(unit.BaseUnit.FromSI(inTol));
            // A tolerance of 0.005 in a unit whose base unit keeps SI values gives log10 = -2.30,
            // negated 2.30, so 2 decimal digits after the byte cast drops the fraction. A
            // tolerance of 5 gives -0.70, which is clamped up to 0 digits.
            var clampedNbDecDigits = checked((byte)ZalsaNia.Kernel.SX.Math.Fit(0.0, 15.0, -nbDecPrecision));
            var format = this.unitFormat;
            format.DecimalDigits = clampedNbDecDigits;
            int errIx;
            // Rounding goes through text: the value is formatted with the reduced digits and
            // parsed back in the same culture, so the result equals what would be displayed.
            // Parsing uses the original format, so only the value changes and the returned Real
            // keeps its own decimal digits.
            return Make(format.Format(culture, this.value), culture, this.unitFormat, out errIx);
        }

        #region IO

        /// <summary>
        /// Write the value in the <see cref="IWriter">IWriter</see>
        /// </summary>
        /// <param name="inWriter">The <see cref="IWriter">IWriter</see></param>
        public void Write(IWriter inWriter)
        {
            // The write order is the value, then the format. Real(IReader) reads in the same
            // order, so both must change together.
            inWriter.Write(value);
            this.unitFormat.Write(inWriter);
        }

        #endregion IO

        #region Overrides of Object

        /// <summary>
        /// Determines whether the specified object is a real equal to this instance.
        /// </summary>
        /// <returns>
        /// <c>true</c> if the object is a <see cref="Real"/> with same value and same format; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object o)
        {
            return o is Real && this == (Real)o;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        public override int GetHashCode()
        {
            // Only the value is hashed. Reals that are == always share a hash, and reals differing
            // only in format collide, which stays consistent with ==.
            return value.GetHashCode();
        }

        #endregion

        #region Static Config

        /// <summary>
        /// Stores the real in a config.
        /// </summary>
        /// <param name="inType">The type of the <see cref="Config"/> lastly used to write data inside the variable.</param>
        /// <param name="inName">The name of the config variable.</param>
        public void WriteConfig(Type inType, string inName)
        {
            StringBuilder stringBuilder = new StringBuilder();
            // The invariant culture keeps the stored text readable on any locale; SetFromConfig
            // parses it with the invariant culture too.
            this.UnitFormat.AppendFormat(CultureInfo.InvariantCulture, Value, stringBuilder);
            Config.SetStringValue(inType, inName, stringBuilder.ToString());
        }

        /// <summary>
        /// Stores the real in a config.
        /// </summary>
        /// <param name="inType">The type of the <see cref="Config"/> lastly used to write data inside the variable.</param>
        /// <param name="inIx">The index.</param>
        /// <param name="inName">The name of the config variable.</param>
        public void WriteConfig(Type inType, int inIx, string inName)
        {
            StringBuilder stringBuilder = new StringBuilder();
            this.UnitFormat.AppendFormat(CultureInfo.InvariantCulture, Value, stringBuilder);
            Config.SetStringValue(inType, inIx, inName, stringBuilder.ToString());
        }

        /// <summary>
        /// Stores the real in the config file.
        /// </summary>
        /// <param name="inType">The type of the <see cref="Config"/> lastly used to write data inside the variable.</param>
        /// <param name="inFolder">The folder.</param>
        /// <param name="inName">The name of the config variable.</param>
        public void WriteFolderConfig(Type inType, string inFolder, string inName)
        {
            StringBuilder stringBuilder = new StringBuilder();
            this.UnitFormat.AppendFormat(CultureInfo.InvariantCulture, Value, stringBuilder);
            Config.GetFolderStringValue(inType, inFolder, inName, stringBuilder.ToString());
        }

        /// <summary>
        /// Sets the real from a config.
        /// </summary>
        /// <param name="inConfig">The formatted string in config.</param>
        /// <param name="inUnitFormat">A type of unit represented in <see cref="UnitFormat">UnitFormat</see> value.</param>
        /// <param name="inDefaultValue">Default value when the config will not be found..</param>
        private bool SetFromConfig(string inConfig, UnitFormat inUnitFormat, Real inDefaultValue)
        {
            // A null string means the variable was not found. Both that case and a failed parse
            // fall back to inDefaultValue and return false.
            if (inConfig != null)
            {
                double value;
                string message;
                int errorIx = 0;

                if (inUnitFormat.TryParse(CultureInfo.InvariantCulture, inUnitFormat.UnitType, inUnitFormat.UnitIndex,
                    inConfig, ref errorIx, out value, out message))
                {
                    // On success the format is taken from inUnitFormat and the value from the
                    // parsed text.
                    this.UnitFormat = inUnitFormat;
                    this.Value = value;
                    return true;
                }
            }
            // Assigning to this replaces both the value and the format with the default.
            this = inDefaultValue;
            return false;
        }

        /// <summary>
        /// Gets the real from a config.
        /// </summary>
        /// <param name="inType">The type of the <see cref="Config"/> lastly used to write data inside the variable.</param>
        /// <param name="inName">The name of the config variable.</param>
        /// <param name="inUnitFormat">A type of unit represented in <see cref="UnitFormat">UnitFormat</see> value.</param>
        /// <param name="inDefaultValue">Default value when the config will not be found..</param>
        public bool ReadConfig(Type inType, string inName, UnitFormat inUnitFormat, Real inDefaultValue)
        {
            string configval = Config.GetStringValue(inType, inName, null);
            return SetFromConfig(configval, inUnitFormat, inDefaultValue);
        }

        /// <summary>
        /// Gets the real from a config.
        /// </summary>
        /// <param name="inType">The type of the <see cref="Config"/> lastly used to write data inside the variable.</param>
        /// <param name="inIx">The index.</param>
        /// <param name="inName">The name of the config variable.</param>
        /// <param name="inUnitFormat">A type of unit represented in <see cref="UnitFormat">UnitFormat</see> value.</param>
        /// <param name="inDefaultValue">Default value when the config will not be found..</param>
        public bool ReadConfig(Type inType, int inIx, string inName, UnitFormat inUnitFormat, Real inDefaultValue)
        {
            string configval = Config.GetStringValue(inType, inIx, inName, null);
            return SetFromConfig(configval, inUnitFormat, inDefaultValue);
        }

        /// <summary>
        /// Gets the real from a config file.
        /// </summary>
        /// <param name="inType">The type of the <see cref="Config"/> lastly used to write data inside the variable.</param>
        /// <param name="inFolder">The folder.</param>
        /// <param name="inName">The name of the config variable.</param>
        /// <param name="inUnitFormat">A type of unit represented in <see cref="UnitFormat">UnitFormat</see> value.</param>
        /// <param name="inDefaultValue">Default value when the config will not be found..</param>
        public bool ReadFolderConfig(Type inType, string inFolder, string inName, UnitFormat inUnitFormat, Real inDefaultValue)
        {
            string configval = Config.GetFolderStringValue(inType, inFolder, inName, null);
            return SetFromConfig(configval, inUnitFormat, inDefaultValue);
        }

        #endregion Static Config

        #region Comparison Methods

        /// <summary>
        /// Determines whether the current real is equivalent to the specified one according to the given precision.
        /// </summary>
        /// <param name="inReal">The real to compare with.</param>
        /// <param name="inPrecision">
        /// The precision to use to test the equivalence in the base unit.
        /// If the precision is negative, then it is set to the default value for the unit.
        /// </param>
        /// <returns>A value indicating whether this real is equivalent to the specified one according to the given accuracy.</returns>
        public bool IsEquivalentTo(Real inReal, double inPrecision)
        {
            // Formats must compare equal first, so the same SI value held in different units or
            // formats is never equivalent.
            if (this.unitFormat.CompareTo(inReal.unitFormat) != 0)
            {
                return false;
            }

            return this.IsValueEquivalentTo(inReal.value, inPrecision);
        }

        /// <summary>
        /// Determines whether the current real is equivalent to the specified value according to the given precision.
        /// </summary>
        /// <param name="inValue">The value to compare with.</param>
        /// <param name="inPrecision">
        /// The precision to use to test the equivalence in the base unit.
        /// If the precision is negative, then it is set to the default value for the unit.
        /// </param>
        /// <returns>A value indicating whether this real is equivalent to the specified one according to the given accuracy.</returns>
        public bool IsValueEquivalentTo(double inValue, double inPrecision)
        {
            UnitType unitType = this.UnitType;

            // If the precision is negative, use the default value for this unit.
            if (inPrecision < 0.0)
            {
                if (unitType == UnitType.None)
                {
                    inPrecision = 0.0;
                }
                else
                {
                    // Definitions is indexed by the numeric value of the unit type.
                    inPrecision = UnitTypeDefinition.Definitions[(int)unitType].DefaultPrecision;
                }
            }

            // The comparison is made on SI values, so the precision is in SI as well.
            return ZalsaNia.Kernel.SX.Double.Equals(this.value, inValue, inPrecision);
        }

        #endregion Comparison Methods

        #region IComparable Members

        /// <summary>
        /// Compares the current real instance with a value of the same type and returns an integer
        /// that indicates whether the current instance precedes, follows, or occurs in the same
        /// position in the sort order as the inOther value. The value must be a <see cref="Real"/>.
        /// </summary>
        /// <param name="obj">The value to compare with this instance.</param>
        /// <returns>
        /// A signed integer that indicates whether the current instance precedes, follows, or
        /// occurs in the same position in the sort order as the inOther value.
        /// </returns>
        public int CompareTo(object obj)
        {
            if (!(obj is Real))
            {
                throw new Exception("Cannot compare a Real to a : " + obj.GetType().FullName);
            }
            return this.CompareTo((Real)obj);
        }

        #endregion IComparable Members

        #region IComparable<Real> Members

        /// <summary>
        /// Compares the current real instance with another <see cref="Real"/> to decide which
        /// one precedes, follows, or occurs in the same position in the sort order.
        /// </summary>
        /// <param name="inOther">The real to compare with this instance.</param>
        /// <returns>
        /// A signed integer that indicates whether the current instance precedes, follows, or
        /// occurs in the same position in the sort order as the inOther value.
        /// </returns>
        public int CompareTo(Real inOther)
        {
            // Ordering is by unit type first, then SI value, then format. A Real of a later unit
            // type sorts after any Real of an earlier type, whatever the numbers.
            if (this.UnitType < inOther.UnitType)
            {
                return -1;
            }
            else if (this.UnitType > inOther.UnitType)
            {
                return 1;
            }
            else if (this.Value < inOther.Value)
            {
                return -1;
            }
            else if (this.Value > inOther.Value)
            {
                return 1;
            }
            else
            {
                // Values that tie are ordered by format, so two Reals of the same value but
                // different display settings do not compare as equal.
                return this.unitFormat.CompareTo(inOther.unitFormat);
            }
        }

        #endregion IComparable<Real> Members

        #region IEquatable<Real> Members

        /// <summary>
        /// Specifies whether the current real is equal to another real
        /// </summary>
        /// <param name="inOther">The real to compare it with</param>
        /// <returns>True if the reals have same value and same format. False otherwise.</returns>
        public bool Equals(Real inOther)
        {
            return this == inOther;
        }

        #endregion IEquatable<Real> Members

        #region IConvertible Members

        TypeCode IConvertible.GetTypeCode()
        {
            // Object is reported because a Real is not a primitive type. The conversions below use
            // the SI value and ignore the unit.
            return TypeCode.Object;
        }

        bool IConvertible.ToBoolean(IFormatProvider provider)
        {
            return Convert.ToBoolean(value);
        }

        byte IConvertible.ToByte(IFormatProvider provider)
        {
            // Rounds like the other integer conversions, and throws OverflowException outside
            // 0..255.
            return Convert.ToByte(value);
        }

        char IConvertible.ToChar(IFormatProvider provider)
        {
            // Convert.ToChar on a double always throws InvalidCastException.
            return Convert.ToChar(value);
        }

        DateTime IConvertible.ToDateTime(IFormatProvider provider)
        {
            // Convert.ToDateTime on a double always throws InvalidCastException.
            return Convert.ToDateTime(value);
        }

        decimal IConvertible.ToDecimal(IFormatProvider provider)
        {
            return Convert.ToDecimal(value);
        }

        double IConvertible.ToDouble(IFormatProvider provider)
        {
            return value;
        }

        short IConvertible.ToInt16(IFormatProvider provider)
        {
            return Convert.ToInt16(value);
        }

        int IConvertible.ToInt32(IFormatProvider provider)
        {
            // Convert rounds to the nearest integer with ties to even, so 2.5 gives 2 and 3.5
            // gives 4. Values out of range throw OverflowException.
            return Convert.ToInt32(value);
        }

        long IConvertible.ToInt64(IFormatProvider provider)
        {
            return Convert.ToInt64(value);
        }

        sbyte IConvertible.ToSByte(IFormatProvider provider)
        {
            return Convert.ToSByte(value);
        }

        float IConvertible.ToSingle(IFormatProvider provider)
        {
            return Convert.ToSingle(value);
        }

        string IConvertible.ToString(IFormatProvider provider)
        {
            // Only this conversion honours the provider; it gives the bare SI number without a
            // unit symbol.
            return Convert.ToString(value, provider);
        }

        object IConvertible.ToType(Type conversionType, IFormatProvider provider)
        {
            // The provider is not passed on, so ChangeType formats with the current culture when
            // the target is a string.
            return Convert.ChangeType(value, conversionType);
        }

        ushort IConvertible.ToUInt16(IFormatProvider provider)
        {
            return Convert.ToUInt16(value);
        }

        uint IConvertible.ToUInt32(IFormatProvider provider)
        {
            return Convert.ToUInt32(value);
        }

        ulong IConvertible.ToUInt64(IFormatProvider provider)
        {
            return Convert.ToUInt64(value);
        }
        #endregion

        #region IMemoryUsage Members

        /// <summary>
        /// Gets the memory usage of a this object instance.
        /// </summary>
        public static readonly unsafe int MemoryUsage = sizeof(Real);

        /// <summary>
        /// Finds the memory usage of this instance.
        /// </summary>
        /// <returns>The memory usage in bytes.</returns>
        public long FindMemoryUsage()
        {
            // 8 bytes are for the double. The sum is checked, so an overflow throws instead of
            // wrapping.
            return checked(unitFormat.FindMemoryUsage() + 8);
        }

        #endregion IMemoryUsage Members

        #region ISerializable Members

        /// <summary>
        /// Populates the serialization info with the data of this real.
        /// </summary>
        /// <param name="info">the SerializationInfo object</param>
        /// <param name="context">the StreamingContext object</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The writer wraps info, and the deserializing constructor reads it back through
            // SerializationBinaryReader with the same layout.
            SerializationBinaryWriter writer = new SerializationBinaryWriter(info);
            this.Write(writer);
            writer.Dispose();
        }

        #endregion ISerializable Members
    }
}
