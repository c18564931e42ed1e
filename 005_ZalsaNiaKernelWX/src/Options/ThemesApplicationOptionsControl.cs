using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.WX.Pdm.Resources;
using ZalsaNia.Kernel.WX.ToolStrips;
using DataGridViewRow = System.Windows.Forms.DataGridViewRow;

namespace ZalsaNia.Kernel.WX.Options
{
	[System.ComponentModel.ToolboxItem(false)]
	internal sealed class ThemesApplicationOptionsControl : ApplicationOptionsControl
	{
        bool needRestart = false;
        ZalsaNia.Kernel.WX.ToolStrips.ToolStripMenuItem copyMenuItem = null;
        ZalsaNia.Kernel.WX.ToolStrips.ToolStripMenuItem pasteMenuItem = null;
        Color? copyColor;

        private System.ComponentModel.Container components = null;
        private ZalsaNia.Kernel.WX.Controls.GroupBox groupBoxTheme;
        private ZalsaNia.Kernel.WX.Controls.ComboBox comboBoxThemes;
        private ZalsaNia.Kernel.WX.Controls.Button buttonDelete;
        private ZalsaNia.Kernel.WX.Controls.Button buttonRename;
        private ZalsaNia.Kernel.WX.Controls.Button buttonCopy;
        private ZalsaNia.Kernel.WX.Controls.ComboBox comboBoxCategory;
        private ZalsaNia.Kernel.WX.Controls.GroupBox groupBoxColors;
        private ZalsaNia.Kernel.WX.Controls.CheckBox checkBoxLowBrightness;
        private ZalsaNia.Kernel.WX.Controls.TextBox textBoxSearch;
        private ZalsaNia.Kernel.WX.Controls.DataGridView dataGridViewColors;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnColor;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnCategory;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnValue;

		public ThemesApplicationOptionsControl()
		{
			InitializeComponent();

            // In the designer or before the application has started, themes are not loaded and the
            // combo stays empty.
            if (IsDesigned || !ZalsaNia.Kernel.SX.UI.Application.IsStarted)
                return;

            this.checkBoxLowBrightness.Size = new System.Drawing.Size(this.ClientRectangle.Width, this.checkBoxLowBrightness.Height);

            foreach (Theme theme in ThemeManager.Themes)
            {
                UserTheme userTheme = theme as UserTheme;
                // Names are synchronised before the theme is added so the combo shows its current
                // translated text.
                if (userTheme != null)
                    userTheme.SynchronizeTranslatedNames();

                this.comboBoxThemes.Items.Add(theme);
            }

            InitializeControls();
        }

        /// <summary>
        /// Gets the priority of this control in options dialog.
        /// </summary>
        protected internal override int Priority
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this control can be resetted.
        /// </summary>
        protected internal override bool CanReset
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this control can be in Company configuration of ZalsaNia.
        /// </summary>
        protected internal override bool CanBeInCompanyConfig
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets or sets the name of the current colors theme.
        /// </summary>
        private string CurrentTheme
        {
            get
            {
                // In company scope the theme name is read from and written to configuration
                // instead of changing the running application.
                if (CurrentConfigScopeIsCompany)
                    return Config.GetStringValue(typeof(ZalsaNia.Kernel.SX.UI.Application), "CurrentTheme", ThemeManager.DefaultThemeName);

                return ZalsaNia.Kernel.SX.UI.Application.CurrentTheme;
            }
            set
            {
                if (CurrentConfigScopeIsCompany)
                    Config.SetStringValue(typeof(ZalsaNia.Kernel.SX.UI.Application), "CurrentTheme", value);
                else
                    ZalsaNia.Kernel.SX.UI.Application.CurrentTheme = value;
            }
        }

