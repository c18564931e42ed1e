namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// A table layout panel of the application: it is shown or hidden through <see cref="IsShown"/>.
	/// </summary>
	public class TableLayoutPanel : System.Windows.Forms.TableLayoutPanel
	{
		private bool isShown = true;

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
	}
}
