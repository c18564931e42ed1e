using System;
using System.Runtime.Serialization;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Units;

using ZalsaNia.Kernel.SX.IO;
using System.Globalization;

namespace ZalsaNia.Kernel.TX.Properties
{
	/// <summary>
	/// Property containing a real.
	/// </summary>
	[Serializable]
	public class RealProperty : Property
	{
		private Real real;

		/// <summary>
		/// Constructor of <see cref="RealProperty"/> with unit type and 0 value.
		/// </summary>
		/// <param name="inUnitType">Unit type of the constructed property.</param>
		public RealProperty(UnitType inUnitType) : base()
		{
			// An empty unit type keeps UnitFormat.Empty instead of building a format from it. The
			// value starts at 0.0 either way.
			UnitFormat unitFormat = UnitFormat.Empty;
			if (inUnitType != UnitType.None)
				unitFormat = new UnitFormat(inUnitType);
			this.real = new Real(0.0, unitFormat);
		}

		/// <summary>
		/// Constructor of <see cref="RealProperty"/> with specified real.
		/// </summary>
		/// <param name="inReal">Real contained in the property.</param>
		public RealProperty(Real inReal)
			: base()
		{
			this.real = inReal;
		}

		/// <summary>
		/// Constructor of <see cref="RealProperty"/> with value read from an input stream of its type.
		/// </summary>
		/// <param name="inReader">Reader used to read the value.</param>
		public RealProperty(IReader inReader)
			: base(inReader)
		{
			this.real = new Real(inReader);
		}

		/// <summary>
		/// Copy constructor of <see cref="RealProperty"/>.
		/// </summary>
		/// <param name="inOriginal">		
		/// Original property.
		/// </param>
		public RealProperty(RealProperty inOriginal) : base(inOriginal)
		{
			this.real = inOriginal.real;
		}

		#region Private constructors

		/// <summary>
		/// Serialization entry point. It wraps the info in a SerializationBinaryReader, so fields
		/// are read in the order Write(SerializationBinaryWriter) wrote them: base data first, then
		/// the real.
		/// </summary>
		internal RealProperty(SerializationInfo info, StreamingContext context) : this(new SerializationBinaryReader(info))
		{
		}

		internal RealProperty(SerializationBinaryReader inReader) : base(inReader)
		{
			// The cast makes this call the Real constructor that takes an IReader.
			this.real = new Real((IReader)inReader);
		}

		#endregion

		#region Overrides of Object

