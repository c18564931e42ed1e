using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// A flow layout panel of the application: it is shown or hidden through <see cref="IsShown"/>,
	/// and its controls can be made as wide as the panel.
	/// </summary>
	public class FlowLayoutPanel : System.Windows.Forms.FlowLayoutPanel
	{
		private bool isShown = true;
		private bool controlsFitToContainer;

		/// <summary>
		/// Gets or sets a value indicating if the panel is shown.
		/// </summary>
		public bool IsShown
		{
			get
			{
				return isShown;
			}
			set
			{
				isShown = value;
				Visible = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if each control is as wide as the panel.
		/// </summary>
		public bool ControlsFitToContainer
		{
			get
			{
				return controlsFitToContainer;
			}
			set
			{
				controlsFitToContainer = value;
				PerformLayout();
			}
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			if (controlsFitToContainer)
			{
				foreach (Control lControl in Controls)
				{
					lControl.Width = DisplayRectangle.Width - Padding.Horizontal - lControl.Margin.Horizontal;
				}
			}
			base.OnLayout(e);
		}
	}
}
