using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ContextMenuStrip = ZalsaNia.Kernel.WX.ToolStrips.ContextMenuStrip;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// A button that opens a menu below itself when clicked; the menu is filled anew each time by the handlers of
	/// <see cref="ContextMenuStripShowing"/>. The button stays pressed while its menu is open.
	/// </summary>
	public class MenuButton : CheckBox
	{
		#region Events

		/// <summary>
		/// Raised when the menu is about to open, to fill it.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("This event is raised when the menu is about to open, to fill it.")]
		public event ContextMenuStripShowingEventHandler ContextMenuStripShowing;

		#endregion Events

		#region Methods

		protected override void OnClick(EventArgs e)
		{
			ContextMenuStrip lMenu = new ContextMenuStrip();
			ContextMenuStripShowing?.Invoke(this, new ContextMenuStripShowingEventArgs(lMenu, null));
			if (lMenu.Items.Count == 0)
			{
				lMenu.Dispose();
				Checked = false;
				return;
			}
			Checked = true;
			lMenu.Closed += (sender, args) =>
			{
				Checked = false;
				BeginInvoke(new MethodInvoker(lMenu.Dispose));
			};
			lMenu.Show(this, new Point(0, Height));
		}

		#endregion Methods
	}
}
