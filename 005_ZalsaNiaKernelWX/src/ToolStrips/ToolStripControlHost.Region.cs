namespace ZalsaNia.Kernel.WX.ToolStrips
{
	public partial class ToolStripControlHost
	{
		/// <summary>
		/// The whole item: the hosted control takes its clicks.
		/// </summary>
		public System.Drawing.Region GetRegion(byte inMimimumTransparency)
		{
			return new System.Drawing.Region(Bounds);
		}
	}
}
