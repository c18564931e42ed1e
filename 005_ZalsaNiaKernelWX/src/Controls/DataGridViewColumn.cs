using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using static ZalsaNia.Kernel.WX.Controls.Tools;

namespace ZalsaNia.Kernel.WX.Controls {
	/// <summary>
	/// The member of a collection that is stored in a <see cref="DataGridView.Columns" /> object.
	/// </summary>
	public class DataGridViewColumn : System.Windows.Forms.DataGridViewColumn {
		/// <summary>Initializes a new instance of the <see cref="DataGridViewColumn"/> class.</summary>
		public DataGridViewColumn() { }
		
		/// <summary>Initializes a new instance of the <see cref="DataGridViewColumn"/> class.</summary>
		public DataGridViewColumn(string inHeaderText, System.Windows.Forms.DataGridViewCell inCellTemplate) : base(inCellTemplate) {
			// The header cell is replaced right after this, but the text is carried over by
			// EnableFiltering.
			HeaderCell.Value = inHeaderText;
			// Columns created through this constructor always start with filtering enabled: no
			// conditions and an empty string set.
			EnableFiltering(DataGridViewFilterCondition.None, new Set<string>());

		}

		/// <summary>
		/// Gets or sets the object containing data that is associated with this column.
		/// </summary>
		public object Key { get { return key; } set { key = value; } }

		/// <summary>
		/// Gets or sets a value indicating whether the column is displayed.
		/// </summary>
		/// <returns>true if the column is displayed; otherwise, false. The default is true.</returns>
		public override bool Visible { get { return base.Visible; } set { base.Visible = value; } }

		#region Filtering methods
		
		/// <summary>
		/// Indicates wether filtering is enabled on this column
		/// </summary>
		public bool ManagesFiltering { get { return HeaderCell as DataGridViewFilterColumnHeaderCell != null; } }

		/// <summary>
		/// Gets the filtering string that describes filtering mechanism
		/// </summary>
		public Set<string> FilteringStrings {
			// Returns null when filtering is not enabled on this column, whereas ConditionValues
			// returns an empty list in the same case.
			get {
				if (!ManagesFiltering)
					return null;
				return (HeaderCell as DataGridViewFilterColumnHeaderCell).FilteringStrings;
			}
		}

		/// <summary>
		/// Gets the current filtering condition that is active on this column.
		/// </summary>
		public DataGridViewFilterCondition CurrentCondition {
			get {
				if (!ManagesFiltering)
					return DataGridViewFilterCondition.None;
				return (HeaderCell as DataGridViewFilterColumnHeaderCell).CurrentCondition;
			}
		}

		/// <summary>
		/// Gets the authorized filter conditions available on this column through Conditions flags
		/// </summary>
		public DataGridViewFilterCondition Conditions {
			get {
				if (!ManagesFiltering)
					return DataGridViewFilterCondition.None;
				return (HeaderCell as DataGridViewFilterColumnHeaderCell).Conditions;
			}
		}

		/// <summary>
		/// Gets the values used by the current condition
		/// </summary>
		public System.Collections.Generic.IList<object> ConditionValues {
			get {
				if (!ManagesFiltering)
					return new List<object>();
				return (HeaderCell as DataGridViewFilterColumnHeaderCell).ConditionValues;
			}
		}

		internal void EnableFiltering(DataGridViewFilterCondition inFilteringConditions, Set<string> inFilteringString) {
			// Swapping HeaderCell would drop the header text, so the current Value is copied onto
			// the new cell before the swap.
			var headerCell = new DataGridViewFilterColumnHeaderCell(inFilteringConditions, inFilteringString);
			headerCell.Value = HeaderCell.Value;
			HeaderCell = headerCell;
		}
		
		internal void EnableFiltering(DataGridViewFilter inDataGridViewFilter) {
			// The header cell is installed first, and then the saved filter state is restored onto
			// it.
			var headerCell = new DataGridViewFilterColumnHeaderCell(DataGridViewFilterCondition.None, null);
			headerCell.Value = HeaderCell.Value;
			HeaderCell = headerCell;
			
			headerCell.FilteringStrings = inDataGridViewFilter.FilteringStrings;
			headerCell.CurrentCondition = inDataGridViewFilter.CurrentCondition;
			headerCell.ConditionValues = inDataGridViewFilter.CurrentConditionValues;
		}

		internal void DisableFiltering() {
			// A plain header cell turns off ManagesFiltering; the header text is kept.
			DataGridViewColumnHeaderCell headerCell = new DataGridViewColumnHeaderCell();
			headerCell.Value = HeaderCell.Value;
			HeaderCell = headerCell;
		}

		#endregion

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
				// The collection check runs only when checking is switched on; it is given this
				// column as it is being disposed.
				if (GC.IsCheckingOn)
					GC.CheckIfObjectIsCollected(this);
			}
			base.Dispose(disposing);
		}

		private object key = null;
	}
}