        private void InitializeControls()
        {
            // Initialize textbox search
            this.textBoxSearch.WaterMarkTextAlign = HorizontalAlignment.Left;
            this.textBoxSearch.ShowClearTextButton = true;
            this.textBoxSearch.ShowSearchBitmap = true;

            // Set active color theme
            Theme currentTheme = ThemeManager.SearchTheme(this.CurrentTheme);
            if (currentTheme == null)
                currentTheme = ThemeManager.SearchTheme(ThemeManager.DefaultClassicTheme);
            // Falls back to the classic default theme when the stored name no longer matches a
            // theme, so a valid item gets selected.
            this.comboBoxThemes.SelectedIndex = this.comboBoxThemes.Items.IndexOf(currentTheme);

            // Right click options
            this.copyMenuItem = new ZalsaNia.Kernel.WX.ToolStrips.ToolStripMenuItem();
            this.copyMenuItem.Text = Resources.Manager.GetString("Copy");
            this.copyMenuItem.Image = (System.Drawing.Image)ResourceDictionary.GetResourceBitmap(typeof(CopyResourceCommand), string.Empty, ZalsaNia.Kernel.WX.ToolStrips.ToolStrip.DefaultImageSize);
            this.copyMenuItem.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.copyMenuItem.Click += (s, ev) =>
            {
                // The row index is carried in the menu item's Tag, set when the context menu
                // opens; the colour is read from the swatch cell, not from the theme.
                this.copyColor = (Color)this.dataGridViewColors.Rows[(int)this.copyMenuItem.Tag].Cells[this.ColumnColor.Name].Style.BackColor;
            };

            this.pasteMenuItem = new ZalsaNia.Kernel.WX.ToolStrips.ToolStripMenuItem();
            this.pasteMenuItem.Text = Resources.Manager.GetString("Paste");
            this.pasteMenuItem.Image = (System.Drawing.Image)ResourceDictionary.GetResourceBitmap(typeof(PasteResourceCommand), string.Empty, ZalsaNia.Kernel.WX.ToolStrips.ToolStrip.DefaultImageSize);
            this.pasteMenuItem.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.pasteMenuItem.Click += (s, ev) =>
            {
                Theme selectedTheme = this.comboBoxThemes.SelectedItem as Theme;
                // Built-in themes are read-only here; only user themes accept colour changes.
                if (!selectedTheme.IsUserTheme)
                {
                    UI.Reporting.ReportInformation(Resources.Manager.GetString("You need to copy this theme to change this color."));
                    return;
                }

                // copyColor has a value here because the Paste item is only added to the menu once
                // a colour has been copied.
                this.SetColor(selectedTheme, this.dataGridViewColors.Rows[(int)this.pasteMenuItem.Tag], this.copyColor.Value);
                this.needRestart = true;
                this.RefreshApplication();
            };
        }

        private void FillCategories()
        {
            // Get current theme
            Theme currentTheme = this.comboBoxThemes.SelectedItem as Theme;

            // Update categories list
            this.comboBoxCategory.Items.Clear();
            // The blank entry at index 0 means no category filter.
            this.comboBoxCategory.Items.Add(" ");
            foreach (System.Collections.Generic.KeyValuePair<string, ThemeColor> tc in currentTheme.Colors)
            {
                string categories = tc.Value.Categories;
                if (!this.comboBoxCategory.Items.Contains(categories))
                {
                    this.comboBoxCategory.Items.Add(categories);
                }
            }

            // Sorting is turned on after filling so the blank " " entry sorts first and index 0
            // stays the "all categories" choice used by FillColors.
            this.comboBoxCategory.Sorted = true;
            this.comboBoxCategory.SelectedIndex = 0;
        }

