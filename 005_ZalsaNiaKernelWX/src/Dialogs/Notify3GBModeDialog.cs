using System.Reflection;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;

namespace ZalsaNia.Kernel.WX.Dialogs
{
  /// <summary>
  /// Dialog box to notify that ZalsaNia is not running in 3GB memory mode.
  /// </summary>
  [ToolboxItem(false), Obfuscation(Exclude = true)]
  internal sealed class Notify3GBModeDialog : DialogBox
  {
    #region Fields

    private Controls.Label labelMsg;
    private Controls.CheckBox hideAtStartup;

    #endregion Fields
    #region Structors

    public Notify3GBModeDialog(Commands.Command inCommand) : base(inCommand)
    {
      InitializeComponent();
    }

    #endregion Constructors
    #region OnCheckSettingsXXX Methods

    /// <summary>
    /// Checking the box before accepting stores true, so the check counts as done and the warning
    /// is hidden at later startups.
    /// </summary>
    protected override void OnAccepted(EventArgs e)
    {
      base.OnAccepted(e);
      Config.SetBoolValue(typeof(Application), "3GBVirtualMemoryCheckDone", hideAtStartup.Checked);
      // Written straight away so the choice is kept even if the application later fails to save
      // settings.
      Config.Write();
    }

    #endregion OnCheckSettingsXXX Methods

    #region InitializeComponent

    /// <summary>
    /// Required method for Designer support.
    /// Do not modify this method using the code editor,
    /// or it may get oxided.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Notify3GBModeDialog));
      labelMsg = new ZalsaNia.Kernel.WX.Controls.Label();
      hideAtStartup = new ZalsaNia.Kernel.WX.Controls.CheckBox();
      this.SuspendLayout();
      // labelMsg ( set separately here and updates Bounds)
      labelMsg.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      resources.ApplyResources(this.labelMsg, "labelMsg");
      this.labelMsg.MinimumSize = new System.Drawing.Size(0, 16);
      this.labelMsg.Name = "labelMsg";
      this.labelMsg.TabIndex = 25;
      // hideAtStartup ( Set here the size and text value and updates Bounds.)
      this.hideAtStartup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      resources.ApplyResources(this.hideAtStartup, "hideAtStartup");
      this.hideAtStartup.ForeColor = System.Drawing.SystemColors.ControlText;
      this.hideAtStartup.MinimumSize = new System.Drawing.Size(0, 18);
      this.hideAtStartup.Name = "hideAtStartup";
      this.hideAtStartup.PresetsValue = false;
      this.hideAtStartup.TabIndex = 20;

      // this sets the size and the text, in the opposite case the button is not seen
      resources.ApplyResources(this, "$this");
      // Notify3GBModeDialog
      this.Controls.Add(labelMsg);
      this.Controls.Add(hideAtStartup);
      this.IsCancelButtonVisible = false;
      this.Name = "Notify3GBModeDialog";
      this.ResumeLayout(false);
    }
    #endregion InitializeComponent
  }
}
