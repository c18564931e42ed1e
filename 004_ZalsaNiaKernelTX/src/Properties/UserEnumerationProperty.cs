/*
 * Holds the int behind one value of a user enumeration and gives it the Property behaviour. It is
 * written and read as a single Int32, either directly or through .NET serialization. It can be
 * cloned and parsed from a decimal string. Ordering, equality and condition tests all compare the
 * ints.
 */
using System;
using System.Runtime.Serialization;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.TX.Pdm;

namespace ZalsaNia.Kernel.TX.Properties
{
	/// <summary>
	/// Represents a property holding the underlying value of a value of a user enumeration (an enumeration defined in a PDM document).
	/// </summary>
	[Serializable]
	public class UserEnumerationProperty : Property
	{
		/// <summary>
		/// Stays zero until set, which is the value the default constructor and
		/// UserEnumerationPropertyType.MakeDefault give.
		/// </summary>
		private int val;

		public UserEnumerationProperty()
		{
		}

		public UserEnumerationProperty(int inValue)
		{
			this.val = inValue;
		}

		/// <summary>
		/// Reads the Int32 that Write wrote; the base reads nothing, so this int is the whole
		/// payload.
		/// </summary>
		public UserEnumerationProperty(IReader inReader) : base(inReader)
		{
			this.val = inReader.ReadInt32();
		}

		public UserEnumerationProperty(UserEnumerationProperty inOriginal) : base(inOriginal)
		{
			this.val = inOriginal.val;
		}

		/// <summary>
		/// Wraps the SerializationInfo in a reader and chains to the reader constructor, reversing
		/// what GetObjectData wrote.
		/// </summary>
		internal UserEnumerationProperty(SerializationInfo info, StreamingContext context) : this(new SerializationBinaryReader(info))
		{
		}

		public override object Clone()
		{
			return new UserEnumerationProperty(this);
		}

		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		public int Value
		{
			get { return this.val; }
			set { this.val = value; }
		}

		public override PropertyTypeId TypeId => PropertyTypeId.UserEnumeration;

		public override string ToString()
		{
			return this.val.ToString();
		}

		public override bool Equals(object inObject)
		{
			UserEnumerationProperty p = inObject as UserEnumerationProperty;
			return p != null && this.val == p.val;
		}

		public override int GetHashCode()
		{
			return this.val.GetHashCode();
		}

		/// <summary>
		/// The error index is always 0; text that int.Parse rejects, such as "7x", throws instead.
		/// </summary>
		public override void Parse(string inString, out int outErrIx)
		{
			outErrIx = 0;
			this.val = int.Parse(inString);
		}

		/// <summary>
		/// A null or differently typed value makes every operator false, Different included.
		/// </summary>
		public override bool Satisfies(PropertyOperator inOperator, Property inValue)
		{
			UserEnumerationProperty other = inValue as UserEnumerationProperty;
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
		/// Null or any other property type gives -1, so this one sorts first; for example 3 against
		/// 5 gives -1, and 5 against 5 gives 0.
		/// </summary>
		public override int CompareTo(Property inOther)
		{
			UserEnumerationProperty other = inOther as UserEnumerationProperty;
			return other == null ? -1 : this.val.CompareTo(other.val);
		}

		/// <summary>
		/// True only when CompareTo gives 0, so a property of another type is never equal.
		/// </summary>
		public override bool Equals(Property inOther)
		{
			return CompareTo(inOther) == 0;
		}
	}
}
