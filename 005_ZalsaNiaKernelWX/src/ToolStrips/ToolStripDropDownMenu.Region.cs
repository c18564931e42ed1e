namespace ZalsaNia.Kernel.WX.ToolStrips
{
	public sealed partial class ToolStripDropDownMenu
	{
		/// <summary>
		/// None: a drop-down menu is no item of a tool strip.
		/// </summary>
		public System.Drawing.Region GetRegion(byte inMimimumTransparency)
		{
			return null;
		}
	}
}
