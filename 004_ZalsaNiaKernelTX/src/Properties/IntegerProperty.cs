/*
 * Holds a 32-bit integer as a property value. The value is read and written after the base part of
 * the property, compared with another integer property by the operators of a condition, ordered by
 * CompareTo, and parsed from text. A value of another property type never satisfies a condition
 * and sorts before this one.
 */
using System;
using System.Runtime.Serialization;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.TX.Pdm;

namespace ZalsaNia.Kernel.TX.Properties
{
	/// <summary>
	/// Represents a property holding a 32-bit integer.
	/// </summary>
	[Serializable]
	public class IntegerProperty : Property
	{
		private int val;

		public IntegerProperty()
		{
		}

		public IntegerProperty(int inValue)
		{
			this.val = inValue;
		}

		/// <summary>
		/// Reads the base part first, then four bytes of value, the same order both Write overloads
		/// use.
		/// </summary>
		public IntegerProperty(IReader inReader) : base(inReader)
		{
			this.val = inReader.ReadInt32();
		}

		public IntegerProperty(IntegerProperty inOriginal) : base(inOriginal)
		{
			this.val = inOriginal.val;
		}

		/// <summary>
		/// Binary serialization reads through the same layout, so a change to either Write must be
		/// matched here.
		/// </summary>
		internal IntegerProperty(SerializationInfo info, StreamingContext context) : this(new SerializationBinaryReader(info))
		{
		}

		public override object Clone()
		{
			return new IntegerProperty(this);
		}

		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		public int Value
		{
			get { return this.val; }
			set { this.val = value; }
		}

		public override PropertyTypeId TypeId => PropertyTypeId.Integer;

		public override string ToString()
		{
			return this.val.ToString();
		}

		public override bool Equals(object inObject)
		{
			IntegerProperty p = inObject as IntegerProperty;
			return p != null && this.val == p.val;
		}

		public override int GetHashCode()
		{
			return this.val.GetHashCode();
		}

		/// <summary>
		/// The error index is set to 0 before parsing. Text that is not a 32-bit integer, such as
		/// "3000000000", makes int.Parse throw rather than return an index.
		/// </summary>
		public override void Parse(string inString, out int outErrIx)
		{
			outErrIx = 0;
			this.val = int.Parse(inString);
		}

		/// <summary>
		/// A null value or one of another property type gives false for every operator. Blank and
		/// NotBlank are handled in PropertyFieldCondition before this is reached, and any operator
		/// outside the six below throws. For example, 5 with LessThan and 7 gives true.
		/// </summary>
		public override bool Satisfies(PropertyOperator inOperator, Property inValue)
		{
			IntegerProperty other = inValue as IntegerProperty;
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
		/// Returns -1 when the other value is not an IntegerProperty, so Equals(Property) is then
		/// false.
		/// </summary>
		public override int CompareTo(Property inOther)
		{
			IntegerProperty other = inOther as IntegerProperty;
			return other == null ? -1 : this.val.CompareTo(other.val);
		}

		public override bool Equals(Property inOther)
		{
			return CompareTo(inOther) == 0;
		}
	}
}
