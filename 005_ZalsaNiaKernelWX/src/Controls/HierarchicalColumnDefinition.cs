using System;
using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.ToolStrips;

using Collections = System.Collections;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// Definition of an HierarchicalColumn, with its key, name and filtering conditions.
	/// </summary>
	[System.Diagnostics.DebuggerDisplay("Name = {Name}, Visible = {Visible}, OnlyNumbers = {HasNumbers}")]
	public class HierarchicalColumnDefinition
	{
		/// <summary>
		/// Name is the caption, Key identifies the column to its owner, and Id is what column
		/// replacement matches on.
		/// </summary>
		private string name;
		private object key;
		/// <summary>
		/// Columns start hidden with Index -1, meaning not placed in the grid.
		/// </summary>
		private bool visible;
		private int index;
		private string id;
		private DataGridViewFilterCondition filteringConditions;

		/// <summary>
		/// Instantiates a HierarchicalColumnDefinition from an identifier, a caption, a type and some filtering conditions.
		/// </summary>
		/// <param name="inKey" cref="HierarchicalColumnDefinition.Key"></param>
		/// <param name="inName" cref="HierarchicalColumnDefinition.Name"></param>
		/// <param name="inId" cref="HierarchicalColumnDefinition.Id"></param>
		/// <param name="inPropertyTypeId" cref="PropertyTypeId"></param>
		public HierarchicalColumnDefinition(object inKey, string inName, string inId, PropertyTypeId inPropertyTypeId) : this(inKey, inName, inId)
		{
			// This runs after the chained constructor, so it overrides that constructor's Text
			// default.
			this.FilteringConditions = GetFilteringConditions(inPropertyTypeId);
		}

		/// <summary>
		/// Instantiates a HierarchicalColumnDefinition from an identifier, a caption and some filtering conditions.
		/// </summary>
		/// <param name="inKey" cref="HierarchicalColumnDefinition.Key"></param>
		/// <param name="inName" cref="HierarchicalColumnDefinition.Name"></param>
		/// <param name="inId" cref="HierarchicalColumnDefinition.Id"></param>
		public HierarchicalColumnDefinition(object inKey, string inName, string inId)
		{
			this.key = inKey;
			this.name = inName;
			this.id = inId;
			this.visible = false;
			this.index = -1;
			this.filteringConditions = DataGridViewFilterType.Text;
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		public string Name
		{
			get
			{
				return this.name;
			}
		}

		/// <summary>
		/// Gets the key.
		/// </summary>
		public object Key
		{
			get
			{
				return this.key;
			}
		}

		internal bool Visible
		{
			get
			{
				return this.visible;
			}
			set
			{
				this.visible = value;
			}
		}

		internal int Index
		{
			get
			{
				return this.index;
			}
			set
			{
				this.index = value;
			}
		}

		/// <summary>
		/// Gets the identifier.
		/// </summary>
		public string Id
		{
			get
			{
				return this.id;
			}
		}

		/// <summary>
		/// Gets or sets the filtering conditions.
		/// </summary>
		public DataGridViewFilterCondition FilteringConditions
		{
			get
			{
				return this.filteringConditions;
			}
			set
			{
				this.filteringConditions = value;
			}
		}

		/// <summary>
		/// Retrieve filtering conditions from a PropertyTypeId.
		/// </summary>
		/// <param name="inPropertyTypeId" cref="PropertyTypeId"></param>
		public static DataGridViewFilterCondition GetFilteringConditions(PropertyTypeId inPropertyTypeId)
		{
			if (inPropertyTypeId == PropertyTypeId.Boolean)
				return DataGridViewFilterType.Boolean;
			if (inPropertyTypeId == PropertyTypeId.DateTime)
				return DataGridViewFilterType.DateTime;
			// Every type not listed falls back to text filtering.
			switch (inPropertyTypeId)
			{
				case PropertyTypeId.Integer:
				case PropertyTypeId.Real: // also quantities and times: reals with a unit
				case PropertyTypeId.ScaleFactor:
					return DataGridViewFilterType.Number;
				default:
					return DataGridViewFilterType.Text;
			}
		}

		internal void FillContextMenuStrip(System.Windows.Forms.ToolStripItemCollection ioItems, EventHandler inItemClicked)
		{
			ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem(this.Name);
			toolStripMenuItem.Checked = this.Visible;
			// The column at index 0 cannot be toggled from the menu; a column with index -1 stays
			// enabled.
			toolStripMenuItem.Enabled = this.Index != 0;
			toolStripMenuItem.Tag = (object)this;
			// The shared click handler finds its column through Tag.
			toolStripMenuItem.Click += inItemClicked;
			ioItems.Add((System.Windows.Forms.ToolStripItem)toolStripMenuItem);
		}
	}
}