        private void FillColors()
        {
            Theme currentTheme = this.comboBoxThemes.SelectedItem as Theme;

            // Clear list
            this.dataGridViewColors.Rows.Clear();

            // Add color names
            foreach (System.Collections.Generic.KeyValuePair<string, ThemeColor> tc in currentTheme.Colors)
            {
                // With a search term the category filter is skipped, so search always runs over
                // every colour of the theme.
                if (string.IsNullOrEmpty(this.textBoxSearch.Text) && this.comboBoxCategory.SelectedIndex > 0 && !tc.Value.Categories.Equals(this.comboBoxCategory.SelectedItem))
                    continue;

                // With a category selected the column shows only the sub-category; otherwise
                // "Category > Sub" is trimmed of spaces and '>' so an empty part leaves no
                // dangling separator, e.g. " > Borders" becomes "Borders".
                string categoryDescription = this.comboBoxCategory.SelectedIndex > 0 ? tc.Value.SubCategory : (tc.Value.Categories + " > " + tc.Value.SubCategory).Trim(new char[] { ' ', '>' });
                string color = this.ColorToString(tc.Value.Color);

                // Search 
                if (!string.IsNullOrEmpty(this.textBoxSearch.Text))
                {
                    if (tc.Value.Name.IndexOf(this.textBoxSearch.Text, StringComparison.CurrentCultureIgnoreCase) == -1 &&
                        tc.Value.Categories.IndexOf(this.textBoxSearch.Text, StringComparison.CurrentCultureIgnoreCase) == -1 &&
                        tc.Value.SubCategory.IndexOf(this.textBoxSearch.Text, StringComparison.CurrentCultureIgnoreCase) == -1 &&
                        color.IndexOf(this.textBoxSearch.Text, StringComparison.CurrentCultureIgnoreCase) == -1)
                        continue;

                    // In search mode the category column always shows the full path, since rows
                    // can come from any category.
                    if (string.IsNullOrEmpty(tc.Value.SubCategory))
                        categoryDescription = tc.Value.Categories;
                    else
                        categoryDescription = tc.Value.Categories + " > " + tc.Value.SubCategory;
                }

                int rowIndex = this.dataGridViewColors.AddRow(
                    new List<object>()
                    {
                        string.Empty,
                        categoryDescription,
                        tc.Value.Name,
                        color
                    });

                // Set color
                this.dataGridViewColors.Rows[rowIndex].Cells[ColumnColor.Name].Style.BackColor = (System.Drawing.Color)tc.Value.Color;

                // Push key
                this.dataGridViewColors.Rows[rowIndex].Tag = tc.Key;
            }
        }

        private string ColorToString(Color inColor)
        {
            // Decimal channels are padded to three digits and hex to two, e.g. R=5, G=128, B=255
            // gives "005 , 128 , 255 - (#0580FF)"; alpha is ignored. Search also matches against
            // this text.
            return inColor.R.ToString("000") + " , " + inColor.G.ToString("000") + " , " + inColor.B.ToString("000") + " - (#" + inColor.R.ToString("X2") + inColor.G.ToString("X2") + inColor.B.ToString("X2") + ")";
        }

        private void SetColor(Theme inTheme, DataGridViewRow inRow, Color inColor)
        {
            // Color changed
            inTheme.Colors[(string)inRow.Tag].SetColor(inColor, ZalsaNia.Kernel.SX.Version.Empty);

            // Refresh display
            inRow.Cells[ColumnColor.Name].Style.BackColor = (System.Drawing.Color)inColor;
            inRow.Cells[ColumnValue.Name].Value = ColorToString(inColor);

            // Selection colours are set to the swatch colour so a selected colour cell keeps
            // showing the swatch instead of the highlight.
            this.dataGridViewColors.DefaultCellStyle.SelectionBackColor = inRow.Cells[ColumnColor.Name].Style.BackColor;
            this.dataGridViewColors.DefaultCellStyle.SelectionForeColor = inRow.Cells[ColumnColor.Name].Style.BackColor;

            this.dataGridViewColors.Refresh();
        }

        private void DataGridViewColors_SelectionChanged(object sender, EventArgs e)
        {
            // Cells in the colour column are never left selected, so the highlight never hides the
            // swatch.
            if (this.dataGridViewColors.SelectedCells.Count > 0 && this.dataGridViewColors.SelectedCells[0].ColumnIndex == 0)
                this.dataGridViewColors.ClearSelection();
        }

        private void DataGridViewColors_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Avoid header row
            if (e.RowIndex == -1)
                return;

            Theme currentTheme = this.comboBoxThemes.SelectedItem as Theme;

            // Avoid left click on other columns
            if (e.ColumnIndex != 0)
                return;

