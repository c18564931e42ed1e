using System.Drawing;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.ToolStrips
{
	/// <summary>
	/// A tool strip of the application: the application updater updates its items as its mode says,
	/// and <see cref="SpacingLayoutEngine"/> lays them out.
	/// </summary>
	public interface IToolStrip
	{
		AutoUpdateMode AutoUpdateMode { get; set; }

		void SetToolStripItemLocation(ToolStripItem item, Point location);
	}
}
