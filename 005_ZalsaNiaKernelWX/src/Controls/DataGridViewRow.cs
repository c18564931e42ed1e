using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.WX.Drawing;

namespace ZalsaNia.Kernel.WX.Controls {

	/// <summary>
	/// The row of the datagrid
	/// </summary>
	public class DataGridViewRow : System.Windows.Forms.DataGridViewRow {
		/// <summary>Initializes a new instance of the <see cref="DataGridViewRow"/> class.</summary>
		public DataGridViewRow() {
			DefaultCellStyle.BackColor = Colors.ControlEditBackgroundColor;
			DefaultCellStyle.ForeColor = Colors.ControlEditForegroundColor;
			
			// Rows get taller only on scaled displays. For example, a 15 px font gives a row
			// height of 19 px.
			if (DpiHelper.WindowsScaleFactor > 1) {
				Height = Application.Font.Height + 4;
			}
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control"/> and its child controls and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (ContextMenuStrip != null) {
					ContextMenuStrip.Dispose();
					ContextMenuStrip = null;
				}
				// As with the column, the collection check runs only when checking is enabled.
				if (ZalsaNia.Kernel.SX.GC.IsCheckingOn)
					ZalsaNia.Kernel.SX.GC.CheckIfObjectIsCollected(this);
			}
			base.Dispose(disposing);
		}
	}
}
