using System.Windows.Forms;

namespace ZalsaNia.Kernel.SX.UI
{
	/// <summary>
	/// User interface helpers.
	/// </summary>
	public static class Tools
	{
		/// <summary>
		/// True when the control, or one of its parents, is sited in a designer, or when the
		/// process runs a designer (for a null control, only the latter).
		/// </summary>
		public static bool IsDesigned(Control inControl)
		{
			for (Control lControl = inControl; lControl != null; lControl = lControl.Parent)
			{
				if (lControl.Site != null && lControl.Site.DesignMode)
				{
					return true;
				}
			}
			return System.ComponentModel.LicenseManager.UsageMode == System.ComponentModel.LicenseUsageMode.Designtime;
		}
	}
}
