namespace ZalsaNia.Kernel.WX.Dialogs
{
	partial class DataGridViewFilterDialog
	{
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// Disposes resources used by the control.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataGridViewFilterDialog));
			this.tabControl = new ZalsaNia.Kernel.WX.Controls.TabControl();
			this.tabPageValues = new ZalsaNia.Kernel.WX.Controls.TabPage();
			this.listViewValues = new ZalsaNia.Kernel.WX.Controls.ListView();
			this.columnHeaderValue = new System.Windows.Forms.ColumnHeader();
			this.textBoxValuesSearch = new ZalsaNia.Kernel.WX.Controls.TextBox();
			this.tabPageTextFilters = new ZalsaNia.Kernel.WX.Controls.TabPage();
			this.textBoxConditionFirst = new ZalsaNia.Kernel.WX.Controls.TextBox();
			this.dateTimePickerConditionFirst = new ZalsaNia.Kernel.WX.Controls.DateTimePicker();
			this.comboBoxEnumCondition = new ZalsaNia.Kernel.WX.Controls.ComboBoxEnum();
			this.labelCondition = new ZalsaNia.Kernel.WX.Controls.Label();
			this.buttonClearFilter = new ZalsaNia.Kernel.WX.Controls.Button();
			this.tabControl.SuspendLayout();
			this.tabPageValues.SuspendLayout();
			this.tabPageTextFilters.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl
			// 
			this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
									| System.Windows.Forms.AnchorStyles.Left) 
									| System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl.Controls.Add(this.tabPageValues);
			this.tabControl.Controls.Add(this.tabPageTextFilters);
			resources.ApplyResources(this.tabControl, "tabControl");
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.TabIndex = 0;
			// 
			// tabPageValues
			// 
			this.tabPageValues.Controls.Add(this.listViewValues);
			this.tabPageValues.Controls.Add(this.textBoxValuesSearch);
			resources.ApplyResources(this.tabPageValues, "tabPageValues");
			this.tabPageValues.Name = "tabPageValues";
			this.tabPageValues.UseVisualStyleBackColor = true;
			// 
			// listViewValues
			// 
			this.listViewValues.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
									| System.Windows.Forms.AnchorStyles.Left) 
									| System.Windows.Forms.AnchorStyles.Right)));
			this.listViewValues.CheckBoxes = true;
			this.listViewValues.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
									this.columnHeaderValue});
			this.listViewValues.HideSelection = false;
			resources.ApplyResources(this.listViewValues, "listViewValues");
			this.listViewValues.Name = "listViewValues";
			this.listViewValues.TabIndex = 1;
			this.listViewValues.UseCompatibleStateImageBehavior = false;
			this.listViewValues.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listViewValues_ItemChecked);
			// 
			// columnHeaderValue
			// 
			resources.ApplyResources(this.columnHeaderValue, "columnHeaderValue");
			// 
			// textBoxValuesSearch
			// 
			this.textBoxValuesSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
									| System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.textBoxValuesSearch, "textBoxValuesSearch");
			this.textBoxValuesSearch.Name = "textBoxValuesSearch";
			this.textBoxValuesSearch.RequiresValue = false;
			this.textBoxValuesSearch.TabIndex = 0;
			this.textBoxValuesSearch.TextChanged += new System.EventHandler(this.textBoxValuesSearch_TextChanged);
			// 
			// tabPageTextFilters
			// 
			this.tabPageTextFilters.Controls.Add(this.textBoxConditionFirst);
			this.tabPageTextFilters.Controls.Add(this.dateTimePickerConditionFirst);
			this.tabPageTextFilters.Controls.Add(this.comboBoxEnumCondition);
			this.tabPageTextFilters.Controls.Add(this.labelCondition);
			resources.ApplyResources(this.tabPageTextFilters, "tabPageTextFilters");
			this.tabPageTextFilters.Name = "tabPageTextFilters";
			this.tabPageTextFilters.UseVisualStyleBackColor = true;
			// 
			// textBoxConditionFirst
			// 
			this.textBoxConditionFirst.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
									| System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.textBoxConditionFirst, "textBoxConditionFirst");
			this.textBoxConditionFirst.Name = "textBoxConditionFirst";
			this.textBoxConditionFirst.RequiresValue = false;
			this.textBoxConditionFirst.TabIndex = 2;
			// 
			// dateTimePickerConditionFirst
			// 
			this.dateTimePickerConditionFirst.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
									| System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.dateTimePickerConditionFirst, "dateTimePickerConditionFirst");
			this.dateTimePickerConditionFirst.Name = "dateTimePickerConditionFirst";
			this.dateTimePickerConditionFirst.TabIndex = 2;
			// 
			// comboBoxEnumCondition
			// 
			this.comboBoxEnumCondition.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
									| System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxEnumCondition.EnumTypeFullName = null;
			resources.ApplyResources(this.comboBoxEnumCondition, "comboBoxEnumCondition");
			this.comboBoxEnumCondition.Name = "comboBoxEnumCondition";
			this.comboBoxEnumCondition.TabIndex = 1;
			// 
			// labelCondition
			// 
			this.labelCondition.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
									| System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.labelCondition, "labelCondition");
			this.labelCondition.Name = "labelCondition";
			this.labelCondition.TabIndex = 0;
			this.labelCondition.UseMnemonic = false;
			// 
			// buttonClearFilter
			// 
			this.buttonClearFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
									| System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.buttonClearFilter, "buttonClearFilter");
			this.buttonClearFilter.Name = "buttonClearFilter";
			this.buttonClearFilter.TabIndex = 1;
			this.buttonClearFilter.UseMnemonic = false;
			this.buttonClearFilter.Click += new System.EventHandler(this.buttonClearFilter_Click);
			// 
			// DataGridViewFilterDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.buttonClearFilter);
			this.Controls.Add(this.tabControl);
			this.Name = "DataGridViewFilterDialog";
			this.tabControl.ResumeLayout(false);
			this.tabPageValues.ResumeLayout(false);
			this.tabPageValues.PerformLayout();
			this.tabPageTextFilters.ResumeLayout(false);
			this.tabPageTextFilters.PerformLayout();
			this.ResumeLayout(false);
		}
		private ZalsaNia.Kernel.WX.Controls.TabControl tabControl;
		private ZalsaNia.Kernel.WX.Controls.TabPage tabPageValues;
		private ZalsaNia.Kernel.WX.Controls.TabPage tabPageTextFilters;
		private ZalsaNia.Kernel.WX.Controls.Button buttonClearFilter;
		private ZalsaNia.Kernel.WX.Controls.ListView listViewValues;
		private ZalsaNia.Kernel.WX.Controls.TextBox textBoxValuesSearch;
		private System.Windows.Forms.ColumnHeader columnHeaderValue;
		private ZalsaNia.Kernel.WX.Controls.TextBox textBoxConditionFirst;
		private ZalsaNia.Kernel.WX.Controls.DateTimePicker dateTimePickerConditionFirst;
		private ZalsaNia.Kernel.WX.Controls.ComboBoxEnum comboBoxEnumCondition;
		private ZalsaNia.Kernel.WX.Controls.Label labelCondition;
	}
}
