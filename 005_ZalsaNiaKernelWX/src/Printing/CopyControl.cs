/*
 * Presents a print copy selector: a count spinner limited to 1 through 1000 and a collate checkbox
 * with a picture that reflects its state. User edits and property sets both flow through the two
 * change handlers, which keep the checkbox and picture in step and then raise CopiesChanged so a
 * host can reread CopyCount and CollateCopies. OnLoad repeats the same syncing once, because the
 * handlers only run when a value changes and the initial state would otherwise not be applied.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.WX.Controls;
using Label = ZalsaNia.Kernel.WX.Controls.Label;
using NumericUpDown = ZalsaNia.Kernel.WX.Controls.NumericUpDown;
using CheckBox = ZalsaNia.Kernel.WX.Controls.CheckBox;
using PictureBox = ZalsaNia.Kernel.WX.Controls.PictureBox;
using Color = System.Drawing.Color;

namespace ZalsaNia.Kernel.WX.Printing
{
  [ToolboxItem(true)]
  [ToolboxBitmap(typeof(System.Windows.Forms.Button))]
  public sealed class CopyControl : UserPane
  {
    #region Static

    /// <summary>
    ///   Image used when the checkbox "Collate" is checked.
    /// </summary>
    private static readonly System.Drawing.Bitmap collateImage = ZalsaNia.Kernel.SX.Drawing.Bitmap.GetBitmap(typeof(CopyControl), "Collate.bmp", ZalsaNia.Kernel.SX.Drawing.Bitmap.Transparency.LightGrey);

    /// <summary>
    ///   Image used when the checkbox "Collate" is not checked.
    /// </summary>
    private static readonly System.Drawing.Bitmap noCollateImage = ZalsaNia.Kernel.SX.Drawing.Bitmap.GetBitmap(typeof(CopyControl), "NoCollate.bmp", ZalsaNia.Kernel.SX.Drawing.Bitmap.Transparency.LightGrey);

    #endregion

    private IContainer components;

    private Label labelCopies;
    private NumericUpDown numericCopies;
    private CheckBox checkBoxCollate;
    private PictureBox pictureBoxCollate;

    /// <summary>
    /// Raised after either the count or the collate state changes, once the dependent controls have
    /// already been updated, so subscribers read consistent values.
    /// </summary>
    [Category("ZalsaNia")]
    [Description("This event is raised when the copy management has been modified.")]
    public event EventHandler CopiesChanged;

    public CopyControl()
    {
      InitializeComponent();
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override Color BackColor
    {
      get => base.BackColor;
      set => base.BackColor = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override Color ForeColor
    {
      get => base.ForeColor;
      set => base.ForeColor = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int CopyCount
    {
      // The spinner holds a decimal, and the cast yields the whole count, for example 3 when it
      // shows 3.
      get => (int) numericCopies.Value;
      // Assigning goes through the spinner, so its change handler runs and CopiesChanged is raised
      // just as for a user edit when the value differs.
      set => numericCopies.Value = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool CollateCopies
    {
      get => checkBoxCollate.Checked;
      // Disabling the checkbox does not clear it, so this can stay true while the count is 1.
      set => checkBoxCollate.Checked = value;
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      InitializePageSetup();
    }

    private void InitializePageSetup()
    {
      // Collating only matters with several copies: a count of 1 disables the checkbox, and 2 or
      // more enables it.
      checkBoxCollate.Enabled = (numericCopies.Value > decimal.One);
      pictureBoxCollate.Image = checkBoxCollate.Checked ? collateImage : noCollateImage;
    }

    private void numericCopies_ValueChanged(object sender, EventArgs e)
    {
      checkBoxCollate.Enabled = (numericCopies.Value > decimal.One);
      OnCopiesChanged(EventArgs.Empty);
    }

    private void checkBoxCollate_CheckedChanged(object sender, EventArgs e)
    {
      pictureBoxCollate.Image = checkBoxCollate.Checked ? collateImage : noCollateImage;
      OnCopiesChanged(EventArgs.Empty);
    }

    /// <summary>
    /// The null check lets the control work with no subscribers.
    /// </summary>
    private void OnCopiesChanged(EventArgs e) => CopiesChanged?.Invoke(this, e);

    #region Windows Form Designer generated code

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(CopyControl));
      labelCopies = new Label();
      numericCopies = new NumericUpDown();
      checkBoxCollate = new CheckBox();
      pictureBoxCollate = new PictureBox();
      ((ISupportInitialize)(numericCopies)).BeginInit();
      ((ISupportInitialize)(pictureBoxCollate)).BeginInit();
      SuspendLayout();
      // 
      // labelCopies
      // 
      labelCopies.Dock = DockStyle.Bottom;
      resources.ApplyResources(labelCopies, "labelCopies");
      labelCopies.Name = "labelCopies";
      labelCopies.TabIndex = 0;
      labelCopies.TabStop = true;
      // 
      // numericCopies
      // 
      resources.ApplyResources(numericCopies, "numericCopies");
      numericCopies.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
      numericCopies.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      numericCopies.Name = "numericCopies";
      numericCopies.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      numericCopies.ValueChanged += new EventHandler(numericCopies_ValueChanged);
      // 
      // checkBoxCollate
      // 
      resources.ApplyResources(checkBoxCollate, "checkBoxCollate");
      checkBoxCollate.Dock = DockStyle.Bottom;
      checkBoxCollate.Name = "checkBoxCollate";
      checkBoxCollate.TabIndex = 2;
      checkBoxCollate.CheckedChanged += new EventHandler(checkBoxCollate_CheckedChanged);
      // 
      // pictureBoxCollate
      // 
      pictureBoxCollate.Dock = DockStyle.Bottom;
      resources.ApplyResources(pictureBoxCollate, "pictureBoxCollate");
      pictureBoxCollate.Name = "pictureBoxCollate";
      pictureBoxCollate.TabIndex = 3;
      pictureBoxCollate.TabStop = false;
      pictureBoxCollate.UsesTransparency = false;
      // 
      // CopyControl
      // 
      Controls.Add(labelCopies);
      Controls.Add(numericCopies);
      Controls.Add(checkBoxCollate);
      Controls.Add(pictureBoxCollate);
      Name = "CopyControl";
      resources.ApplyResources(this, "$this");
      ((ISupportInitialize)(numericCopies)).EndInit();
      ((ISupportInitialize)(pictureBoxCollate)).EndInit();
      ResumeLayout(false);
      PerformLayout();
    }
    #endregion
  }
}
