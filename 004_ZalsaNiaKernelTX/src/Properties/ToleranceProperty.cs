using System;
using ZalsaNia.Kernel.TX.Units;
using System.Globalization;

using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Properties
{
	/// <summary>
	/// Tolerance property.
	/// </summary>
	[Serializable]
	public class ToleranceProperty : Property
	{
		/// <summary>
		/// Fixed at construction. Parse replaces the class and deviations but never the unit type.
		/// </summary>
		private readonly UnitType unitType;
		private string toleranceClass;
		private Real lowerDeviation;
		private Real upperDeviation;

		/// <summary>
		/// Constructor of <see cref="ToleranceProperty"/> with unit type.
		/// </summary>
		/// <param name="inUnitType">Unit type of the property.</param>
		public ToleranceProperty(UnitType inUnitType) : base()
		{
			// A tolerance always carries a real unit type, so UnitType.None is rejected here and
			// in every constructor.
			if (inUnitType == UnitType.None)
				throw new Exception("Invalid tolerance property unit type.");

			this.unitType = inUnitType;
			this.toleranceClass = "";
			this.lowerDeviation = Real.Empty;
			this.upperDeviation = Real.Empty;
		}

		/// <summary>
		/// Constructor of <see cref="ToleranceProperty"/> with unit type and tolerance class.
		/// </summary>
		/// <param name="inUnitType">Unit type of the property.</param>
		/// <param name="inToleranceClass">Tolerance class.</param>
		public ToleranceProperty(UnitType inUnitType, string inToleranceClass) : base()
		{
			if (inUnitType == UnitType.None)
				throw new Exception("Invalid tolerance property unit type.");

			if (inToleranceClass == null)
				throw new Exception("Tolerance class must not be null.");

			this.unitType = inUnitType;
			this.toleranceClass = inToleranceClass;
			this.lowerDeviation = Real.Empty;
			this.upperDeviation = Real.Empty;
		}

		/// <summary>
		/// Constructor of <see cref="ToleranceProperty"/> with unit type and lower/upper deviations.
		/// </summary>
		/// <param name="inLowerDeviation">Lower deviation value.</param>
		/// <param name="inUpperDeviation">Upper deviation value.</param>
		public ToleranceProperty(Real inLowerDeviation, Real inUpperDeviation) : base()
		{
			// The unit type comes from the lower deviation, and the upper deviation must share it.
			if (inLowerDeviation.UnitType == UnitType.None)
				throw new Exception("Invalid tolerance property unit type.");

			if (inLowerDeviation.UnitType != inUpperDeviation.UnitType)
				throw new Exception("Lower and upper deviations must have same the unit type.");

			// Lower must not exceed upper, but the two may be equal. For example, -0.1;0.2 is
			// accepted and 0.2;-0.1 throws.
			if (inLowerDeviation.Value > inUpperDeviation.Value)
				throw new Exception("Upper deviation must not be less than lower deviation.");

			this.unitType = inLowerDeviation.UnitType;
			this.toleranceClass = "";
			this.lowerDeviation = inLowerDeviation;
			this.upperDeviation = inUpperDeviation;
		}

		/// <summary>
		/// Constructor of <see cref="ToleranceProperty"/> with value read from an input stream of its type.
		/// </summary>
		/// <param name="inReader">Reader used to read the value.</param>
		public ToleranceProperty(IReader inReader) : base(inReader)
		{
			// Read order is unit type byte, class, lower, upper. It must match Write(IWriter).
			this.unitType = (UnitType)inReader.ReadByte();
			this.toleranceClass = inReader.ReadString();
			this.lowerDeviation = new Real(inReader);
			this.upperDeviation = new Real(inReader);
		}

		/// <summary>
		/// Copy constructor of <see cref="ToleranceProperty"/>.
		/// </summary>
		/// <param name="inOriginal">		
		/// Original property.
		/// </param>
		public ToleranceProperty(ToleranceProperty inOriginal) : base(inOriginal)
		{
			this.unitType = inOriginal.unitType;
			this.toleranceClass = inOriginal.toleranceClass;
			this.lowerDeviation = inOriginal.lowerDeviation;
			this.upperDeviation = inOriginal.upperDeviation;
		}

		/// <summary>
		/// Creates an exact copy of the ToleranceProperty.
		/// </summary>
		/// <returns>
		/// Returns the exact copy of the ToleranceProperty.
		/// </returns>
		public override object Clone()
		{
			return new ToleranceProperty(this);
		}

		#region Properties

		/// <summary>
		/// Property type id.
		/// </summary>
		public override PropertyTypeId TypeId => PropertyTypeId.Tolerance;

		/// <summary>
		/// Property emptiness test.
		/// </summary>
		public override bool IsEmpty => (this.toleranceClass == "" && this.lowerDeviation.IsEmpty && this.upperDeviation.IsEmpty);

		/// <summary>
		/// Unit type of the property.
		/// </summary>
		public UnitType UnitType => this.unitType;

		/// <summary>
		/// Tolerance class of the property.
		/// </summary>
		public string ToleranceClass
		{
			get
			{
				return this.toleranceClass;
			}
			set
			{
				if (value == null)
					throw new Exception("Tolerance class must not be null.");

				this.toleranceClass = value;
			}
		}

		/// <summary>
		/// Real with format of the lower deviation of the property.
		/// </summary>
		public Real LowerDeviationWithFormat => this.lowerDeviation;

		/// <summary>
		/// Real with format of the upper deviation of the property.
		/// </summary>
		public Real UpperDeviationWithFormat => this.upperDeviation;

		#endregion

		#region Methods

		/// <summary>
		/// Parses a string representation of a tolerance property.
		/// </summary>
		/// <param name="inUnitType">Unit type of the tolerance property.</param>
		/// <param name="inString">String to parse.</param>
		/// <param name="outErrIx">Index after the last parsed token.</param>
		/// <returns>Parsed tolerance value.</returns>
		public static ToleranceProperty Parse(UnitType inUnitType, string inString, out int outErrIx)
		{
			outErrIx = 0;

			// Null or empty text gives an empty tolerance: no class and empty deviations.
			if (inString == null || inString == "")
				return new ToleranceProperty(inUnitType);

			int sepIx = inString.IndexOf(';');
			// Text without ';' is taken whole as the tolerance class, for example "H7".
			if (sepIx == -1)
				return new ToleranceProperty(inUnitType, inString);

			// The lower deviation is the text before the first ';'. Its error index already counts
			// from the start of inString.
			Real lowerDeviation = Real.Make(inString.Substring(0, sepIx), new UnitFormat(inUnitType), out outErrIx);

			try
			{
				Real upperDeviation = Real.Make(inString.Substring(sepIx + 1), new UnitFormat(inUnitType), out outErrIx);
				return new ToleranceProperty(lowerDeviation, upperDeviation);
			}
			catch (Exception ex)
			{
				// The error index from the upper part is shifted by sepIx + 1 to point into the
				// full string. For example, in "-0.1;abc" sepIx is 4, so index 0 in "abc" becomes
				// 5. Constructor exceptions, such as lower greater than upper, are shifted the
				// same way.
				outErrIx += sepIx + 1;
				throw ex;
			}
		}

		/// <summary>
		/// Determines whether the specified object is the same as this object.
		/// </summary>
		/// <param name="inObject">Object to compare with the current object.</param>
		/// <returns>True if the specified object is the same as the current object; otherwise false.</returns>
		public override bool Equals(object inObject)
		{
			ToleranceProperty p = inObject as ToleranceProperty;
			if (p == null)
				return false;
			// The unit type is not compared, only the class and the two deviations through Real's
			// == operator.
			return (this.toleranceClass == p.toleranceClass 
				&& this.lowerDeviation == p.lowerDeviation 
				&& this.upperDeviation == p.upperDeviation);
		}

		/// <summary>
		/// Serves as hash function for a particular object. 
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		public override int GetHashCode()
		{
			// When a class is set, the class alone is the hash. Equal tolerances share their
			// class, so equal objects still hash alike.
			if (this.toleranceClass != "")
				return this.toleranceClass.GetHashCode();
			return this.lowerDeviation.GetHashCode() ^ this.upperDeviation.GetHashCode();
		}

		/// <summary>
		/// Converts the tolerance of the property to its equivalent string representation.
		/// </summary>
		/// <returns>The tolerance as a string.</returns>
		public override string ToString()
		{
			if (IsEmpty)
				return string.Empty;
			// A class takes precedence over deviations. The output has the same shape Parse
			// accepts: a class, or "lower;upper".
			if (!string.IsNullOrEmpty(toleranceClass))
				return toleranceClass;
			return lowerDeviation.ToString() + ";" + upperDeviation.ToString();
		}

		/// <summary>
		/// Converts the tolerance of the property to its equivalent string representation using 
		/// the specified culture-specific format information.
		/// </summary>
		/// <param name="inCultureInfo">
		/// Culture-specific format information.
		/// </param>
		/// <returns>The tolerance as a string using the specified culture-specific
		/// info.</returns>
		public override string ToString(CultureInfo inCultureInfo)
		{
			if (IsEmpty)
				return string.Empty;
			if (!string.IsNullOrEmpty(toleranceClass))
				return toleranceClass;
			return lowerDeviation.ToString(inCultureInfo) + ";" + upperDeviation.ToString(inCultureInfo);
		}

		/// <summary>
		/// Sets the tolerance of the property with the tolerance retrieved from its input string representation.
		/// </summary>
		/// <param name="inString">Input string to parse.</param>
		/// <param name="outErrIx">
		/// When the method returns, contains the index, in inString, of the first error encountered during the method execution.
		/// If no error is encountered, this index is equal to the length of inString.
		/// </param>
		public override void Parse(string inString, out int outErrIx)
		{
			// The fields are assigned only after parsing succeeds, so a parse exception leaves
			// this property unchanged. The unit type is kept.
			ToleranceProperty tolerance = Parse(unitType, inString, out outErrIx);
			toleranceClass = tolerance.toleranceClass;
			lowerDeviation = tolerance.lowerDeviation;
			upperDeviation = tolerance.upperDeviation;
		}

		/// <summary>
		/// Parses a string that identifies a tolerance property,
		/// and returns the corresponding tolerance property.
		/// </summary>
		/// <param name="inString">
		/// The string to parse, cannot be null.
		/// </param>
		/// <returns>
		/// Returns the tolerance property represented by the string.
		/// </returns>
		public static ToleranceProperty ParseIdentifyingString(string inString)
		{
			// Layout is "<unit type byte>,<ToString()>", for example "5,H7". Only the first comma
			// splits, so commas in the tolerance text are kept. A string with no comma makes
			// Substring throw.
			int commaIx = inString.IndexOf(',');

			return Parse((UnitType)byte.Parse(inString.Substring(0, commaIx)), inString.Substring(commaIx + 1), out int errIx);
		}

		/// <summary>
		/// Returns a string that identifies a tolerance property.
		/// </summary>
		/// <returns>
		/// Returns a string that identifies a tolerance property.
		/// </returns>
		public string GetIdentifyingString()
		{
			// Uses the culture-independent ToString, so ParseIdentifyingString reads it without a
			// culture.
			return ((byte)UnitType).ToString() + "," + ToString();
		}

		/// <summary>
		/// Determines if this tolerance property satisfies a condition relatively to another property.
		/// </summary>
		/// <param name="inOperator">Binary operator to test.</param>
		/// <param name="inValue">Property to test against.</param>
		/// <returns>True if the property satisfies the condition.</returns>
		public override bool Satisfies(PropertyOperator inOperator, Property inValue)
		{
			ToleranceProperty toleranceProperty = inValue as ToleranceProperty;

			if (toleranceProperty == null)
				return false;

			// Tolerances support only Equals and Different. Deviations are compared with
			// Kernel.SX.Double.Equals, and ordering operators throw.
			switch (inOperator)
			{
				case PropertyOperator.Equals:
					return toleranceClass == toleranceProperty.toleranceClass
						&& Kernel.SX.Double.Equals(lowerDeviation.Value, toleranceProperty.lowerDeviation.Value)
						&& Kernel.SX.Double.Equals(upperDeviation.Value, toleranceProperty.upperDeviation.Value);
				case PropertyOperator.Different:
					return toleranceClass != toleranceProperty.toleranceClass
						|| !Kernel.SX.Double.Equals(lowerDeviation.Value, toleranceProperty.lowerDeviation.Value)
						|| !Kernel.SX.Double.Equals(upperDeviation.Value, toleranceProperty.upperDeviation.Value);
				default:
					throw new NotImplementedException("Condition can't be evaluated");
			}
		}

		/// <summary>
		/// Writes the object of this type to a stream.
		/// </summary>
		/// <param name="inWriter">
		/// The writer in which the type definition has to be written.
		/// </param>
		public override void Write(IWriter inWriter)
		{
			base.Write(inWriter);
			// The unit type is written as one byte, so its value must fit in 0..255. Order matches
			// the IReader constructor.
			inWriter.Write((byte)this.unitType);
			inWriter.Write(this.toleranceClass);
			this.lowerDeviation.Write(inWriter);
			this.upperDeviation.Write(inWriter);
		}

		/// <summary>
		/// Compares this property to another property.
		/// </summary>
		/// <param name="inOther">Property to compare to this property.</param>
		/// <returns>Returns a comparison result, following the same rules as IComparable.CompareTo().</returns>
		public override int CompareTo(Property inOther)
		{
			var inTolerance = inOther as ToleranceProperty;

			if (inTolerance == null)
				return -1;
			// Ordered by class text first, then lower deviation, then upper deviation. Class order
			// uses culture-sensitive string comparison.
			var comparison = toleranceClass.CompareTo(inTolerance.toleranceClass);
			if (comparison != 0)
				return comparison;
			comparison = lowerDeviation.Value.CompareTo(inTolerance.lowerDeviation.Value);
			if (comparison != 0)
				return comparison;
			return upperDeviation.Value.CompareTo(inTolerance.upperDeviation.Value);
		}

		/// <summary>
		/// Checks whether this tolerance property is equal to another principal identifier.
		/// </summary>
		/// <param name="inOther">Principal identifier to test for equality.</param>
		/// <returns>True if the property is equal to the one represented by <paramref name="inOther"/>.</returns>
		public override bool Equals(Property inOther)
		{
			return CompareTo(inOther) == 0;
		}
		#endregion
	}
}
