/*
 * Supplies a menu entry that draws as a separator line in both menu strips and tool strips; it
 * holds no state and ignores the requested size.
 */
using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.WX.ToolStrips;

namespace ZalsaNia.Kernel.WX.Menus
{
	/// <summary>
	/// MenuItem containing a separator ("---") in order to separate items in menus.
	/// </summary>
	public sealed class SeparatorMenuItem : MenuItem
	{
		#region Public Constructors

		public SeparatorMenuItem()
		{
		}

		#endregion Public Constructors

		#region Protected Methods

		protected internal override IToolStripItem CreateItemForMenuStripRaw(System.Drawing.Size inDesiredSize)
		{
			return new ToolStripSeparator();
		}

		protected internal override IToolStripItem CreateItemForToolStripRaw(System.Drawing.Size inDesiredSize)
		{
			return new ToolStripSeparator();
		}

		#endregion Protected Methods

		#region Public Methods

		/// <summary>
		/// MenuItemList.InsertSorted breaks priority ties with this text, so equal-priority
		/// separators compare as "---".
		/// </summary>
		public override string ToString()
		{
			return "---";
		}

		#endregion Public Methods
	}
}
