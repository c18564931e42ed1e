using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Items
{
	/// <summary>
	/// Defines a collection of ItemLabel.
	/// </summary>
	public class ItemLabelList : List<ItemLabel>
	{
		/// <summary>
		/// Initializes a new instance of the ItemLabelList class
		/// </summary>
		public ItemLabelList() : base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the ItemLabelList class
		/// </summary>
		public ItemLabelList(int inCapacity) : base(inCapacity)
		{
		}

		/// <summary>
		/// Initializes a new instance of the ItemLabelList class
		/// </summary>
		public ItemLabelList(ItemLabelList inOriginal) : base(inOriginal, copyMode: false)
		{
		}
		/// <summary>
		/// Initializes a new instance of the ItemLabelList class
		/// </summary>
		public ItemLabelList(IReader inReader) : base(inReader, null)
		{
		}

		/// <summary>
		/// Get a clone of this
		/// </summary>
		public override object Clone()
		{
			// Built with the copy constructor using copyMode false, so the clone is a new list
			// holding the same ItemLabel elements.
			return new ItemLabelList(this);
		}
		
		/// <summary>
		/// To be overriden if this generates a subclass of List[T]
		/// </summary>
		protected override ItemLabel ReadNewObject(IReader inReader, object inParent)
		{
			// Each element read from the file is built by the ItemLabel reader constructor; it
			// must stay paired with WriteObject so labels written here read back in the same form.
			return new ItemLabel(inReader);
		}

		/// <summary>
		/// To be overriden if this generates a subclass of List[T]
		/// </summary>
		protected override void WriteObject(ItemLabel inObject, IWriter inWriter)
		{
			inObject.Write(inWriter);
		}
	}
}