            // Check mouse button clic
            if (e.Button == MouseButtons.Left)
            {
                // Text
                if (!currentTheme.IsUserTheme)
                {
                    UI.Reporting.ReportInformation(Resources.Manager.GetString("You need to copy this theme to change this color."));
                    return;
                }

                // Display color picker dialog
                ZalsaNia.Kernel.WX.Dialogs.ColorDialog colorDialog = new ZalsaNia.Kernel.WX.Dialogs.ColorDialog();
                colorDialog.Color = (Color)this.dataGridViewColors.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor;
                if (colorDialog.ShowDialog(this) == DialogResult.Cancel)
                    return;

                // Get color
                Color color = colorDialog.Color;

                // Change style
                this.SetColor(currentTheme, this.dataGridViewColors.Rows[e.RowIndex], color);
                this.needRestart = true;
                this.RefreshApplication();
            }
            else if (e.Button == MouseButtons.Right)
            {
                ZalsaNia.Kernel.WX.ToolStrips.ContextMenuStrip menu = new ZalsaNia.Kernel.WX.ToolStrips.ContextMenuStrip();

                // Add the Copy menu
                this.copyMenuItem.Tag = e.RowIndex;
                menu.Items.Add(this.copyMenuItem);

                // Add the Paste menu
                if (this.copyColor.HasValue)
                {
                    this.pasteMenuItem.Tag = e.RowIndex;
                    menu.Items.Add(this.pasteMenuItem);
                }

                menu.ShowImageMargin = true;
                menu.Show(Cursor.Position);
            }
        }

        private void RefreshApplication()
        {
            Application.Window.InnerRibbonControl.Recalculate(false);
            Application.Window.InnerRibbonControl.Refresh();
            Application.Window.Refresh();
        }

        /// <summary>
        /// Is called when the dialog is accepted.
        /// </summary>
        protected internal override void OnDialogAccepted()
        {
            // Save actual theme
            this.WriteCurrentTheme();

            // Reload anyway to reset up color from cancel
            this.RefreshApplication();

            Theme selectedTheme = this.comboBoxThemes.SelectedItem as Theme;
            // A different theme in user scope is applied through the session and a restart; in
            // company scope only the stored name changes.
            if (this.CurrentTheme != selectedTheme.Name)
            {
                if (CurrentConfigScopeIsCompany)
                    this.CurrentTheme = selectedTheme.Name;
                else
                {
                    // Change app theme
                    Session.NewLocalTheme = selectedTheme;
                    this.needRestart = true;
                }
            }

            // Colour edits made through the grid also set needRestart, so accepting any change
            // restarts when idle.
            if (this.needRestart)
                Application.RestartOnIdle();
        }

        /// <summary>
        /// Is called when the dialog is canceled.
        /// </summary>
        protected internal override void OnDialogCanceled()
        {
            // In company scope nothing was applied to the running application, so there is nothing
            // to undo.
            if (CurrentConfigScopeIsCompany)
                return;

            Theme theme = this.comboBoxThemes.SelectedItem as Theme;
            UserTheme userTheme = theme as UserTheme;
            // Reloading drops unsaved colour edits on the selected user theme before the display
            // is refreshed.
            if (userTheme != null)
                ThemeManager.Reload(userTheme);

            // Reload anyway to reset up color from cancel
            this.RefreshApplication();
        }

        /// <summary>
        /// Is called when the user click on the reset button from main options dialog.
        /// </summary>
        protected internal override void OnReset()
        {
            Theme defaultTheme = ThemeManager.SearchTheme(ThemeManager.DefaultThemeName);
            this.comboBoxThemes.SelectedIndex = this.comboBoxThemes.Items.IndexOf(defaultTheme);
        }

        /// <summary>
        /// Is called when overriden state has been reseted.
        /// </summary>
        protected internal override void OnOverridenStateReset()
        {
            this.InitializeControls();
        }

        private void buttonCopy_Click(object sender, EventArgs e)
        {
            Theme currentTheme = this.comboBoxThemes.SelectedItem as Theme;

            // Built-in theme names are resource keys and are translated before building the copy
            // name; user theme names are shown as they are.
            string oldName = currentTheme.IsUserTheme ? currentTheme.Name : InternalResources.Manager.GetString(currentTheme.Name);
            string newName = this.Rename(oldName + "-" + Resources.Manager.GetString("The copy"));
            if (string.IsNullOrEmpty(newName))
                return;

            Theme theme = ThemeManager.CopyTheme(currentTheme, newName);
            // A null result means the copy was not created, and the combo is left unchanged.
            if (theme == null)  // Should not occur
                return;

            this.comboBoxThemes.Items.Add(theme);
            this.comboBoxThemes.SelectedItem = theme;
        }

