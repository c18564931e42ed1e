using System.IO;
using System;
using System.Runtime.Serialization;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.SX.UI;

using ZalsaNia.Kernel.SX.IO;
using BinaryReader = ZalsaNia.Kernel.SX.IO.BinaryReader;
using BinaryWriter = ZalsaNia.Kernel.SX.IO.BinaryWriter;


namespace ZalsaNia.Kernel.TX.Properties
{
	/// <summary>
	/// Property containing a string.
	/// </summary>
	[Serializable]
	public class TextProperty : Property
	{
		private String val;

		/// <summary>
		/// Constructor of <see cref="TextProperty"/> with empty value.
		/// </summary>
		public TextProperty() : base()
		{
			this.val = String.Empty;
		}

		/// <summary>
		/// Constructor of <see cref="TextProperty"/> with specified value.
		/// </summary>
		/// <param name="inValue">Value of the property, cannot be null.</param>
		public TextProperty(String inValue)
			: base()
		{
			// The constructor and the Value setter both reject null, so IsEmpty and hashing can
			// work on the stored text.
			if (inValue == null)
				throw new ArgumentNullException("inValue");
			this.val = inValue;
		}

		/// <summary>
		/// Constructor of <see cref="TextProperty"/> with value read from an input stream of its type.
		/// </summary>
		/// <param name="inReader">Reader used to read the value.</param>
		public TextProperty(IReader inReader)
			: base(inReader)
		{
			// Base data first, then the string, matching Write(IWriter).
			this.val = inReader.ReadString();
		}

		/// <summary>
		/// Copy constructor of <see cref="TextProperty"/>.
		/// </summary>
		/// <param name="inOriginal">		
		/// Original property.
		/// </param>
		public TextProperty(TextProperty inOriginal) : base(inOriginal)
		{
			this.val = inOriginal.val;
		}

		#region Private constructors

		internal TextProperty(SerializationInfo info, StreamingContext context) : this(new SerializationBinaryReader(info)) {
		}

		internal TextProperty(SerializationBinaryReader inReader) : base(inReader)
		{
			// Reads through BinaryReader.ReadString, mirroring Write(SerializationBinaryWriter).
			this.val = ((BinaryReader)inReader).ReadString();
		}

		#endregion

		#region Overrides of Object

		/// <summary>
		/// Creates an exact copy of the TextProperty.
		/// </summary>
		/// <returns>
		/// Returns the exact copy of the TextProperty.
		/// </returns>
		public override object Clone()
		{
			return new TextProperty(this);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Text value of the property.
		/// </summary>
		public String Value
		{
			get
			{
				return this.val;
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException();
				this.val = value;
			}
		}

		/// <summary>
		/// Property type id.
		/// </summary>
		public override PropertyTypeId TypeId => PropertyTypeId.Text;

		/// <summary>
		/// Property emptiness test.
		/// </summary>
		public override bool IsEmpty => val == string.Empty;

		#endregion

		#region Methods

		/// <summary>
		/// Converts the string of the property to its equivalent string representation.
		/// </summary>
		/// <returns>The string as a string.</returns>
		public override String ToString()
		{
			// Substitutions are expanded only for display and the stored text is left unchanged.
			// If expansion fails, the error is reported and the raw text is returned instead of
			// throwing.
			if (Kernel.SX.String.HasSubstitutions(this.val))
				try
				{
					return Kernel.SX.String.ApplySubstitutions(this.val);
				}
				catch (Exception e)
				{
					Reporting.ReportError(e.Message);
					return this.val;
				}
			else
				return this.val;
		}

		/// <summary>
		/// Determines whether the specified object is the same as this object.
		/// </summary>
		/// <param name="inObject">Object to compare with the current object.</param>
		/// <returns>True if the specified object is the same as the current object; otherwise false.</returns>
		public override bool Equals(object inObject)
		{
			TextProperty p = inObject as TextProperty;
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
			// The hash uses the raw stored text, not the substituted form ToString returns.
			return this.val.GetHashCode();
		}

		/// <summary>
		/// Sets the string of the property with the string retrieved from its input string representation.
		/// </summary>
		/// <param name="inString">Input string to parse.</param>
		/// <param name="outErrIx">
		/// When the method returns, contains the index, in inString, of the first error encountered during the method execution.
		/// If no error is encountered, this index is equal to the length of inString.
		/// </param>
		public override void Parse(string inString, out int outErrIx)
		{
			outErrIx = 0;
			// The text is taken verbatim with no validation, so outErrIx is always 0.
			this.val = inString;
		}

		/// <summary>
		/// Determines if this text property satisfies a condition relatively to another property.
		/// </summary>
		/// <param name="inOperator">Binary operator to test.</param>
		/// <param name="inValue">Property to test against.</param>
		/// <returns>True if the property satisfies the condition.</returns>
		public override bool Satisfies(PropertyOperator inOperator, Property inValue)
		{
			TextProperty txtProperty = inValue as TextProperty;
			if (txtProperty == null)
				return false;

			switch (inOperator)
			{
				case PropertyOperator.Equals:
					return val == txtProperty.val;
				case PropertyOperator.Different:
					return val != txtProperty.val;
				case PropertyOperator.LessThan:
					// The ordering operators use string.CompareTo, which is culture-sensitive and
					// case-sensitive. Like, StartWith and EndWith ignore case ordinally.
					return val.CompareTo(txtProperty.val) < 0;
				case PropertyOperator.LessThanOrEquals:
					return val.CompareTo(txtProperty.val) <= 0;
				case PropertyOperator.GreaterThan:
					return val.CompareTo(txtProperty.val) > 0;
				case PropertyOperator.GreaterThanOrEquals:
					return val.CompareTo(txtProperty.val) >= 0;
				case PropertyOperator.Like:
					// Like is a substring test. For example, "Bracket" is Like "RACK".
					return val.IndexOf(txtProperty.val, StringComparison.OrdinalIgnoreCase) != -1;
				case PropertyOperator.StartWith:
					return val.StartsWith(txtProperty.val, StringComparison.OrdinalIgnoreCase);
				case PropertyOperator.EndWith:
					return val.EndsWith(txtProperty.val, StringComparison.OrdinalIgnoreCase);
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
			var inString = inOther as TextProperty;

			if (inString == null)
				return -1;
			// A null text sorts before any other text, and two nulls compare equal.
			if (val == null
				&& inString.val == null)
				return 0;
			if (val == null)
				return -1;
			if (inString.val == null)
				return 1;
			// A non-text property, including null, sorts after (-1), as checked above.
			return val.CompareTo(inString.val);
		}

		/// <summary>
		/// Checks whether this text property is equal to another principal identifier.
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
