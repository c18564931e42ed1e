/*
 * An attribute holding one integer, identified by its GuidAttribute, where zero counts as empty.
 * It is written and read as a single Int32, and copies and equivalence use only that value.
 */
using System;
using System.Runtime.InteropServices;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Attributes
{
	[Guid("B40757D1-37EC-4356-AF0B-BAF5A4F7CFC4")]
	public class ZalsaNiaV6InstanceAttribute : Attribute
	{
		private int value;

		public ZalsaNiaV6InstanceAttribute(
			int inInstanceValue)
			: base()
		{
			value = inInstanceValue;
		}

		public ZalsaNiaV6InstanceAttribute(
			IReader inReader)
			: base(inReader)
		{
			// Reads the single Int32 that Write produces, so the reader constructor and Write must
			// stay in step.
			value = inReader.ReadInt32();
		}

		public ZalsaNiaV6InstanceAttribute(ZalsaNiaV6InstanceAttribute inOriginal)
			: base(inOriginal)
		{
			value = inOriginal.value;
		}

		public int Value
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
				// A value of 0 counts as empty, so CheckIsNotEmpty throws for an instance created
				// with 0.
				return value == 0;
			}
		}

		public override Attribute Clone()
		{
			return new ZalsaNiaV6InstanceAttribute(this);
		}

		public override bool IsEquivalentTo(Attribute inAttribute)
		{
			ZalsaNiaV6InstanceAttribute lTSAttribute = inAttribute as ZalsaNiaV6InstanceAttribute;
			if (lTSAttribute == null)
				return false;
			return value == lTSAttribute.Value;
		}

		public override long FindMemoryUsage()
		{
			long lMemorySize = base.FindMemoryUsage();
			// Adds 4 bytes to the base 12, giving 16 in total.
			lMemorySize += sizeof(Int32); // value
			return lMemorySize;
		}

		public override void Write(IWriter inWriter)
		{
			base.Write(inWriter);
			inWriter.Write(this.Value);
		}

		#endregion Methods
	}
}
