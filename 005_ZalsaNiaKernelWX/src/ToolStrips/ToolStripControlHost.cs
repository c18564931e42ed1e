/*
 * Wraps any control as a tool strip item with dialog colours and right alignment, and holds the
 * MenuItem assigned through IToolStripItem. Whether it can be selected is fixed at construction
 * and is false unless inCanSelect says otherwise.
 */
using ZalsaNia.Kernel.WX.Drawing;
using ZalsaNia.Kernel.WX.Menus;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MenuItem = ZalsaNia.Kernel.WX.Menus.MenuItem;

namespace ZalsaNia.Kernel.WX.ToolStrips
{
	[ToolboxItem(false)]
	public partial class ToolStripControlHost : System.Windows.Forms.ToolStripControlHost, IUpdatableToolStripItem, IToolStripItem
	{
		#region Members
		private bool canSelect;
		private MenuItem menuItem;
		#endregion

		#region Constructors
		public ToolStripControlHost( Control inControl )
		: base( inControl )
		{
			ControlAlign = ContentAlignment.MiddleRight;
			BackColor = Colors.DialogBackColor;
			ForeColor = Colors.DialogTextColor;
		}

		public ToolStripControlHost( Control inControl, bool inCanSelect )
		: this( inControl )
		{
			canSelect = inCanSelect;
			ControlAlign = ContentAlignment.MiddleRight;
		}

		public ToolStripControlHost( Control inControl, bool inCanSelect, Image inImage )
		: this( inControl, inCanSelect )
		{
			Image = inImage;
		}
		#endregion

		#region Methods
		/// <summary>
		/// The constructor flag alone decides selectability, whatever the hosted control would
		/// allow.
		/// </summary>
		public override bool CanSelect
		{
			get
			{
				return canSelect;
			}
		}

		/// <summary>
		/// Does nothing here; derived hosts can override it to refresh their state.
		/// </summary>
		public virtual void Update()
		{
		}

		MenuItem IToolStripItem.MenuItem
		{
			get
			{
				return menuItem;
			}

			set
			{
				menuItem = value;
			}
		}
		#endregion
	}
}
