namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// A cell of the application's grids that paints and edits itself (the property cells derive from it).
	/// </summary>
	public class DataGridViewCell : System.Windows.Forms.DataGridViewCell
	{
	}
}
