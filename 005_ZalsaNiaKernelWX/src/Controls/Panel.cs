using ZalsaNia.Kernel.WX.Drawing;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// A panel of the application: its colors follow the application theme.
	/// </summary>
	public class Panel : System.Windows.Forms.Panel
	{
		public Panel()
		{
			BackColor = Colors.DialogBackColor;
			ForeColor = Colors.DialogTextColor;
		}
	}
}
