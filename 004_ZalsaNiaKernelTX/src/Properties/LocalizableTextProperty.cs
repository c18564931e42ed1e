/*
 * Holds a text that may be a key translated per culture. Conditions and ordering use the text as
 * it reads in the current culture, while Equals(object) and the hash use the stored
 * LocalizableString itself. Reading and writing put the base part first, then the
 * LocalizableString.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using ZalsaNia.Kernel.SX.Globalization;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.TX.Pdm;
using CultureInfo = System.Globalization.CultureInfo;

namespace ZalsaNia.Kernel.TX.Properties
{
	/// <summary>
	/// Represents a property holding a text that may be a key translated in the user's language.
	/// </summary>
	[Serializable]
	public class LocalizableTextProperty : Property
	{
		private LocalizableString val;

		/// <summary>
		/// Starts from LocalizableString.Empty, so the value is set even before Parse or the setter
		/// is used.
		/// </summary>
		public LocalizableTextProperty()
		{
			this.val = LocalizableString.Empty;
		}

		public LocalizableTextProperty(LocalizableString inValue)
		{
			this.val = inValue;
		}

		public LocalizableTextProperty(IReader inReader) : base(inReader)
		{
			this.val = new LocalizableString(inReader);
		}

		public LocalizableTextProperty(LocalizableTextProperty inOriginal) : base(inOriginal)
		{
			this.val = inOriginal.val;
		}

		internal LocalizableTextProperty(SerializationInfo info, StreamingContext context) : this(new SerializationBinaryReader(info))
		{
		}

		public override object Clone()
		{
			return new LocalizableTextProperty(this);
		}

		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		public LocalizableString Value
		{
			get { return this.val; }
			set { this.val = value; }
		}

		public override PropertyTypeId TypeId => PropertyTypeId.LocalizableText;

		/// <summary>
		/// PropertyFieldCondition counts an empty value as Blank through this.
		/// </summary>
		public override bool IsEmpty => this.val.IsEmpty;

		public override string ToString()
		{
			return this.val.GetString(CultureInfo.CurrentUICulture);
		}

		public override string ToString(CultureInfo inCultureInfo)
		{
			return this.val.GetString(inCultureInfo);
		}

		/// <summary>
		/// Decided by LocalizableString.IsEquivalentTo, while Equals(Property) below compares the
		/// texts shown in the current culture.
		/// </summary>
		public override bool Equals(object inObject)
		{
			LocalizableTextProperty p = inObject as LocalizableTextProperty;
			return p != null && this.val.IsEquivalentTo(p.val);
		}

		public override int GetHashCode()
		{
			return this.val.NotLocalizedString.GetHashCode();
		}

		/// <summary>
		/// The error index is always 0, since any string is accepted as the new text.
		/// </summary>
		public override void Parse(string inString, out int outErrIx)
		{
			outErrIx = 0;
			this.val = new LocalizableString(inString);
		}

		/// <summary>
		/// Both values are resolved with CurrentUICulture before TextProperty applies the operator,
		/// so the result follows the user's language. A value of another type gives false.
		/// </summary>
		public override bool Satisfies(PropertyOperator inOperator, Property inValue)
		{
			LocalizableTextProperty other = inValue as LocalizableTextProperty;
			if (other == null)
				return false;
			// Texts compare as the user reads them, with the rules of text properties.
			return new TextProperty(ToString()).Satisfies(inOperator, new TextProperty(other.ToString()));
		}

		public override void Write(IWriter inWriter)
		{
			base.Write(inWriter);
			this.val.Write(inWriter);
		}

		internal override void Write(SerializationBinaryWriter inWriter)
		{
			base.Write(inWriter);
			this.val.Write(inWriter);
		}

		/// <summary>
		/// Orders the displayed texts by CurrentCulture rules, though the texts come from
		/// CurrentUICulture. Returns -1 for another property type, which makes Equals(Property)
		/// false.
		/// </summary>
		public override int CompareTo(Property inOther)
		{
			LocalizableTextProperty other = inOther as LocalizableTextProperty;
			return other == null ? -1 : string.Compare(ToString(), other.ToString(), StringComparison.CurrentCulture);
		}

		public override bool Equals(Property inOther)
		{
			return CompareTo(inOther) == 0;
		}
	}
}
