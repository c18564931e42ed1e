using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.WX.ToolStrips;

namespace ZalsaNia.Kernel.WX.Menus
{
	/// <summary>
	/// Item of a menu read from the menu XML: it makes the tool strip items that show it in a menu strip or a tool strip.
	/// </summary>
	[XmlInclude(typeof(CommandMenuItem))]
	[XmlInclude(typeof(SubMenuItem))]
	[XmlInclude(typeof(SeparatorMenuItem))]
	[XmlInclude(typeof(CommandsProviderMenuItem))]
	[XmlInclude(typeof(RollingMenuItem))]
	[XmlInclude(typeof(SearchCommandMenuItem))]
	[XmlInclude(typeof(ShellExecuteCommandMenuItem))]
	[XmlInclude(typeof(SubContextMenuItem))]
	public abstract class MenuItem : IOwnerProvider, ICloneable
	{
		#region Fields

		private object owner;
		private string text;
		private bool available = true;

		#endregion Fields

		#region Events

		/// <summary>
		/// Raised when the item is put in a list.
		/// </summary>
		public event EventHandler OwnerChanged;

		#endregion Events

		#region Properties

		/// <summary>
		/// Gets or sets the list holding the item.
		/// </summary>
		[XmlIgnore]
		public object Owner
		{
			get { return owner; }
			set
			{
				if (owner == value)
					return;

				owner = value;
				OnOwnerChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the text shown for the item.
		/// </summary>
		[XmlIgnore]
		public virtual string Text
		{
			get { return text; }
			set { text = value; }
		}

		/// <summary>
		/// Gets or sets the priority sorting the item among the items of a context menu section.
		/// </summary>
		[XmlIgnore]
		public int Priority { get; set; }

		/// <summary>
		/// Gets or sets whether the item is shown.
		/// </summary>
		[XmlIgnore]
		internal virtual bool Available
		{
			get { return available; }
			set { available = value; }
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Makes the tool strip item showing this item in a tool strip.
		/// </summary>
		protected internal abstract IToolStripItem CreateItemForToolStripRaw(Size inDesiredSize);

		/// <summary>
		/// Makes the tool strip item showing this item in a menu strip.
		/// </summary>
		protected internal abstract IToolStripItem CreateItemForMenuStripRaw(Size inDesiredSize);

		/// <summary>
		/// Makes the tool strip item showing this item in a tool strip, linked back to the item; null when it makes none.
		/// </summary>
		public ToolStripItem CreateItemForToolStrip(Size inDesiredSize)
		{
			return Link(CreateItemForToolStripRaw(inDesiredSize));
		}

		/// <summary>
		/// Makes the tool strip item showing this item in a menu strip, linked back to the item; null when it makes none.
		/// </summary>
		public ToolStripItem CreateItemForMenuStrip(Size inDesiredSize)
		{
			return Link(CreateItemForMenuStripRaw(inDesiredSize));
		}

		private ToolStripItem Link(IToolStripItem inItem)
		{
			if (inItem == null)
				return null;

			inItem.MenuItem = this;
			return inItem as ToolStripItem;
		}

		/// <summary>
		/// Called when the item is sealed.
		/// </summary>
		internal virtual void SealedInternal()
		{
		}

		/// <summary>
		/// Forgets the categories of the commands below the item, so that they are computed again.
		/// </summary>
		internal virtual void CleanNotUpToDateCategories()
		{
		}

		protected virtual void OnOwnerChanged(EventArgs e)
		{
			OwnerChanged?.Invoke(this, e);
		}

		/// <summary>
		/// Copies the item, out of any list.
		/// </summary>
		public virtual object Clone()
		{
			MenuItem lClone = (MenuItem)MemberwiseClone();
			lClone.owner = null;
			lClone.OwnerChanged = null;
			return lClone;
		}

		public override string ToString()
		{
			return Text ?? GetType().Name;
		}

		#endregion Methods
	}
}
