using System;

namespace ZalsaNia.Kernel.WX.Controls {
	/// <summary>
	/// Extends <see cref="System.Windows.Forms.DataGridViewLinkCell"/> to add a common behavior.
	/// </summary>
	public sealed class DataGridViewLinkCell : System.Windows.Forms.DataGridViewLinkCell {
		/// <summary>Initializes a new instance of the <see cref="DataGridViewLinkCell"/> class.</summary>
		public DataGridViewLinkCell() { }

		/// <summary>
		/// Gets or sets the object that contains data about the cell.
		/// </summary>
		/// <returns>An optional argument of type <see cref="T:System.Object"/> that represents the data that you want to associate with the cell. The default is null.</returns>
		public new object Value { get { return base.Value; } set { base.Value = value; } }

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control"/> and its child controls and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing) {
			// Any menu attached to the cell is disposed together with the cell.
			if (disposing) {
				if (ContextMenuStrip != null) {
					ContextMenuStrip.Dispose();
					ContextMenuStrip = null;
				}
			}
			base.Dispose(disposing);
		}
	}
}
