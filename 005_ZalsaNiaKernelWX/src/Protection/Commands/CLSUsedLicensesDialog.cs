/*
 * Shows the license usage records passed in as a grid, one row per record, and lets the user
 * choose one. The constructor fills the rows and keeps each record in its row's Tag. CanAccept
 * refuses acceptance until a row is selected. OnAccepted then reads that row's Tag into the field
 * that the UsedLicense property exposes. Double-clicking a cell asks the dialog to accept.
 */
namespace ZalsaNia.Kernel.WX.Protection.Commands
{
	#region

	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	using ZalsaNia.Kernel.SX.Collections.Generic;
	using ZalsaNia.Kernel.SX.Protection.Cls.Api;
	using ZalsaNia.Kernel.WX.Controls;
	using ZalsaNia.Kernel.WX.Dialogs;

	#endregion

	/// <summary>
	/// Provides the Countable License Server (CLS) feature to the user.
	/// </summary>
	public class CLSUsedLicensesDialog : DialogBox
	{
		#region Fields

		/// <summary>
		/// Assigned only in OnAccepted, so it stays null if the dialog is never accepted.
		/// </summary>
		private UsedLicense usedLicense;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="CLSUsedLicensesDialog"/> class.
		/// </summary>
		/// <param name="inCommand">The calling command.</param>
		/// <param name="inUsedLicenses">The used licenses.</param>
		public CLSUsedLicensesDialog(LicensesCommand inCommand, List<UsedLicense> inUsedLicenses)
			: base(inCommand)
		{
			this.InitializeComponent();

			// An empty list leaves the title unchanged and the grid without rows, so CanAccept can
			// never succeed.
			if (0 == inUsedLicenses.Count)
			{
				return;
			}

			// The title suffix comes from the first record's module name only.
			this.Text += " - " + inUsedLicenses[0].ModuleName;

			foreach (UsedLicense usedLicense in inUsedLicenses)
			{
				// All application ids share one cell, one per line; ids A and B show as two lines
				// in the Applications column.
				int row = this.dataGridViewUsedLicenses.AddRow(
					new List<object> {
						usedLicense.UserName,
						usedLicense.ComputerName,
						string.Join(System.Environment.NewLine, usedLicense.ApplicationIds)
					});

				// The record stays in the row's Tag so OnAccepted can get it back straight from
				// the selection.
				this.dataGridViewUsedLicenses.Rows[row].Tag = usedLicense;
			}
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets the used license.
		/// </summary>
		/// <value>The used license.</value>
		public UsedLicense UsedLicense
		{
			get
			{
				return this.usedLicense;
			}
		}

		#endregion Properties

		#region Methods

		/// <inheritdoc/>
		public override bool CanAccept(out string outError)
		{
			if (!base.CanAccept(out outError))
			{
				return false;
			}

			// Check at least one line has been selected.
			if (0 == this.dataGridViewUsedLicenses.SelectedRows.Count)
			{
				return false;
			}

			return true;
		}

		/// <inheritdoc/>
		protected override void OnAccepted(System.EventArgs e)
		{
			// MultiSelect is off and selection is by full row, so index 0 is the single selected
			// row.
			base.OnAccepted(e);

			// Get the selected licence.
			this.usedLicense = (UsedLicense)this.dataGridViewUsedLicenses.SelectedRows[0].Tag;
		}

		#endregion Methods

		#region Event Handlers

		void dataGridViewUsedLicenses_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			this.NotifyAccept();
		}

		#endregion Event Handlers

		#region Component Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The null check is needed because InitializeComponent never assigns components.
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager manager = new System.ComponentModel.ComponentResourceManager(typeof(CLSUsedLicensesDialog));
			System.Windows.Forms.DataGridViewCellStyle cellStyle = new System.Windows.Forms.DataGridViewCellStyle();
			this.labelUsedLicenses = new ZalsaNia.Kernel.WX.Controls.Label();
			this.dataGridViewUsedLicenses = new ZalsaNia.Kernel.WX.Controls.DataGridView();
			this.ColumnUserName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnMachine = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnApplications = new System.Windows.Forms.DataGridViewTextBoxColumn();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewUsedLicenses)).BeginInit();
			this.SuspendLayout();
			//
			// labelUsedLicenses
			//
			manager.ApplyResources(this.labelUsedLicenses, "labelUsedLicenses");
			this.labelUsedLicenses.Name = "labelUsedLicenses";
			this.labelUsedLicenses.TabIndex = 0;
			this.labelUsedLicenses.UseMnemonic = false;
			//
			// dataGridViewUsedLicenses
			//
			this.dataGridViewUsedLicenses.AllowUserToAddRows = false;
			this.dataGridViewUsedLicenses.AllowUserToDeleteRows = false;
			this.dataGridViewUsedLicenses.AllowUserToResizeRows = false;
			this.dataGridViewUsedLicenses.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			cellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			cellStyle.BackColor = System.Drawing.SystemColors.Control;
			cellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			cellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
			cellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			cellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			cellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dataGridViewUsedLicenses.ColumnHeadersDefaultCellStyle = cellStyle;
			this.dataGridViewUsedLicenses.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridViewUsedLicenses.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.ColumnUserName,
			this.ColumnMachine,
			this.ColumnApplications});
			manager.ApplyResources(this.dataGridViewUsedLicenses, "dataGridViewUsedLicenses");
			this.dataGridViewUsedLicenses.MultiSelect = false;
			this.dataGridViewUsedLicenses.Name = "dataGridViewUsedLicenses";
			this.dataGridViewUsedLicenses.ReadOnly = true;
			this.dataGridViewUsedLicenses.RowHeadersVisible = false;
			this.dataGridViewUsedLicenses.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridViewUsedLicenses.TabIndex = 1;
			this.dataGridViewUsedLicenses.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewUsedLicenses_CellMouseDoubleClick);
			//
			// ColumnUserName
			//
			this.ColumnUserName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.ColumnUserName.FillWeight = 30F;
			manager.ApplyResources(this.ColumnUserName, "ColumnUserName");
			this.ColumnUserName.Name = "ColumnUserName";
			this.ColumnUserName.ReadOnly = true;
			//
			// ColumnMachine
			//
			this.ColumnMachine.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.ColumnMachine.FillWeight = 20F;
			manager.ApplyResources(this.ColumnMachine, "ColumnMachine");
			this.ColumnMachine.Name = "ColumnMachine";
			this.ColumnMachine.ReadOnly = true;
			//
			// ColumnApplications
			//
			this.ColumnApplications.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.ColumnApplications.FillWeight = 50F;
			manager.ApplyResources(this.ColumnApplications, "ColumnApplications");
			this.ColumnApplications.Name = "ColumnApplications";
			this.ColumnApplications.ReadOnly = true;
			//
			// $this
			//
			manager.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.dataGridViewUsedLicenses);
			this.Controls.Add(this.labelUsedLicenses);
			this.Name = "CLSUsedLicensesDialog";
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewUsedLicenses)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		#region Controls

		private IContainer components;
		private ZalsaNia.Kernel.WX.Controls.Label labelUsedLicenses;
		private ZalsaNia.Kernel.WX.Controls.DataGridView dataGridViewUsedLicenses;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColumnUserName;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColumnMachine;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColumnApplications;

		#endregion Controls
	}
}
