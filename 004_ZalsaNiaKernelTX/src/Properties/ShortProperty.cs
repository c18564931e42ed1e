using System.IO;
using System;
using System.Runtime.Serialization;
using ZalsaNia.Kernel.TX.Pdm;

using ZalsaNia.Kernel.SX.IO;
using BinaryReader = ZalsaNia.Kernel.SX.IO.BinaryReader;
using BinaryWriter = ZalsaNia.Kernel.SX.IO.BinaryWriter;

namespace ZalsaNia.Kernel.TX.Properties
{
	/// <summary>
	/// Property containing a short.
	/// </summary>
	[Serializable]
	public class ShortProperty : Property
	{
		private Int16 val;

		/// <summary>
		/// Constructor of <see cref="ShortProperty"/> with 0 value.
		/// </summary>
		public ShortProperty() : base()
		{
			this.val = 0;
		}

		/// <summary>
		/// Constructor of <see cref="ShortProperty"/> with specified integer.
		/// </summary>
		/// <param name="inValue">Value of the property.</param>
		public ShortProperty(Int16 inValue) : base()
		{
			this.val = inValue;
		}

		/// <summary>
		/// Constructor of <see cref="ShortProperty"/> with value read from an input stream of its type.
		/// </summary>
		/// <param name="inReader">Reader used to read the value.</param>
		public ShortProperty(IReader inReader) : base(inReader)
		{
			// A single Int16 follows the base data, matching Write(IWriter).
			this.val = inReader.ReadInt16();
		}

		/// <summary>
		/// Copy constructor of <see cref="ShortProperty"/>.
		/// </summary>
		/// <param name="inOriginal">		
		/// Original property.
		/// </param>
		public ShortProperty(ShortProperty inOriginal) : base(inOriginal)
		{
			val = inOriginal.val;
		}

		#region Private constructors

		internal ShortProperty(SerializationInfo info, StreamingContext context) : this(new SerializationBinaryReader(info)) {
		}

		internal ShortProperty(SerializationBinaryReader inReader) : base(inReader)
		{
			// Reads through BinaryReader.ReadInt16, mirroring the BinaryWriter write in
			// Write(SerializationBinaryWriter).
			val = ((BinaryReader)inReader).ReadInt16();
		}

		#endregion

		#region Overrides of Object

		/// <summary>
		/// Creates an exact copy of the ShortProperty.
		/// </summary>
		/// <returns>
		/// Returns the exact copy of the ShortProperty.
		/// </returns>
		public override object Clone()
		{
			return new ShortProperty(this);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Integer value of the property.
		/// </summary>
		public Int16 Value
		{
			get
			{
				return this.val;
			}
			set
			{
				this.val = value;
			}
		}

		/// <summary>
		/// Property type id.
		/// </summary>
		public override PropertyTypeId TypeId => PropertyTypeId.Short;

		#endregion

		#region Methods

		/// <summary>
		/// Converts the short of the property to its equivalent string representation.
		/// </summary>
		/// <returns>The short as a string.</returns>
		public override string ToString()
		{
			return this.val.ToString();
		}

		/// <summary>
		/// Determines whether the specified object is the same as this object.
		/// </summary>
		/// <param name="inObject">Object to compare with the current object.</param>
		/// <returns>True if the specified object is the same as the current object; otherwise false.</returns>
		public override bool Equals(object inObject)
		{
			ShortProperty p = inObject as ShortProperty;
			if (p == null)
				return false;
			return this.val == p.val;
		}

		/// <summary>
		/// Serves as hash function for a particular object. 
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		public override int GetHashCode()
		{
			// The value widened to int is its own hash. Equal shorts always hash alike.
			return this.val;
		}

		/// <summary>
		/// Sets the short of the property with the short retrieved from its input string representation.
		/// </summary>
		/// <param name="inString">Input string to parse.</param>
		/// <param name="outErrIx">
		/// When the method returns, contains the index, in inString, of the first error encountered during the method execution.
		/// If no error is encountered, this index is equal to the length of inString.
		/// </param>
		public override void Parse(string inString, out int outErrIx)
		{
			outErrIx = 0;
			// Int16.Parse uses the current culture. It throws FormatException on non-numeric text
			// and OverflowException outside -32768..32767, for example "40000". On success
			// outErrIx stays 0.
			this.val = Int16.Parse(inString);
		}

		/// <summary>
		/// Determines if this short property satisfies a condition relatively to another property.
		/// </summary>
		/// <param name="inOperator">Binary operator to test.</param>
		/// <param name="inValue">Property to test against.</param>
		/// <returns>True if the property satisfies the condition.</returns>
		public override bool Satisfies(PropertyOperator inOperator, Property inValue)
		{
			ShortProperty shortProperty = inValue as ShortProperty;
			if (shortProperty == null)
				return false;

			switch (inOperator)
			{
				// Plain integer comparisons. Operators other than these six throw.
				case PropertyOperator.Equals:
					return val == shortProperty.val;
				case PropertyOperator.Different:
					return val != shortProperty.val;
				case PropertyOperator.LessThan:
					return val < shortProperty.val;
				case PropertyOperator.LessThanOrEquals:
					return val <= shortProperty.val;
				case PropertyOperator.GreaterThan:
					return val > shortProperty.val;
				case PropertyOperator.GreaterThanOrEquals:
					return val >= shortProperty.val;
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
			// Base data first, then the Int16, matching the IReader constructor.
			base.Write(inWriter);
			inWriter.Write(this.val);
		}

		internal override void Write(SerializationBinaryWriter inWriter)
		{
			base.Write(inWriter);
			((BinaryWriter)inWriter).Write(val);
		}

		/// <summary>
		/// Compares this property to another property.
		/// </summary>
		/// <param name="inOther">Property to compare to this property.</param>
		/// <returns>Returns a comparison result, following the same rules as IComparable.CompareTo().</returns>
		public override int CompareTo(Property inOther)
		{
			var inShort = inOther as ShortProperty;

			if (inShort == null)
				return -1;
			// A non-short property, including null, gives -1. Otherwise the natural Int16 order
			// applies.
			return val.CompareTo(inShort.val);
		}

		/// <summary>
		/// Checks whether this short property is equal to another principal identifier.
		/// </summary>
		/// <param name="inOther">Principal identifier to test for equality.</param>
		/// <returns>True if the property is equal to the one represented by <paramref name="inOther"/>.</returns>
		public override bool Equals(Property inOther)
		{
			// Equals(Property) goes through CompareTo, so it agrees with the sort order.
			return CompareTo(inOther) == 0;
		}
		#endregion
	}
}
