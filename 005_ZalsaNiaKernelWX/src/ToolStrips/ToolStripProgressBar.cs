/*
 * Hosts a kernel ProgressBar in a tool strip. Each time the item gets an owner it subscribes to
 * the owner's SizeChanged. On every resize the bar is set to 280 pixels wide by the item's height,
 * and that size is also set as its minimum.
 */
#pragma warning disable 1591

namespace ZalsaNia.Kernel.WX.ToolStrips
{
	[System.ComponentModel.ToolboxItemAttribute(false)]
	internal sealed class ToolStripProgressBar : System.Windows.Forms.ToolStripControlHost
	{
		public  ToolStripProgressBar() : base(new ZalsaNia.Kernel.WX.Controls.ProgressBar())
		{
		}
		
		internal ZalsaNia.Kernel.WX.Controls.ProgressBar ProgressBar
		{
			get
			{
				return this.Control as ZalsaNia.Kernel.WX.Controls.ProgressBar;
			}
		}
		
		protected override void OnOwnerChanged(System.EventArgs e)
		{
			base.OnOwnerChanged(e);
			if (this.Owner != null)
			{
				this.Owner.SizeChanged += new System.EventHandler(this.Owner_SizeChanged);
			}
		}
		
		private void Owner_SizeChanged(System.Object sender, System.EventArgs e)
		{
			ZalsaNia.Kernel.WX.Controls.ProgressBar progressBar = this.ProgressBar;
			ZalsaNia.Kernel.WX.Controls.ProgressBar progressBar2 = this.ProgressBar;
			System.Drawing.Size size = new System.Drawing.Size(280, this.Height);
			progressBar2.MinimumSize = size;
			progressBar.Size = size;
		}
	}
}
