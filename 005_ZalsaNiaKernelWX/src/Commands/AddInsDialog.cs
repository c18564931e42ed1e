/*
 * Shows the add-ins recorded in Config under the AddInStore type and the folders searched for
 * them, and writes the user's changes back to Config. OnLoad reads indexed keys (AddIn.FileName.0,
 * AddIn.FileName.1, …) into grid rows, so a row's index is also its Config index; ActivateAddIn
 * and OnAccepted both rely on this when they build keys from row.Index. Checking or unchecking a
 * row's first-column checkbox runs ActivateAddIn, which checks the add-ins the row requires or
 * unchecks the add-ins that require it. OnAccepted stores the changed AddIn.Loaded flags and
 * rewrites the Directory.N keys, and sets modified. OnClosed reads that flag to restart the
 * application.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using ZalsaNia.Kernel.TX;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.WX.Controls;

namespace ZalsaNia.Kernel.WX.Commands
{
  [System.Reflection.Obfuscation(Exclude = true)]
  internal sealed class AddInsDialog : DialogBox
  {
    public AddInsDialog(AddInsCommand inCommand)
      : base(inCommand)
    {
      InitializeComponent();
      // The checkable column is added first, so it sits at index 0; ActivateAddIn and OnAccepted
      // cast Cells[0] to DataGridViewCheckableCell. The columns that follow must stay in the same
      // order as the values in OnLoad's object array.
      int i = dataGridView.AddCheckableColumn(((System.Resources.ResourceManager)Resources.Manager).GetString("To load"), false);
      this.dataGridView.Columns[i].Width = 80;
      this.dataGridView.Columns.Add(columnHeaderLoaded);
      this.dataGridView.Columns.Add(columnHeaderName);
      this.dataGridView.Columns.Add(columnHeaderVersion);
      this.dataGridView.Columns.Add(columnHeaderManufacturer);
      this.columnHeaderManufacturer.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
    }

    protected override void OnLoad(System.EventArgs e)
    {
      base.OnLoad(e);
      this.dataGridView.Rows.Clear();
      int i = 0;
      string addInFileName;
     
      // Reads indexes 0, 1, 2, … and stops at the first index with no AddIn.FileName key, so an
      // entry after a gap is not shown.
      while (Config.IsStringValue(typeof(ZalsaNia.Kernel.TX.AddIns.AddInStore), "AddIn.FileName." + i.ToString(), out addInFileName))
      {
        ZalsaNia.Kernel.TX.AddIns.AddIn addIn = ZalsaNia.Kernel.TX.AddIns.AddInStore.SearchAddIn(addInFileName);
        // The second column shows Yes or No depending on whether AddInStore.SearchAddIn found the
        // file, not on the stored AddIn.Loaded flag. A missing AddIn.Loaded key counts as true.
        bool bOk = addIn != null;
        int index = this.dataGridView.Rows.Add(new object[] { 
       ZalsaNia.Kernel.SX.Config.GetBoolValue(typeof(ZalsaNia.Kernel.TX.AddIns.AddInStore), "AddIn.Loaded." + i.ToString(), true),
        bOk ? ((System.Resources.ResourceManager)Resources.Manager).GetString("Yes") : ((System.Resources.ResourceManager)Resources.Manager).GetString("No"),
        ZalsaNia.Kernel.SX.Config.GetStringValue(typeof(ZalsaNia.Kernel.TX.AddIns.AddInStore), "AddIn.Name." + i.ToString(), ""),
        ZalsaNia.Kernel.SX.Config.GetStringValue(typeof(ZalsaNia.Kernel.TX.AddIns.AddInStore), "AddIn.Version." + i.ToString(), ""),
        ZalsaNia.Kernel.SX.Config.GetStringValue(typeof(ZalsaNia.Kernel.TX.AddIns.AddInStore), "AddIn.Manufacturer." + i.ToString(), "") });
        ZalsaNia.Kernel.WX.Controls.DataGridViewRow row = (ZalsaNia.Kernel.WX.Controls.DataGridViewRow)this.dataGridView.Rows[index];
        // The file name is kept on the row so that ActivateAddIn can look the add-in up again.
        row.Tag = addInFileName;
        // Mandatory add-ins are only greyed here; ActivateAddIn keeps them checked.
        if (addIn != null && addIn.IsMandatory)
        {
          row.DefaultCellStyle.ForeColor = ZalsaNia.Kernel.WX.Drawing.Colors.DialogDisabledTextColor;
        }
        i++;
      }

      int j = 0;
      string addInPath;
      // Folder paths follow the same scheme as add-ins: Directory.0 upward, up to the first
      // missing index.
      while (Config.IsStringValue(typeof(ZalsaNia.Kernel.TX.AddIns.AddInStore), "Directory." + j.ToString(), out addInPath))
      {
        this.listBoxAddInsDirectories.Items.Add(addInPath);
        j++;
      }      
    }

    /// <summary>
    /// Only a mouse-up on a data row in the checkbox column (index 0) starts the dependency
    /// handling; clicks on headers or other columns are ignored.
    /// </summary>
    private void DataGridView_MouseUp(object sender, MouseEventArgs e)
    {
      System.Windows.Forms.DataGridView.HitTestInfo info = this.dataGridView.HitTest(e.X, e.Y);
      if (info == null)
        return;

      if (this.isUpdating)
        return;

      if (info.RowIndex < 0 || info.ColumnIndex != 0)
        return;
      this.ActivateAddIn();
    }

    private void DataGridView_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Space)
        this.ActivateAddIn();
    }

    /// <summary>
    /// Acts on the single selected row (MultiSelect is false) and reads its checkbox state.
    /// Dependencies are followed one level only: rows checked or unchecked here are not processed
    /// again by this method.
    /// </summary>
    private void ActivateAddIn()
    {
      if (this.isUpdating)
        return;

      if (this.dataGridView.SelectedRows.Count == 0)
        return;

      ZalsaNia.Kernel.WX.Controls.DataGridViewRow row = (ZalsaNia.Kernel.WX.Controls.DataGridViewRow)this.dataGridView.SelectedRows[0];
      if (((DataGridViewCheckableCell)row.Cells[0]).Checked)
      {
        // AddIn.RequiredAddIns.N is a ';'-separated list of GUIDs. For example, "A;B" on this row
        // checks every row whose AddIn.Guid.i is A or B, stopping at the first match for each.
        string requiredAddIn = Config.GetStringValue(typeof(ZalsaNia.Kernel.TX.AddIns.AddInStore), "AddIn.RequiredAddIns." + row.Index.ToString(), "");
        if (!string.IsNullOrEmpty(requiredAddIn))
        {
          string[] array = requiredAddIn.Split(';');
          foreach (string guid in array)
          {
            for (int i = 0; i < this.dataGridView.Rows.Count; i++)
            {
              string addln = Config.GetStringValue(typeof(ZalsaNia.Kernel.TX.AddIns.AddInStore), "AddIn.Guid." + i.ToString(), "");
              if (addln == guid)
              {
                ((DataGridViewCheckableCell)this.dataGridView.Rows[i].Cells[0]).Checked = true;
                break;
              }
            }
          }
        }
      }
      else
      {
        ZalsaNia.Kernel.TX.AddIns.AddIn addIn = ZalsaNia.Kernel.TX.AddIns.AddInStore.SearchAddIn((string)row.Tag);
        // A mandatory add-in is checked again at once and the method returns, so neither the
        // dependent rows nor the warning below are processed. isUpdating keeps this programmatic
        // change from re-entering ActivateAddIn.
        if (addIn != null && addIn.IsMandatory)
        {
          try
          {
            this.isUpdating = true;
            ((DataGridViewCheckableCell)row.Cells[0]).Checked = true;
          }
          finally
          {
            this.isUpdating = false;
          }
          return;
        }

        // When a row is unchecked, every row whose RequiredAddIns list contains this row's GUID is
        // unchecked too, so nothing stays selected without its prerequisite.
        string guidAddIn = Config.GetStringValue(typeof(ZalsaNia.Kernel.TX.AddIns.AddInStore), "AddIn.Guid." + row.Index.ToString(), "");
        if (!string.IsNullOrEmpty(guidAddIn))
        {
          for (int i = 0; i < this.dataGridView.Rows.Count; i++)
          {
            string requiredAddIn = Config.GetStringValue(typeof(ZalsaNia.Kernel.TX.AddIns.AddInStore), "AddIn.RequiredAddIns." + i.ToString(), "");
            string[] array = requiredAddIn.Split(';');
            foreach (string guid in array)
            {
              if (guidAddIn == guid)
              {
                ((DataGridViewCheckableCell)this.dataGridView.Rows[i].Cells[0]).Checked = false;
              }
            }
          }
        }
      }

      if (!((DataGridViewCheckableCell)row.Cells[0]).Checked)
      {
        string addInFileName = Config.GetStringValue(typeof(ZalsaNia.Kernel.TX.AddIns.AddInStore), "AddIn.FileName." + row.Index.ToString(), "");
        // Unchecking either of these two specific files only shows a warning here; the real
        // confirmation comes in OnAccepted.
        if (addInFileName == "ZalsaNia.Pdm.AddIn.dll" || addInFileName == "ZalsaNia.Cad.Design.AddIn.dll")
        {
          string message = ((System.Resources.ResourceManager)Resources.Manager).GetString("By removing this Add-In, you won't be able to create or open documents anymore.");
          ZalsaNia.Kernel.WX.MessageBox.Show(message
            , "Zalsania", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
      }
    }

    /// <summary>
    /// modified is set by OnAccepted when any Loaded flag changes and read by OnClosed. isUpdating
    /// blocks mouse and key handling while ActivateAddIn sets a checkbox itself.
    /// </summary>
    bool modified = false;
    bool isUpdating = false;
    protected override void OnAccepted(System.EventArgs e)
    {
      base.OnAccepted(e);

      // The first pass only collects the names of the two special add-ins that go from loaded to
      // unchecked, one "- name" per line, to build the confirmation text.
      string addInToUnload = "";
      foreach (ZalsaNia.Kernel.WX.Controls.DataGridViewRow row in this.dataGridView.Rows)
      {
        int index = this.dataGridView.Rows.IndexOf(row);
        bool loaded = Config.GetBoolValue(typeof(ZalsaNia.Kernel.TX.AddIns.AddInStore), "AddIn.Loaded." + index.ToString(), true);
        if (loaded && !((DataGridViewCheckableCell)row.Cells[0]).Checked)
        {
          string addInFileName = Config.GetStringValue(typeof(ZalsaNia.Kernel.TX.AddIns.AddInStore), "AddIn.FileName." + index.ToString(), "");
          string addInName = Config.GetStringValue(typeof(ZalsaNia.Kernel.TX.AddIns.AddInStore), "AddIn.Name." + index.ToString(), "");
          if (addInFileName == "ZalsaNia.Pdm.AddIn.dll" || addInFileName == "ZalsaNia.Cad.Design.AddIn.dll")
          {
            if (addInToUnload.Length == 0)
              addInToUnload = "- " + addInName;
            else
              addInToUnload = addInToUnload + "\n- " + addInName;
          }
        }
      }

      if (addInToUnload.Length != 0)
      {
        string part1 = ((System.Resources.ResourceManager)Resources.Manager).GetString("Do you really want to remove these Add-Ins:") + "\n\n" + addInToUnload + "\n\n";
        string part2 = ((System.Resources.ResourceManager)Resources.Manager).GetString("For creating and opening documents again you will have to reactivate these Add-Ins.");
        // The default button is No. Answering No returns before any flag or folder is written, so
        // the whole dialog's changes are dropped.
        if (ZalsaNia.Kernel.WX.MessageBox.Show(part1 + part2, "Zalsania"
          , MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2)
          == DialogResult.No)
          return;
      }
      
      // The second pass writes AddIn.Loaded only for rows whose checkbox differs from the stored
      // flag, and sets modified only then.
      foreach (ZalsaNia.Kernel.WX.Controls.DataGridViewRow row in this.dataGridView.Rows)
      {
        int index = this.dataGridView.Rows.IndexOf(row);
        bool loaded = Config.GetBoolValue(typeof(ZalsaNia.Kernel.TX.AddIns.AddInStore), "AddIn.Loaded." + index.ToString(), true);
        if (loaded && !((DataGridViewCheckableCell)row.Cells[0]).Checked)
        {
          Config.SetBoolValue(typeof(ZalsaNia.Kernel.TX.AddIns.AddInStore), "AddIn.Loaded." + index.ToString(), false);
          this.modified = true;
        }
        else if (!loaded && ((DataGridViewCheckableCell)row.Cells[0]).Checked)
        {
          Config.SetBoolValue(typeof(ZalsaNia.Kernel.TX.AddIns.AddInStore), "AddIn.Loaded." + index.ToString(), true);
          this.modified = true;
        }        
      }

      {
        int j = 0;
        string addInPath;
        // Every existing Directory.N key is deleted before the list is written back, so removed
        // folders do not remain in Config. Each item is stored under its list index.
        while (Config.IsStringValue(typeof(ZalsaNia.Kernel.TX.AddIns.AddInStore), "Directory." + j.ToString(), out addInPath))
        {
          Config.DeleteValue(typeof(ZalsaNia.Kernel.TX.AddIns.AddInStore), "Directory." + j.ToString());
          j++;
        }

        for (int i = 0; i < this.listBoxAddInsDirectories.Items.Count; i++)
        {
          string path = this.listBoxAddInsDirectories.Items[i] as string;
          // An empty item leaves its index unwritten, and OnLoad stops reading folders at the
          // first missing index.
          if (string.IsNullOrEmpty(path))
            continue;
          Config.SetStringValue(typeof(ZalsaNia.Kernel.TX.AddIns.AddInStore), "Directory." + i.ToString(), path);
        }
      }
    }
    protected override void OnClosed(System.EventArgs e)
    {
      base.OnClosed(e);

      // A restart is requested only when a Loaded flag actually changed; folder edits alone do not
      // trigger it.
      if (this.modified)
        Application.RestartOnIdle();
    }

    private void dataGridView_SelectionChanged(object sender, System.EventArgs e)
    {
      if (this.dataGridView.SelectedRows.Count == 0)
      {
        this.textDescription.Lines = null;
        return;
      }

      string description = Config.GetStringValue(typeof(ZalsaNia.Kernel.TX.AddIns.AddInStore), "AddIn.Description." + 
        this.dataGridView.SelectedRows[0].Index.ToString(), "");
      // '|' separates lines in the stored description; for example, "First|Second" is shown as two
      // lines.
      string[] lfs = description.Split('|');
      this.textDescription.Lines = lfs;
    }

    private void pathEditAddInDirectory_UpdatingCurrentError(object sender, UpdatingCurrentErrorEventArgs e)
    {
      // The Add button is enabled only while the edited path points to an existing folder.
      this.buttonAddDirectory.Enabled = this.pathEditAddInDirectory.IsPathExists;
    }

    private void buttonAddDirectory_Click(object sender, System.EventArgs e)
    {
      string p = this.pathEditAddInDirectory.Value;
      // The folder is appended without a duplicate check, and the edit box is then cleared.
      this.listBoxAddInsDirectories.Items.Add(p);
      this.pathEditAddInDirectory.Value = "";
    }

    private void listBoxAddInsDirectories_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Delete)
      {
        if (this.listBoxAddInsDirectories.SelectedIndex == -1)
          return;
        this.listBoxAddInsDirectories.Items.RemoveAt(this.listBoxAddInsDirectories.SelectedIndex);
      }
    }

    private void listBoxAddInsDirectories_MouseUp(object sender, MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Right)
      {
        // The context menu with Remove is shown only while a list item is selected.
        if (this.listBoxAddInsDirectories.SelectedIndex == -1)
          return;

        ZalsaNia.Kernel.WX.ToolStrips.ContextMenuStrip menu = new ZalsaNia.Kernel.WX.ToolStrips.ContextMenuStrip();
        menu.AddMenuItem(((System.Resources.ResourceManager)ZalsaNia.Kernel.WX.Resources.Manager).GetString("Remove"), null
       , new ZalsaNia.Kernel.WX.ToolStrips.ToolStripMenuItem.MenuItemClicked(this.removeMenuItem_Clicked));
        menu.Show(Cursor.Position);
      }
    }

    private void removeMenuItem_Clicked(object inSender)
    {
      // Removes whichever item is selected when the menu item is clicked.
      this.listBoxAddInsDirectories.Items.RemoveAt(this.listBoxAddInsDirectories.SelectedIndex);
    }

    private System.Windows.Forms.DataGridViewTextBoxColumn columnHeaderName;
    private System.Windows.Forms.DataGridViewTextBoxColumn columnHeaderVersion;
    private System.Windows.Forms.DataGridViewTextBoxColumn columnHeaderManufacturer;
    private ZalsaNia.Kernel.WX.Controls.DataGridView dataGridView;
    private ZalsaNia.Kernel.WX.Controls.Label labelDescription;
    private ZalsaNia.Kernel.WX.Controls.TextBox textDescription;
    private System.Windows.Forms.DataGridViewTextBoxColumn columnHeaderLoaded;
    private ZalsaNia.Kernel.WX.Controls.GroupBox groupBoxAddIns;
    private ZalsaNia.Kernel.WX.Controls.GroupBox groupBoxAddInsPaths;
    private ZalsaNia.Kernel.WX.Controls.ListBox listBoxAddInsDirectories;
    private ZalsaNia.Kernel.WX.Controls.Button buttonAddDirectory;
    private ZalsaNia.Kernel.WX.Controls.PathEdit pathEditAddInDirectory;
    private ZalsaNia.Kernel.WX.Controls.Label labelAddInDirectory;
    private System.ComponentModel.Container components = null;

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddInsDialog));
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
      this.dataGridView = new ZalsaNia.Kernel.WX.Controls.DataGridView();
      this.columnHeaderLoaded = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.columnHeaderName = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.columnHeaderVersion = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.columnHeaderManufacturer = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.labelDescription = new ZalsaNia.Kernel.WX.Controls.Label();
      this.textDescription = new ZalsaNia.Kernel.WX.Controls.TextBox();
      this.groupBoxAddIns = new ZalsaNia.Kernel.WX.Controls.GroupBox();
      this.groupBoxAddInsPaths = new ZalsaNia.Kernel.WX.Controls.GroupBox();
      this.listBoxAddInsDirectories = new ZalsaNia.Kernel.WX.Controls.ListBox();
      this.buttonAddDirectory = new ZalsaNia.Kernel.WX.Controls.Button();
      this.pathEditAddInDirectory = new ZalsaNia.Kernel.WX.Controls.PathEdit();
      this.labelAddInDirectory = new ZalsaNia.Kernel.WX.Controls.Label();
      this.groupBoxAddIns.SuspendLayout();
      this.groupBoxAddInsPaths.SuspendLayout();
      this.SuspendLayout();
      // 
      // dataGridView
      // 
      this.dataGridView.AllowUserToAddRows = false;
      this.dataGridView.AllowUserToDeleteRows = false;
      this.dataGridView.AllowUserToResizeRows = false;
      this.dataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
      dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
      dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
      this.dataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
      resources.ApplyResources(this.dataGridView, "dataGridView");
      this.dataGridView.MultiSelect = false;
      this.dataGridView.Name = "dataGridView";
      this.dataGridView.TabIndex = 4;
      this.dataGridView.RequiresValue = false;
      this.dataGridView.RowHeadersVisible = false;
      dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
      this.dataGridView.DefaultCellStyle = dataGridViewCellStyle2;
      this.dataGridView.AllowsUserToSortColumns = false;
      this.dataGridView.SelectionChanged += new System.EventHandler(this.dataGridView_SelectionChanged);
      this.dataGridView.MouseUp += new MouseEventHandler(DataGridView_MouseUp);
      this.dataGridView.KeyDown += new KeyEventHandler(DataGridView_KeyDown);
      // 
      // columnHeaderLoaded
      // 
      this.columnHeaderLoaded.Name = "columnHeaderLoaded";
      this.columnHeaderLoaded.ReadOnly = true;
      resources.ApplyResources(this.columnHeaderLoaded, "columnHeaderLoaded");
      // 
      // columnHeaderName
      // 
      this.columnHeaderName.Name = "columnHeaderName";
      this.columnHeaderName.ReadOnly = true;
      resources.ApplyResources(this.columnHeaderName, "columnHeaderName");
      // 
      // columnHeaderVersion
      // 
      this.columnHeaderVersion.Name = "columnHeaderVersion";
      this.columnHeaderVersion.ReadOnly = true;
      resources.ApplyResources(this.columnHeaderVersion, "columnHeaderVersion");
      // 
      // columnHeaderManufacturer
      // 
      this.columnHeaderManufacturer.Name = "columnHeaderManufacturer";
      this.columnHeaderManufacturer.ReadOnly = true;
      resources.ApplyResources(this.columnHeaderManufacturer, "columnHeaderManufacturer");
      // 
      // labelDescription
      // 
      this.labelDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      resources.ApplyResources(this.labelDescription, "labelDescription");
      this.labelDescription.Name = "labelDescription";
      this.labelDescription.TabIndex = 5;
      // 
      // textDescription
      // 
      this.textDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.textDescription.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
      this.textDescription.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
      resources.ApplyResources(this.textDescription, "textDescription");
      this.textDescription.Name = "textDescription";
      this.textDescription.ReadOnly = true;
      this.textDescription.RequiresValue = false;
      this.textDescription.TabIndex = 6;
      // 
      // groupBoxAddIns
      // 
      this.groupBoxAddIns.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.groupBoxAddIns.Controls.Add(this.textDescription);
      this.groupBoxAddIns.Controls.Add(this.labelDescription);
      this.groupBoxAddIns.Controls.Add(this.dataGridView);
      resources.ApplyResources(this.groupBoxAddIns, "groupBoxAddIns");
      this.groupBoxAddIns.Name = "groupBoxAddIns";
      this.groupBoxAddIns.TabIndex = 7;
      this.groupBoxAddIns.TabStop = false;
      // 
      // groupBoxAddInsPaths
      // 
      this.groupBoxAddInsPaths.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.groupBoxAddInsPaths.Controls.Add(this.listBoxAddInsDirectories);
      this.groupBoxAddInsPaths.Controls.Add(this.buttonAddDirectory);
      this.groupBoxAddInsPaths.Controls.Add(this.pathEditAddInDirectory);
      this.groupBoxAddInsPaths.Controls.Add(this.labelAddInDirectory);
      resources.ApplyResources(this.groupBoxAddInsPaths, "groupBoxAddInsPaths");
      this.groupBoxAddInsPaths.Name = "groupBoxAddInsPaths";
      this.groupBoxAddInsPaths.TabIndex = 8;
      this.groupBoxAddInsPaths.TabStop = false;
      // 
      // listBoxAddInsDirectories
      // 
      this.listBoxAddInsDirectories.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      resources.ApplyResources(this.listBoxAddInsDirectories, "listBoxAddInsDirectories");
      this.listBoxAddInsDirectories.Name = "listBoxAddInsDirectories";
      this.listBoxAddInsDirectories.TabIndex = 12;
      this.listBoxAddInsDirectories.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBoxAddInsDirectories_KeyDown);
      this.listBoxAddInsDirectories.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listBoxAddInsDirectories_MouseUp);
      // 
      // buttonAddDirectory
      // 
      this.buttonAddDirectory.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonAddDirectory.Enabled = false;
      resources.ApplyResources(this.buttonAddDirectory, "buttonAddDirectory");
      this.buttonAddDirectory.Name = "buttonAddDirectory";
      this.buttonAddDirectory.TabIndex = 11;
      this.buttonAddDirectory.Click += new System.EventHandler(this.buttonAddDirectory_Click);
      // 
      // pathEditAddInDirectory
      // 
      this.pathEditAddInDirectory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      resources.ApplyResources(this.pathEditAddInDirectory, "pathEditAddInDirectory");
      this.pathEditAddInDirectory.Name = "pathEditAddInDirectory";
      this.pathEditAddInDirectory.RequiresValue = false;
      this.pathEditAddInDirectory.TabIndex = 10;
      this.pathEditAddInDirectory.IsFolderEdit = true;
      this.pathEditAddInDirectory.UpdatingCurrentError += new ZalsaNia.Kernel.WX.Controls.UpdatingCurrentErrorEventHandler(this.pathEditAddInDirectory_UpdatingCurrentError);
      // 
      // labelAddInDirectory
      // 
      resources.ApplyResources(this.labelAddInDirectory, "labelAddInDirectory");
      this.labelAddInDirectory.Name = "labelAddInDirectory";
      this.labelAddInDirectory.TabIndex = 9;
      // 
      // AddInsDialog
      // 
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.groupBoxAddInsPaths);
      this.Controls.Add(this.groupBoxAddIns);
      this.Name = "AddInsDialog";
      this.groupBoxAddIns.ResumeLayout(false);
      this.groupBoxAddIns.PerformLayout();
      this.groupBoxAddInsPaths.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    protected override void Dispose(bool disposing)
    {
      // components is null unless assigned elsewhere, so it is disposed only when present.
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
  }
}
