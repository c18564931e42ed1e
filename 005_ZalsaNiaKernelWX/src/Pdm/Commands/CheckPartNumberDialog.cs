/*
 * Shows the Pdm objects found by the part number check in a read-only grid. The constructor builds
 * the controls, fills the grid, sorts it by name ascending and enables sorting on every column.
 * When the form loads, the motive and type columns are sized to their contents and the initial
 * selection is cleared. Layout and label texts come from the type's resources.
 */
namespace ZalsaNia.Kernel.WX.Pdm.Commands
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Reflection;
	using System.Windows.Forms;

	using ZalsaNia.Kernel.TX.Pdm;
	using ZalsaNia.Kernel.WX.Dialogs;
	using ZalsaNia.Kernel.WX.Commands;
	using ZalsaNia.Kernel.WX.Pdm.Controls;

    [ToolboxItem(false)]
	[Obfuscation(Exclude = true)]
	public class CheckPartNumberDialog : DialogBox
	{
		private ZalsaNia.Kernel.WX.Controls.Label labelQuestion;
		private ZalsaNia.Kernel.WX.Controls.Label label2;
		private CheckPartNumberDataGridView pdmCheckPartNumberDataGridView;

		/// <summary>
		/// InitializeComponent must run first, because Fill and the sorting calls act on the grid
		/// it creates.
		/// </summary>
		public CheckPartNumberDialog(Command inCommand, IEnumerable<IPdmObject> inPdmObjects)
			: base(inCommand)
		{
			this.InitializeComponent();

			this.pdmCheckPartNumberDataGridView.Fill(inPdmObjects);

			this.pdmCheckPartNumberDataGridView.SortByName(ListSortDirection.Ascending);

			this.pdmCheckPartNumberDataGridView.EnableAutomaticSortingOnEachColumn();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Columns are looked up by name and cast; if the name is absent or the column is
			// another type, the cast yields null and the resize is skipped.
			ZalsaNia.Kernel.WX.Controls.DataGridViewColumn aMotiveColumn =
									this.pdmCheckPartNumberDataGridView.Columns["motiveColumn"]as ZalsaNia.Kernel.WX.Controls.DataGridViewColumn;
			if (aMotiveColumn != null)
			{
				this.pdmCheckPartNumberDataGridView.AutoResizeColumn(aMotiveColumn.Index, DataGridViewAutoSizeColumnMode.AllCells);
			}

			//resize Type column
			ZalsaNia.Kernel.WX.Controls.DataGridViewColumn aTypeColumn =
									this.pdmCheckPartNumberDataGridView.Columns["typecolumn"] as ZalsaNia.Kernel.WX.Controls.DataGridViewColumn;
			if (aTypeColumn != null)
			{
				this.pdmCheckPartNumberDataGridView.AutoResizeColumn(aTypeColumn.Index, DataGridViewAutoSizeColumnMode.AllCells);
			}

			// unselect all elements
			this.pdmCheckPartNumberDataGridView.ClearSelection();
		}

		#region Designer generated code
		/// <summary>
		/// The grid only displays results: it is read-only, single-select with full-row selection,
		/// and users cannot add rows.
		/// </summary>
		public virtual void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CheckPartNumberDialog));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			this.labelQuestion = new ZalsaNia.Kernel.WX.Controls.Label();
			this.label2 = new ZalsaNia.Kernel.WX.Controls.Label();
			this.pdmCheckPartNumberDataGridView = new CheckPartNumberDataGridView();
			((System.ComponentModel.ISupportInitialize)(this.pdmCheckPartNumberDataGridView)).BeginInit();
			this.SuspendLayout();
			// 
			// labelQuestion
			// 
			this.labelQuestion.Anchor = (AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
			resources.ApplyResources(this.labelQuestion, "labelQuestion");
			this.labelQuestion.MinimumSize = new System.Drawing.Size(0, 16);
			this.labelQuestion.Name = "labelQuestion";
			this.labelQuestion.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.Anchor = (AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
			resources.ApplyResources(this.label2, "label2");
			this.label2.MinimumSize = new System.Drawing.Size(0, 16);
			this.label2.Name = "label2";
			this.label2.TabIndex = 2;
			// 
			// pdmCheckPartNumberDataGridView
			// 
			this.pdmCheckPartNumberDataGridView.AllowUserToAddRows = false;
			this.pdmCheckPartNumberDataGridView.AllowUserToResizeRows = false;
			this.pdmCheckPartNumberDataGridView.Anchor = (AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
						| AnchorStyles.Left)
						| AnchorStyles.Right));
			this.pdmCheckPartNumberDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.pdmCheckPartNumberDataGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.pdmCheckPartNumberDataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.pdmCheckPartNumberDataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
			resources.ApplyResources(this.pdmCheckPartNumberDataGridView, "pdmCheckPartNumberDataGridView");
			this.pdmCheckPartNumberDataGridView.MultiSelect = false;
			this.pdmCheckPartNumberDataGridView.Name = "pdmCheckPartNumberDataGridView";
			this.pdmCheckPartNumberDataGridView.ReadOnly = true;
			this.pdmCheckPartNumberDataGridView.RowHeadersVisible = false;
			this.pdmCheckPartNumberDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.pdmCheckPartNumberDataGridView.TabIndex = 3;
			// 
			// PdmCheckPartNumberDialog
			// 
			this.Controls.Add(this.label2);
			this.Controls.Add(this.labelQuestion);
			this.Controls.Add(this.pdmCheckPartNumberDataGridView);
			this.IsSizable = true;
			this.Name = "PdmCheckPartNumberDialog";
			resources.ApplyResources(this, "$this");
			((System.ComponentModel.ISupportInitialize)(this.pdmCheckPartNumberDataGridView)).EndInit();
			this.ResumeLayout(false);
		}



		#endregion
	}
}