		/// <summary>
		/// Creates an exact copy of the RealProperty.
		/// </summary>
		/// <returns>
		/// Returns the exact copy of the RealProperty.
		/// </returns>
		public override object Clone()
		{
			return new RealProperty(this);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Property type id.
		/// </summary>
		public override PropertyTypeId TypeId => PropertyTypeId.Real;

		/// <summary>
		/// Property emptiness test.
		/// </summary>
		public override bool IsEmpty => this.real.IsEmpty;

		/// <summary>
		/// Real with format of the property.
		/// </summary>
		public Real ValueWithFormat
		{
			get { return this.real; }
			set
			{
				// Only a real of the same unit type is accepted. The Value setter relies on this
				// by reusing the current unit format.
				if (value.UnitType != this.UnitType)
					throw new Exception("Different unit types.");
				this.real = value;
			}
		}

		/// <summary>
		/// Unit type of the property.
		/// </summary>
		public UnitType UnitType => this.real.UnitType;

		/// <summary>
		/// Real value of the property, 
		/// i.e. always expressed in the preferred computation unit.
		/// </summary>
		public double Value
		{
			get
			{
				return this.real.Value;
			}
			set
			{
				// The raw number is wrapped in the current unit format, so the unit-type check in
				// ValueWithFormat always passes here.
				ValueWithFormat = new Real(value, this.UnitFormat);
			}
		}

		/// <summary>
		/// Unit format of the property.
		/// </summary>
		public UnitFormat UnitFormat => this.real.UnitFormat;

		#endregion

		#region Methods

		/// <summary>
		/// Converts the real of the property to its equivalent string representation.
		/// </summary>
		/// <returns>The real in its current unit as a string.</returns>
		public override string ToString()
		{
			return this.real.ToString();
		}

		/// <summary>
		/// Converts the real of the property to its equivalent string representation using 
		/// the specified culture-specific format information.
		/// </summary>
		/// <param name="inCultureInfo">
		/// Culture-specific format information.
		/// </param>
		/// <returns>The real in its current unit as a string using the specified culture-specific
		/// info.</returns>
		public override string ToString(CultureInfo inCultureInfo)
		{
			return this.real.ToString(inCultureInfo);
		}

		/// <summary>
		/// Determines whether the specified object is the same as the current object.
		/// </summary>
		/// <param name="inObject">
		/// The object to compare with the current object.
		/// </param>
		/// <returns>
		/// True if the specified object is the same as the current object; otherwise false.
		/// </returns>
		public override bool Equals(object inObject)
		{
			var p = inObject as RealProperty;

			if (p == null)
				return false;

			// Equality uses Real's == operator on the whole real. Satisfies instead compares only
			// Value through Kernel.SX.Double.Equals, so the two tests differ in what they compare.
			return this.real == p.real;
		}

		/// <summary>
		/// Serves as a hash function for a particular type. 
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		public override int GetHashCode()
		{
			return this.real.GetHashCode();
		}

		/// <summary>
		/// Sets the real of the property with the real retrieved from its input string representation.
		/// </summary>
		/// <param name="inString">Input string to parse.</param>
		/// <param name="outErrIx">
		/// When the method returns, contains the index, in inString, of the first error encountered during the method execution.
		/// If no error is encountered, this index is equal to the length of inString.
		/// </param>
		public override void Parse(string inString, out int outErrIx)
		{
			UnitFormat unitFormat;
			double val;
			// The current real does the parsing, and the parsed value and unit format replace it.
			// outErrIx comes straight from MakeValueAndUnitFormat.
			this.real.MakeValueAndUnitFormat(inString, out val, out unitFormat, out outErrIx);
			this.real = new Real(val, unitFormat);
		}

		/// <summary>
		/// Sets the real of the property with the real retrieved from its input string representation.
		/// </summary>
		/// <param name="inString">Input string to parse.</param>
		/// <param name="inCulture">
		/// Culture-specific format information.
		/// </param>
		/// <param name="outErrIx">
		/// When the method returns, contains the index, in inString, of the first error encountered during the method execution.
		/// If no error is encountered, this index is equal to the length of inString.
		/// </param>
		private void Parse(string inString, CultureInfo inCulture, out int outErrIx)
		{
			UnitFormat unitFormat;
			double val;
			// Culture-specific variant of Parse, used by ParseIdentifyingString to read back
			// GetIdentifyingString output.
			this.real.MakeValueAndUnitFormat(inString, inCulture, out val, out unitFormat, out outErrIx);
			this.real = new Real(val, unitFormat);
		}

		/// <summary>
		/// Returns a string that identifies the standstill of the preferred units of a real property.
		/// </summary>
		/// <param name="inCulture">
		/// The culture, cannot be null.
		/// </param>
		/// <returns>
		/// Returns a string that identifies the standstill of the preferred units of a real property.
		/// </returns>
		public string GetIdentifyingString(CultureInfo inCulture)
		{
			// Layout is "<unit type as byte>,<value formatted in the culture>". For example, a
			// unit type whose byte is 3 gives "3," followed by the formatted value.
			// ParseIdentifyingString reverses this with the same culture.
			return ((byte)real.UnitType).ToString() + "," + real.UnitFormat.Format(inCulture, real.Value);
		}

		/// <summary>
		/// Parses a string that identifies the standstill of the preferred units of a real property,
		/// and returns the corresponding real property.
		/// </summary>
		/// <param name="inString">
		/// The string to parse, cannot be null.
		/// </param>
		/// <param name="inCulture">
		/// The culture, cannot be null.
		/// </param>
		/// <returns>
		/// Returns the real property represented by the string.
		/// </returns>
		public static RealProperty ParseIdentifyingString(string inString, CultureInfo inCulture)
		{
			// The string is split at the first comma only, so a decimal comma in the value part
			// stays intact. Without any comma, num is -1 and Substring throws
			// ArgumentOutOfRangeException.
			int num = inString.IndexOf(',');
			RealProperty realProperty = new RealProperty((UnitType)byte.Parse(inString.Substring(0, num)));
			// The error index is discarded, so a bad value part is not reported here.
			realProperty.Parse(inString.Substring(num + 1), inCulture, out _);
			return realProperty;
		}

		/// <summary>
		/// Determines if this real property satisfies a condition relatively to another property.
		/// </summary>
		/// <param name="inOperator">Binary operator to test.</param>
		/// <param name="inValue">Property to test against.</param>
		/// <returns>True if the property satisfies the condition.</returns>
		public override bool Satisfies(PropertyOperator inOperator, Property inValue)
		{
			RealProperty realProperty = inValue as RealProperty;
			if (realProperty == null)
				return false;

			switch (inOperator)
			{
				case PropertyOperator.Equals:
					// Ordering cases test Kernel.SX.Double.Equals first. Values it treats as equal
					// are never less or greater, and always satisfy LessThanOrEquals and
					// GreaterThanOrEquals.
					return Kernel.SX.Double.Equals(Value, realProperty.Value);
				case PropertyOperator.Different:
					return !Kernel.SX.Double.Equals(Value, realProperty.Value);
				case PropertyOperator.LessThan:
					if (!Kernel.SX.Double.Equals(Value, realProperty.Value))
						return Value < realProperty.Value;
					else
						return false;
				case PropertyOperator.LessThanOrEquals:
					if (!Kernel.SX.Double.Equals(Value, realProperty.Value))
						return Value < realProperty.Value;
					else
						return true;
				case PropertyOperator.GreaterThan:
					if (!Kernel.SX.Double.Equals(Value, realProperty.Value))
						return Value > realProperty.Value;
					else
						return false;
				case PropertyOperator.GreaterThanOrEquals:
					if (!Kernel.SX.Double.Equals(Value, realProperty.Value))
						return Value > realProperty.Value;
					else
						return true;
				// Any other operator, such as a text operator, throws.
				default:
					throw new NotImplementedException("Condition can't be evaluated");
			}
		}

		/// <summary>
		/// Finds the amount of memory used by the property.
		/// </summary>
		/// <returns>The amount of memory used by the property.</returns>
		public override long FindMemoryUsage()
		{
			return base.FindMemoryUsage() + Real.MemoryUsage;
		}

		/// <summary>
		/// Writes the object of this type to a stream.
		/// </summary>
		/// <param name="inWriter">
		/// The writer in which the type definition has to be written.
		/// </param>
		public override void Write(IWriter inWriter)
		{
			// Base data is written before the real. The IReader constructor reads in the same
			// order.
			base.Write(inWriter);
			this.real.Write(inWriter);
		}

		internal override void Write(SerializationBinaryWriter inWriter)
		{
			base.Write(inWriter);
			this.real.Write(inWriter);
		}

		/// <summary>
		/// Compares this property to another property.
		/// </summary>
		/// <param name="inOther">Property to compare to this property.</param>
		/// <returns>Returns a comparison result, following the same rules as IComparable.CompareTo().</returns>
		public override int CompareTo(Property inOther)
		{
			// Against a RealIntervalProperty, the real is compared with the interval's minimal
			// value. On a tie the real sorts first (-1). Any other type, including null, also
			// gives -1.
			var inReal = inOther as RealProperty;

			if (inReal == null)
			{
				var inRealInterval = inOther as RealIntervalProperty;
				if (inRealInterval != null)
				{
					var comparisonValue = real.Value.CompareTo(inRealInterval.MinimalValue.Value);
					if (comparisonValue != 0)
						return comparisonValue;
					return -1;
				}
				return -1;
			}
			return real.Value.CompareTo(inReal.real.Value);
		}

		/// <summary>
		/// Checks whether this real property is equal to another principal identifier.
		/// </summary>
		/// <param name="inOther">Principal identifier to test for equality.</param>
		/// <returns>True if the property is equal to the one represented by <paramref name="inOther"/>.</returns>
		public override bool Equals(Property inOther)
		{
			var inReal = inOther as RealProperty;
			if (inReal == null)
				return false;
			// Unlike the sibling properties, this uses Real's == rather than CompareTo, so the
			// unit format takes part as well as the value.
			return real == inReal.real;
		}
		#endregion
	}
}