        private void buttonRename_Click(object sender, EventArgs e)
        {
            // Get current user theme
            UserTheme currentUserTheme = this.comboBoxThemes.SelectedItem as UserTheme;

            // Ask new name
            string oldName = currentUserTheme.Name;
            string newName = this.Rename(oldName);
            if (string.IsNullOrEmpty(newName))
                return;

            // Rename theme
            UserTheme renamedTheme = ThemeManager.RenameTheme(currentUserTheme, newName);
            if (renamedTheme == null)
                return;

            // The old theme is removed from the application only after RenameTheme returns a new
            // theme, so a failed rename keeps it.
            Application.DeleteUserTheme(currentUserTheme);

            // Add new theme
            this.comboBoxThemes.Items.Remove(currentUserTheme);
            this.comboBoxThemes.Items.Add(renamedTheme);
            this.comboBoxThemes.SelectedItem = renamedTheme;
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            UserTheme currentUserTheme = this.comboBoxThemes.SelectedItem as UserTheme;

            // Ask delete theme
            if (UI.Asking.AskConfirmation(SX.String.TranslateAndFormat(Resources.Manager, "Are you sure to delete the theme '{0}'?", currentUserTheme.Name)) == UI.DialogResult.Cancel)
                return;

            // Delete theme
            try
            {
                if (!ThemeManager.DeleteTheme(currentUserTheme))
                {
                    UI.Reporting.ReportError(Resources.Manager.GetString("Unable to delete the theme."));
                    return;
                }

                Application.DeleteUserTheme(currentUserTheme);

                // Delete entry in combo
                this.comboBoxThemes.Items.Remove(currentUserTheme);
                // After removal the first theme is selected, which refreshes buttons and
                // categories for it.
                this.comboBoxThemes.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                // Any failure while deleting is shown to the user instead of escaping the options
                // dialog.
                UI.Reporting.ReportError(ex.Message);
            }
        }

        private string Rename(string inOldName)
        {
            List<string> userNames = new List<string>();
            List<string> systemNames = new List<string>();

            // Names are split into user and built-in lists so the rename dialog can check the new
            // name against both.
            foreach (object item in this.comboBoxThemes.Items)
            {
                Theme theme = item as Theme;
                if (theme.IsUserTheme)
                    userNames.Add(item.ToString());
                else
                    systemNames.Add(item.ToString());
            }

            // Ask new name
            RenameThemeDialog dialog = new RenameThemeDialog(Application.ActiveCommand, inOldName, systemNames, userNames);
            // An empty string means cancelled; callers treat it as no change.
            if (dialog.ShowDialog(FormStartPosition.CenterParent) == DialogResult.Cancel)
                return string.Empty;

            return dialog.NewName;
        }

        private void comboBoxThemes_SelectedIndexChanged(object sender, EventArgs e)
        {
            Theme selectedTheme = this.comboBoxThemes.SelectedItem as Theme;

            // Rename, delete and low brightness are only available for user themes.
            this.buttonRename.Enabled = this.buttonDelete.Enabled = this.checkBoxLowBrightness.Enabled = selectedTheme.IsUserTheme;
            // Setting Checked raises CheckedChanged, which writes the same value back to the
            // theme.
            this.checkBoxLowBrightness.Checked = selectedTheme.EnableLowBrightness;

            this.FillCategories();
        }

        private void comboBoxCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing the search first makes the category filter apply again; clearing raises
            // TextChanged, so the grid may be filled twice.
            this.textBoxSearch.Clear();
            this.FillColors();

