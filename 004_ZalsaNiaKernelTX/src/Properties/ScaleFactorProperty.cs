using System;
using ZalsaNia.Kernel.TX.Drafting;

using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Properties
{
	/// <summary>
	/// Description of <see cref="ScaleFactorProperty"/>.
	/// </summary>
	[Serializable]
	public class ScaleFactorProperty : Property
	{
		private ScaleFactor value;

		/// <summary>
		/// Constructor of <see cref="ScaleFactorProperty"/> with 0 value.
		/// </summary>
		public ScaleFactorProperty() : base()
		{
			// Starts from the default of ScaleFactor.
			this.value = default;
		}

		/// <summary>
		/// Constructor of <see cref="ScaleFactorProperty"/> with specified scale factor.
		/// </summary>
		/// <param name="inScale">Value of the property.</param>
		public ScaleFactorProperty(ScaleFactor inScale) : base()
		{
			this.value = inScale;
		}

		/// <summary>
		/// Constructor of <see cref="ScaleFactorProperty"/> with value read from an input stream of its type.
		/// </summary>
		/// <param name="inReader">Reader used to read the value.</param>
		public ScaleFactorProperty(IReader inReader) : base(inReader)
		{
			this.value = new ScaleFactor(inReader);
		}

		/// <summary>
		/// Copy constructor of <see cref="ScaleFactorProperty"/>.
		/// </summary>
		/// <param name="inOriginal">		
		/// Original property.
		/// </param>
		public ScaleFactorProperty(ScaleFactorProperty inOriginal) : base(inOriginal)
		{
			this.value = inOriginal.value;
		}

		/// <summary>
		/// Creates an exact copy of the ScaleFactorProperty.
		/// </summary>
		/// <returns>
		/// Returns the exact copy of the ScaleFactorProperty.
		/// </returns>
		public override object Clone()
		{
			return new ScaleFactorProperty(this);
		}

		#region Properties
		/// <summary>
		/// Scale factor.
		/// </summary>
		public ScaleFactor ScaleFactor
		{
			get { return this.value; }
			set { this.value = value; }
		}

		/// <summary>
		/// Scale factor value of the property.
		/// </summary>
		public double Value
		{
			get { return value.AbsoluteValue; }
			// Writes AbsoluteValue on the stored field itself, not on a value returned by the
			// getter.
			set { this.value.AbsoluteValue = value; }
		}

		/// <summary>
		/// Property type id.
		/// </summary>
		public override PropertyTypeId TypeId => PropertyTypeId.ScaleFactor;

		#endregion

		#region Methods

		/// <summary>
		/// Converts the scale factor of the property to its equivalent string representation.
		/// </summary>
		/// <returns>The scale factor as a string.</returns>
		public override string ToString()
		{
			return this.value.ToString();
		}

		/// <summary>
		/// Determines whether the specified object is the same as this object.
		/// </summary>
		/// <param name="inObject">Object to compare with the current object.</param>
		/// <returns>True if the specified object is the same as the current object; otherwise false.</returns>
		public override bool Equals(object inObject)
		{
			ScaleFactorProperty p = inObject as ScaleFactorProperty;
			if (p == null)
				return false;
			return this.value == p.value;
		}

		/// <summary>
		/// Serves as hash function for a particular object. 
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		public override int GetHashCode()
		{
			return this.value.GetHashCode();
		}

		/// <summary>
		/// Sets the scale factor of the property with the scale factor retrieved from its input string representation.
		/// </summary>
		/// <param name="inString">Input string to parse.</param>
		/// <param name="outErrIx">
		/// When the method returns, contains the index, in inString, of the first error encountered during the method execution.
		/// If no error is encountered, this index is equal to the length of inString.
		/// </param>
		public override void Parse(string inString, out int outErrIx)
		{
			outErrIx = 0;
			// The error index starts at 0 and ScaleFactor.Parse advances it through the ref
			// parameter.
			this.value.Parse(inString, ref outErrIx);
		}

		/// <summary>
		/// Determines if this scale factor property satisfies a condition relatively to another property.
		/// </summary>
		/// <param name="inOperator">Binary operator to test.</param>
		/// <param name="inValue">Property to test against.</param>
		/// <returns>True if the property satisfies the condition.</returns>
		public override bool Satisfies(PropertyOperator inOperator, Property inValue)
		{
			ScaleFactorProperty scaleFactorProperty = inValue as ScaleFactorProperty;
			if (scaleFactorProperty == null)
				return false;

			switch (inOperator)
			{
				case PropertyOperator.Equals:
					// Scale factors are compared with exact double operators, with none of the
					// tolerance RealProperty applies. Operators other than these six throw.
					return Value == scaleFactorProperty.Value;
				case PropertyOperator.Different:
					return Value != scaleFactorProperty.Value;
				case PropertyOperator.LessThan:
					return Value < scaleFactorProperty.Value;
				case PropertyOperator.LessThanOrEquals:
					return Value <= scaleFactorProperty.Value;
				case PropertyOperator.GreaterThan:
					return Value > scaleFactorProperty.Value;
				case PropertyOperator.GreaterThanOrEquals:
					return Value >= scaleFactorProperty.Value;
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
			// Base data is written before the scale factor, the order the IReader constructor
			// reads them.
			this.value.Write(inWriter);
		}

		/// <summary>
		/// Compares this property to another property.
		/// </summary>
		/// <param name="inOther">Property to compare to this property.</param>
		/// <returns>Returns a comparison result, following the same rules as IComparable.CompareTo().</returns>
		public override int CompareTo(Property inOther)
		{
			var inScaleFactor = inOther as ScaleFactorProperty;

			if (inScaleFactor == null)
				return -1;
			// Only AbsoluteValue is compared. Any other property type, including null, sorts after
			// (-1).
			return value.AbsoluteValue.CompareTo(inScaleFactor.value.AbsoluteValue);
		}

		/// <summary>
		/// Checks whether this scale factor property is equal to another principal identifier.
		/// </summary>
		/// <param name="inOther">Principal identifier to test for equality.</param>
		/// <returns>True if the property is equal to the one represented by <paramref name="inOther"/>.</returns>
		public override bool Equals(Property inOther)
		{
			// Equality here means equal AbsoluteValue. Equals(object) instead uses ScaleFactor's
			// == operator, so the two may differ.
			return CompareTo(inOther) == 0;
		}
		#endregion

	}
}
