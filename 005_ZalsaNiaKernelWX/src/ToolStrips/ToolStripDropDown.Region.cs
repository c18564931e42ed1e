namespace ZalsaNia.Kernel.WX.ToolStrips
{
	internal sealed partial class ToolStripDropDown
	{
		/// <summary>
		/// None: a drop-down is no item of a tool strip.
		/// </summary>
		public System.Drawing.Region GetRegion(byte inMimimumTransparency)
		{
			return null;
		}
	}
}
