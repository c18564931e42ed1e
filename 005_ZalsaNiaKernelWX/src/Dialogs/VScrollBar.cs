/*
 * Subclass of the WinForms vertical scroll bar in which each override only calls the base method,
 * so it behaves like the standard control while keeping its own type.
 */
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Dialogs
{
	/// <summary>Defines a custom vertical scrollbar.</summary>
	[ToolboxItem(false)]
	internal sealed class VScrollBar : System.Windows.Forms.VScrollBar
	{
		public VScrollBar()
		{
		}

		protected override void WndProc(ref Message m)
		{
			base.WndProc (ref m);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			base.OnPaintBackground(e);
		}
	}
}
