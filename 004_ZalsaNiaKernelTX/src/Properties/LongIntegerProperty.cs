/*
 * Holds a 64-bit integer, mirroring the 32-bit integer property. It reads and writes the base part
 * and then eight bytes, applies the six comparison operators in Satisfies, and orders values with
 * CompareTo. A property of another type never satisfies a condition and sorts before this one.
 */
using System;
using System.Runtime.Serialization;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.TX.Pdm;

namespace ZalsaNia.Kernel.TX.Properties
{
	/// <summary>
	/// Represents a property holding a 64-bit integer.
	/// </summary>
	[Serializable]
	public class LongIntegerProperty : Property
	{
		private long val;

		public LongIntegerProperty()
		{
		}

		public LongIntegerProperty(long inValue)
		{
			this.val = inValue;
		}

		/// <summary>
		/// The eight-byte value follows the base part, the layout both Write overloads produce.
		/// </summary>
		public LongIntegerProperty(IReader inReader) : base(inReader)
		{
			this.val = inReader.ReadInt64();
		}

		public LongIntegerProperty(LongIntegerProperty inOriginal) : base(inOriginal)
		{
			this.val = inOriginal.val;
		}

		internal LongIntegerProperty(SerializationInfo info, StreamingContext context) : this(new SerializationBinaryReader(info))
		{
		}

		public override object Clone()
		{
			return new LongIntegerProperty(this);
		}

		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		public long Value
		{
			get { return this.val; }
			set { this.val = value; }
		}

		public override PropertyTypeId TypeId => PropertyTypeId.LongInteger;

		public override string ToString()
		{
			return this.val.ToString();
		}

		public override bool Equals(object inObject)
		{
			LongIntegerProperty p = inObject as LongIntegerProperty;
			return p != null && this.val == p.val;
		}

		public override int GetHashCode()
		{
			return this.val.GetHashCode();
		}

		/// <summary>
		/// long.Parse throws for text that is not a 64-bit integer. The error index is set to 0
		/// first and never changed.
		/// </summary>
		public override void Parse(string inString, out int outErrIx)
		{
			outErrIx = 0;
			this.val = long.Parse(inString);
		}

		/// <summary>
		/// A null value or one of another type, an IntegerProperty included, gives false: 5L with
		/// Equals and an IntegerProperty of 5 is false. Operators beyond the six below throw.
		/// </summary>
		public override bool Satisfies(PropertyOperator inOperator, Property inValue)
		{
			LongIntegerProperty other = inValue as LongIntegerProperty;
			if (other == null)
				return false;
			switch (inOperator)
			{
				case PropertyOperator.Equals:
					return val == other.val;
				case PropertyOperator.Different:
					return val != other.val;
				case PropertyOperator.LessThan:
					return val < other.val;
				case PropertyOperator.LessThanOrEquals:
					return val <= other.val;
				case PropertyOperator.GreaterThan:
					return val > other.val;
				case PropertyOperator.GreaterThanOrEquals:
					return val >= other.val;
				default:
					throw new NotImplementedException($"Condition can't be evaluated: {inOperator}");
			}
		}

		public override void Write(IWriter inWriter)
		{
			base.Write(inWriter);
			inWriter.Write(this.val);
		}

		internal override void Write(SerializationBinaryWriter inWriter)
		{
			base.Write(inWriter);
			inWriter.Write(this.val);
		}

		/// <summary>
		/// Returns -1 for another type, which also makes Equals(Property) false.
		/// </summary>
		public override int CompareTo(Property inOther)
		{
			LongIntegerProperty other = inOther as LongIntegerProperty;
			return other == null ? -1 : this.val.CompareTo(other.val);
		}

		public override bool Equals(Property inOther)
		{
			return CompareTo(inOther) == 0;
		}
	}
}
