/*
 * An attribute holding a LocalizableString, identified by its GuidAttribute. It is serialized as
 * that string alone and is empty when the string is. Equivalence compares the string values.
 */
using System;

using ZalsaNia.Kernel.SX.Globalization;
using ZalsaNia.Kernel.SX.IO;
using System.Runtime.InteropServices;

namespace ZalsaNia.Kernel.TX.Attributes
{
	[Guid("F85B5394-17F3-4AAC-81C1-43C930D6E835")]
	public class DescriptionAttribute : Attribute
	{
		#region // Constructors

		public DescriptionAttribute(
			LocalizableString inDescriptionValue)
			: base()
		{
			value = inDescriptionValue;
		}

		public DescriptionAttribute(
			IReader inReader)
			: base(inReader)
		{
			value = new LocalizableString(inReader);
		}

		/// <summary>
		/// Copies the LocalizableString rather than the reference, so a clone and its original do
		/// not share a mutable value.
		/// </summary>
		public DescriptionAttribute(DescriptionAttribute inOriginal)
			: base(inOriginal)
		{
			value = new LocalizableString(inOriginal.value);
		}

		#endregion // Constructors

		private LocalizableString value;

		public LocalizableString Value
		{
			get
			{
				return value;
			}
			set
			{
				this.value = value;
			}
		}

		#region Methods

		public override bool IsEmpty
		{
			get
			{
				return value.IsEmpty;
			}
		}

		public override Attribute Clone()
		{
			return new DescriptionAttribute(this);
		}

		public override bool IsEquivalentTo(Attribute inAttribute)
		{
			DescriptionAttribute lTSAttribute = inAttribute as DescriptionAttribute;
			if (lTSAttribute == null)
				return false;
			return value.IsEquivalentTo(lTSAttribute.Value);
		}

		public override long FindMemoryUsage()
		{
			long lMemorySize = base.FindMemoryUsage();
			// Adds 8 bytes for the reference plus the string's own estimate.
			lMemorySize += 8 + value.FindMemoryUsage(); // value
			return lMemorySize;
		}

		public override void Write(IWriter inWriter)
		{
			base.Write(inWriter);
			// This write order must match the reader constructor, which reads the
			// LocalizableString right after the base.
			value.Write(inWriter);
		}

		#endregion // Methods
	}
}
