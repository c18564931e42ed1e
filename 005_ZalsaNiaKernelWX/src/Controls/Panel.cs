using ZalsaNia.Kernel.WX.Drawing;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// A panel of the application: its colors follow the application theme.
	/// </summary>
	public class Panel : System.Windows.Forms.Panel
	{
		private System.Windows.Forms.ToolTip toolTip;

		public Panel()
		{
			BackColor = Colors.DialogBackColor;
			ForeColor = Colors.DialogTextColor;
		}

		/// <summary>
		/// The tool tip shown over the panel.
		/// </summary>
		public string ToolTipText
		{
			get
			{
				return toolTip == null ? null : toolTip.GetToolTip(this);
			}
			set
			{
				if (toolTip == null)
				{
					toolTip = new System.Windows.Forms.ToolTip();
				}
				toolTip.SetToolTip(this, value);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && toolTip != null)
			{
				toolTip.Dispose();
				toolTip = null;
			}
			base.Dispose(disposing);
		}
	}
}