            // Sort by category
            this.dataGridViewColors.Sort(this.ColumnCategory, ListSortDirection.Ascending);
        }

        /// <summary>
        /// Saves current theme only if is an user theme.
        /// </summary>
        private void WriteCurrentTheme()
        {
            Theme selectedTheme = this.comboBoxThemes.SelectedItem as Theme;
            // Only user themes are written; built-in themes have no user file to save.
            if (selectedTheme.IsUserTheme)
                (selectedTheme as UserTheme).Write();
        }

        private void checkBoxLowBrightness_CheckedChanged(object sender, EventArgs e)
        {
            Theme selectedTheme = this.comboBoxThemes.SelectedItem as Theme;
            selectedTheme.EnableLowBrightness = this.checkBoxLowBrightness.Checked;
        }

        private void textBoxSearch_TextChanged(object sender, EventArgs e)
        {
            // A single character does not refilter, which avoids a broad match on the first
            // keystroke; clearing back to empty does refilter.
            if (this.textBoxSearch.Text.Length == 1)
                return;

            this.FillColors();
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThemesApplicationOptionsControl));
            System.Windows.Forms.DataGridViewCellStyle headerCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowsCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.groupBoxTheme = new ZalsaNia.Kernel.WX.Controls.GroupBox();
            this.buttonDelete = new ZalsaNia.Kernel.WX.Controls.Button();
            this.buttonRename = new ZalsaNia.Kernel.WX.Controls.Button();
            this.buttonCopy = new ZalsaNia.Kernel.WX.Controls.Button();
            this.comboBoxThemes = new ZalsaNia.Kernel.WX.Controls.ComboBox();
            this.comboBoxCategory = new ZalsaNia.Kernel.WX.Controls.ComboBox();
            this.groupBoxColors = new ZalsaNia.Kernel.WX.Controls.GroupBox();
            this.dataGridViewColors = new ZalsaNia.Kernel.WX.Controls.DataGridView();
            this.textBoxSearch = new ZalsaNia.Kernel.WX.Controls.TextBox();
            this.checkBoxLowBrightness = new ZalsaNia.Kernel.WX.Controls.CheckBox();
            this.ColumnColor = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnCategory = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groupBoxTheme.SuspendLayout();
            this.groupBoxColors.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewColors)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxTheme
            // 
            this.groupBoxTheme.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxTheme.CheckState = System.Windows.Forms.CheckState.Unchecked;
            this.groupBoxTheme.Controls.Add(this.buttonDelete);
            this.groupBoxTheme.Controls.Add(this.buttonRename);
            this.groupBoxTheme.Controls.Add(this.buttonCopy);
            this.groupBoxTheme.Controls.Add(this.comboBoxThemes);
            resources.ApplyResources(this.groupBoxTheme, "groupBoxTheme");
            this.groupBoxTheme.Name = "groupBoxTheme";
            this.groupBoxTheme.TabIndex = 6;
            this.groupBoxTheme.TabStop = false;
            // 
            // buttonDelete
            // 
            this.buttonDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            resources.ApplyResources(this.buttonDelete, "buttonDelete");
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.TabIndex = 3;
            this.buttonDelete.UseMnemonic = false;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // buttonRename
            // 
            this.buttonRename.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            resources.ApplyResources(this.buttonRename, "buttonRename");
            this.buttonRename.Name = "buttonRename";
            this.buttonRename.TabIndex = 2;
            this.buttonRename.UseMnemonic = false;
            this.buttonRename.Click += new System.EventHandler(this.buttonRename_Click);
            // 
            // buttonCopy
            // 
            this.buttonCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            resources.ApplyResources(this.buttonCopy, "buttonCopy");
            this.buttonCopy.Name = "buttonCopy";
            this.buttonCopy.TabIndex = 1;
            this.buttonCopy.UseMnemonic = false;
            this.buttonCopy.Click += new System.EventHandler(this.buttonCopy_Click);
            // 
            // comboBoxThemes
            // 
            this.comboBoxThemes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxThemes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxThemes, "comboBoxThemes");
            this.comboBoxThemes.Name = "comboBoxThemes";
            this.comboBoxThemes.TabIndex = 0;
            this.comboBoxThemes.PresetsValue = false;
            this.comboBoxThemes.SelectedIndexChanged += new System.EventHandler(this.comboBoxThemes_SelectedIndexChanged);
            // 
            // comboBoxCategory
            // 
            this.comboBoxCategory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxCategory, "comboBoxCategory");
            this.comboBoxCategory.Name = "comboBoxCategory";
            this.comboBoxCategory.TabIndex = 8;
            this.comboBoxCategory.SelectedIndexChanged += new System.EventHandler(this.comboBoxCategory_SelectedIndexChanged);
            // 
            // groupBoxColors
            // 
            this.groupBoxColors.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            resources.ApplyResources(this.groupBoxColors, "groupBoxColors");
            this.groupBoxColors.CheckState = System.Windows.Forms.CheckState.Unchecked;
            this.groupBoxColors.Controls.Add(this.dataGridViewColors);
            this.groupBoxColors.Controls.Add(this.textBoxSearch);
            this.groupBoxColors.Controls.Add(this.checkBoxLowBrightness);
            this.groupBoxColors.Controls.Add(this.comboBoxCategory);
            this.groupBoxColors.Name = "groupBoxColors";
            this.groupBoxColors.TabIndex = 9;
            this.groupBoxColors.TabStop = false;
            // 
            // dataGridViewColors
            // 
            this.dataGridViewColors.AllowUserToAddRows = false;
            this.dataGridViewColors.AllowUserToDeleteRows = false;
            this.dataGridViewColors.AllowUserToResizeRows = false;
            this.dataGridViewColors.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            headerCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            headerCellStyle.BackColor = System.Drawing.SystemColors.Control;
            headerCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            headerCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            headerCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            headerCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            headerCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewColors.ColumnHeadersDefaultCellStyle = headerCellStyle;
            this.dataGridViewColors.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewColors.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnColor,
            this.ColumnCategory,
            this.ColumnName,
            this.ColumnValue});
            defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            defaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewColors.DefaultCellStyle = defaultCellStyle;
            resources.ApplyResources(this.dataGridViewColors, "dataGridViewColors");
            this.dataGridViewColors.MultiSelect = false;
            this.dataGridViewColors.Name = "dataGridViewColors";
            this.dataGridViewColors.ReadOnly = true;
            this.dataGridViewColors.RequiresValue = false;
            this.dataGridViewColors.RowHeadersVisible = false;
            this.dataGridViewColors.RowsDefaultCellStyle = rowsCellStyle;
            this.dataGridViewColors.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dataGridViewColors.TabIndex = 12;
            this.dataGridViewColors.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DataGridViewColors_CellMouseClick);
            this.dataGridViewColors.SelectionChanged += new System.EventHandler(this.DataGridViewColors_SelectionChanged);
            // 
            // textBoxSearch
            // 
            this.textBoxSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            resources.ApplyResources(this.textBoxSearch, "textBoxSearch");
            this.textBoxSearch.Name = "textBoxSearch";
            this.textBoxSearch.RequiresValue = false;
            this.textBoxSearch.TabIndex = 11;
            this.textBoxSearch.TextChanged += new System.EventHandler(this.textBoxSearch_TextChanged);
            // 
            // checkBoxLowBrightness
            // 
            resources.ApplyResources(this.checkBoxLowBrightness, "checkBoxLowBrightness");
            this.checkBoxLowBrightness.Name = "checkBoxLowBrightness";
            this.checkBoxLowBrightness.PresetsValue = false;
            this.checkBoxLowBrightness.TabIndex = 10;
            this.checkBoxLowBrightness.UseMnemonic = false;
            this.checkBoxLowBrightness.CheckedChanged += new System.EventHandler(this.checkBoxLowBrightness_CheckedChanged);
            // 
            // ColumnColor
            // 
            resources.ApplyResources(this.ColumnColor, "ColumnColor");
            this.ColumnColor.Name = "ColumnColor";
            this.ColumnColor.ReadOnly = true;
            // 
            // ColumnCategory
            // 
            resources.ApplyResources(this.ColumnCategory, "ColumnCategory");
            this.ColumnCategory.Name = "ColumnCategory";
            this.ColumnCategory.ReadOnly = true;
            // 
            // ColumnName
            // 
            resources.ApplyResources(this.ColumnName, "ColumnName");
            this.ColumnName.Name = "ColumnName";
            this.ColumnName.ReadOnly = true;
            // 
            // ColumnValue
            // 
            this.ColumnValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.ColumnValue, "ColumnValue");
            this.ColumnValue.Name = "ColumnValue";
            this.ColumnValue.ReadOnly = true;
            // 
            // ThemesApplicationOptionsControl
            // 
            this.Controls.Add(this.groupBoxColors);
            this.Controls.Add(this.groupBoxTheme);
            this.Name = "ThemesApplicationOptionsControl";
            resources.ApplyResources(this, "$this");
            this.groupBoxTheme.ResumeLayout(false);
            this.groupBoxColors.ResumeLayout(false);
            this.groupBoxColors.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewColors)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }
    }
}
