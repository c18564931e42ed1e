using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Controls {
	/// <summary>
	/// Class representing a <see cref="DataGridViewColumn"/> that 
	/// contains a <see cref="DataGridViewEditingCell"/>
	/// </summary>
	public sealed class DataGridViewEditingColumn : DataGridViewColumn, IDataGridViewEditingColumn {

		/// <summary>Initializes a new instance of the <see cref="DataGridViewEditingColumn"/> class.</summary>
		public DataGridViewEditingColumn() { }

		/// <summary>
		/// Gets or sets the template used to create new cells.
		/// </summary>
		public override System.Windows.Forms.DataGridViewCell CellTemplate { get { return base.CellTemplate; }
			set {
				base.CellTemplate = value;
			}
		}

		/// <summary>
		/// Dispose.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				// The column owns its template control and disposes it with itself, so cells must
				// not dispose the shared template.
				var control = EditingControlTemplate as Control;
				if (control != null) {
					control.Dispose();
					EditingControlTemplate = null;
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// An <see cref="IDataGridViewGenericEditingControl"/> used as 
		/// the template to define the hosted cell editing control.
		/// </summary>
		public IDataGridViewGenericEditingControl EditingControlTemplate { get { return editingControlTemplate; } set { editingControlTemplate = value; } }
		
		/// <summary>
		/// If true, previous value is copied when "+" button is clicked, if false, null value is carried out.
		/// </summary>
		public bool CopyPreviousValue { get { return copyPreviousValue; } set { copyPreviousValue = value; } }
		
		private IDataGridViewGenericEditingControl editingControlTemplate = null;
		/// <summary>
		/// With the default of false, a row added with "+" starts with a null value.
		/// </summary>
		private bool copyPreviousValue = false;		// By default, it is set to false;
	}
}
