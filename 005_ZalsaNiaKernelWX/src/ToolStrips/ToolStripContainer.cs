using ZalsaNia.Kernel.WX.Drawing;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.ToolStrips
{
	// Not used, but it is known you have to do this work with panels
	// when you place things on a ToolStripContainer

	internal sealed class ToolStripContainer : System.Windows.Forms.ToolStripContainer
	{
		/// <summary>
		/// Each panel needs the shared renderer set on its own; the container does not pass it
		/// down.
		/// </summary>
		public ToolStripContainer()
		{
			TopToolStripPanel.Renderer = ToolStripRenderer.CurrentRenderer;
			BottomToolStripPanel.Renderer = ToolStripRenderer.CurrentRenderer;
			LeftToolStripPanel.Renderer = ToolStripRenderer.CurrentRenderer;
			RightToolStripPanel.Renderer = ToolStripRenderer.CurrentRenderer;
		}
	}
}
