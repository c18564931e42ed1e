namespace ZalsaNia.Kernel.WX.Commands
{
    internal sealed partial class CustomizeContextMenuDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomizeContextMenuDialog));
            this.labelCategory = new ZalsaNia.Kernel.WX.Controls.Label();
            this.listViewAllCommands = new ZalsaNia.Kernel.WX.Controls.ListView();
            this.comboBoxCategory = new ZalsaNia.Kernel.WX.Controls.ComboBox();
            this.labelAllCommands = new ZalsaNia.Kernel.WX.Controls.Label();
            this.labelDefaultLevel = new ZalsaNia.Kernel.WX.Controls.Label();
            this.arrowIconsAvailableFromDefault = new ZalsaNia.Kernel.WX.Controls.ArrowIcons();
            this.listViewDefaultLevel = new ZalsaNia.Kernel.WX.Controls.ListView();
            this.arrowIconsDefaultFromOthers = new ZalsaNia.Kernel.WX.Controls.ArrowIcons();
            this.listViewOthersLevel = new ZalsaNia.Kernel.WX.Controls.ListView();
            this.labelOthersLevel = new ZalsaNia.Kernel.WX.Controls.Label();
            this.arrowIconsAvailableFromOthers = new ZalsaNia.Kernel.WX.Controls.ArrowIcons();
            this.buttonReset = new ZalsaNia.Kernel.WX.Controls.Button();
            this.SuspendLayout();
            // 
            // labelCategory
            // 
            this.labelCategory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            resources.ApplyResources(this.labelCategory, "labelCategory");
            this.labelCategory.Name = "labelCategory";
            this.labelCategory.TabIndex = 0;
            // 
            // listViewAllCommands
            // 
            resources.ApplyResources(this.listViewAllCommands, "listViewAllCommands");
            this.listViewAllCommands.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewAllCommands.FullRowSelect = true;
            this.listViewAllCommands.Name = "listViewAllCommands";
            this.listViewAllCommands.ShowGroups = false;
            this.listViewAllCommands.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listViewAllCommands.TabIndex = 3;
            this.listViewAllCommands.UseCompatibleStateImageBehavior = false;
            this.listViewAllCommands.View = System.Windows.Forms.View.List;
            // 
            // comboBoxCategory
            // 
            this.comboBoxCategory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCategory.Items.AddRange(new object[] {
            resources.GetString("comboBoxCategory.Items")});
            resources.ApplyResources(this.comboBoxCategory, "comboBoxCategory");
            this.comboBoxCategory.ManagesCurrentError = false;
            this.comboBoxCategory.Name = "comboBoxCategory";
            this.comboBoxCategory.RequiresValue = false;
            this.comboBoxCategory.TabIndex = 1;
            // 
            // labelAllCommands
            // 
            this.labelAllCommands.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            resources.ApplyResources(this.labelAllCommands, "labelAllCommands");
            this.labelAllCommands.Name = "labelAllCommands";
            this.labelAllCommands.TabIndex = 2;
            // 
            // labelDefaultLevel
            // 
            this.labelDefaultLevel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            resources.ApplyResources(this.labelDefaultLevel, "labelDefaultLevel");
            this.labelDefaultLevel.Name = "labelDefaultLevel";
            this.labelDefaultLevel.TabIndex = 5;
            // 
            // arrowIconsAvailableFromDefault
            // 
            this.arrowIconsAvailableFromDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            resources.ApplyResources(this.arrowIconsAvailableFromDefault, "arrowIconsAvailableFromDefault");
            this.arrowIconsAvailableFromDefault.ManagesCurrentError = false;
            this.arrowIconsAvailableFromDefault.Name = "arrowIconsAvailableFromDefault";
            this.arrowIconsAvailableFromDefault.SelectionMode = System.Windows.Forms.SelectionMode.None;
            this.arrowIconsAvailableFromDefault.TabIndex = 4;
            // 
            // listViewDefaultLevel
            // 
            resources.ApplyResources(this.listViewDefaultLevel, "listViewDefaultLevel");
            this.listViewDefaultLevel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewDefaultLevel.FullRowSelect = true;
            this.listViewDefaultLevel.Name = "listViewDefaultLevel";
            this.listViewDefaultLevel.ShowGroups = false;
            this.listViewDefaultLevel.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listViewDefaultLevel.TabIndex = 6;
            this.listViewDefaultLevel.UseCompatibleStateImageBehavior = false;
            this.listViewDefaultLevel.View = System.Windows.Forms.View.List;
            // 
            // arrowIconsDefaultFromOthers
            // 
            this.arrowIconsDefaultFromOthers.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.arrowIconsDefaultFromOthers.ArrowsType = ZalsaNia.Kernel.WX.Controls.ArrowIconsType.AddingVertically;
            resources.ApplyResources(this.arrowIconsDefaultFromOthers, "arrowIconsDefaultFromOthers");
            this.arrowIconsDefaultFromOthers.ManagesCurrentError = false;
            this.arrowIconsDefaultFromOthers.Name = "arrowIconsDefaultFromOthers";
            this.arrowIconsDefaultFromOthers.SelectionMode = System.Windows.Forms.SelectionMode.None;
            this.arrowIconsDefaultFromOthers.TabIndex = 7;
            // 
            // listViewOthersLevel
            // 
            resources.ApplyResources(this.listViewOthersLevel, "listViewOthersLevel");
            this.listViewOthersLevel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewOthersLevel.FullRowSelect = true;
            this.listViewOthersLevel.Name = "listViewOthersLevel";
            this.listViewOthersLevel.ShowGroups = false;
            this.listViewOthersLevel.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listViewOthersLevel.TabIndex = 10;
            this.listViewOthersLevel.UseCompatibleStateImageBehavior = false;
            this.listViewOthersLevel.View = System.Windows.Forms.View.List;
            // 
            // labelOthersLevel
            // 
            this.labelOthersLevel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            resources.ApplyResources(this.labelOthersLevel, "labelOthersLevel");
            this.labelOthersLevel.Name = "labelOthersLevel";
            this.labelOthersLevel.TabIndex = 8;
            // 
            // arrowIconsAvailableFromOthers
            // 
            this.arrowIconsAvailableFromOthers.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            resources.ApplyResources(this.arrowIconsAvailableFromOthers, "arrowIconsAvailableFromOthers");
            this.arrowIconsAvailableFromOthers.ManagesCurrentError = false;
            this.arrowIconsAvailableFromOthers.Name = "arrowIconsAvailableFromOthers";
            this.arrowIconsAvailableFromOthers.SelectionMode = System.Windows.Forms.SelectionMode.None;
            this.arrowIconsAvailableFromOthers.TabIndex = 9;
            // 
            // buttonReset
            // 
            this.buttonReset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            resources.ApplyResources(this.buttonReset, "buttonReset");
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.TabIndex = 11;
            // 
            // CustomizeContextMenuDialog
            // 
            this.Controls.Add(this.buttonReset);
            this.Controls.Add(this.arrowIconsAvailableFromOthers);
            this.Controls.Add(this.labelOthersLevel);
            this.Controls.Add(this.listViewOthersLevel);
            this.Controls.Add(this.arrowIconsDefaultFromOthers);
            this.Controls.Add(this.listViewDefaultLevel);
            this.Controls.Add(this.arrowIconsAvailableFromDefault);
            this.Controls.Add(this.labelDefaultLevel);
            this.Controls.Add(this.labelAllCommands);
            this.Controls.Add(this.comboBoxCategory);
            this.Controls.Add(this.listViewAllCommands);
            this.Controls.Add(this.labelCategory);
            this.Name = "CustomizeContextMenuDialog";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }

        #endregion

        private ZalsaNia.Kernel.WX.Controls.Label labelCategory;
        private ZalsaNia.Kernel.WX.Controls.ListView listViewAllCommands;
        private ZalsaNia.Kernel.WX.Controls.ComboBox comboBoxCategory;
        private ZalsaNia.Kernel.WX.Controls.Label labelAllCommands;
        private ZalsaNia.Kernel.WX.Controls.Label labelDefaultLevel;
        private ZalsaNia.Kernel.WX.Controls.ArrowIcons arrowIconsAvailableFromDefault;
        private ZalsaNia.Kernel.WX.Controls.ListView listViewDefaultLevel;
        private ZalsaNia.Kernel.WX.Controls.ArrowIcons arrowIconsDefaultFromOthers;
        private ZalsaNia.Kernel.WX.Controls.ListView listViewOthersLevel;
        private ZalsaNia.Kernel.WX.Controls.Label labelOthersLevel;
        private ZalsaNia.Kernel.WX.Controls.ArrowIcons arrowIconsAvailableFromOthers;
        private ZalsaNia.Kernel.WX.Controls.Button buttonReset;
    }
}
