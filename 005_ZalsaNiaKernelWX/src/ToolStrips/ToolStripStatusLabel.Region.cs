namespace ZalsaNia.Kernel.WX.ToolStrips
{
	internal sealed partial class ToolStripStatusLabel
	{
		/// <summary>
		/// None: like a label, the status text takes no area.
		/// </summary>
		public System.Drawing.Region GetRegion(byte inMimimumTransparency)
		{
			return null;
		}
	}
}
