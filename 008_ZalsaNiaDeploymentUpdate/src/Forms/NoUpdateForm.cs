/*
 * Tells the user that no update is available and adds the access level to the message when it is
 * not Admin. Its Options button opens a dialog, and if that dialog asks for a restart, this form
 * sets Program.Restart and closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Deployment.TX;
using ZalsaNia.Deployment.Update.Updates;

namespace ZalsaNia.Deployment.Update.Forms
{
  /// <summary>
  /// NoUpdateForm class
  /// </summary>
  internal class NoUpdateForm : BaseForm
  {
    #region fields
    /// <summary>
    /// Required designer variable
    /// </summary>
    private System.ComponentModel.IContainer components;

    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Button buttonOk;
    private System.Windows.Forms.Button buttonOptions;

    #endregion
    #region constructors

    /// <summary>
    /// Constructor
    /// </summary>
    public NoUpdateForm()
    {
      this.InitializeComponent();

      // set colors
      buttonOk.ForeColor = TextColor;
      buttonOptions.ForeColor = TextColor;

      this.Icon = BaseForm.GetIcon();

      // For any level other than Admin, its name is appended in brackets after the designer text.
      if (UpdateManager.UserAccessLevel != AccessLevel.Admin)
        label1.Text += @" (Access level: " + UpdateManager.UserAccessLevel.ToString() + @")";

      label1.ForeColor = TextColor;
    }

    #endregion
    /// <summary>
    /// Releases the designer components container together with the form.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (this.components != null)
        {
          this.components.Dispose();
        }
      }
      base.Dispose(disposing);
    }
    #region events

    private void closeButton_Click(object sender, EventArgs e)
    {
      Close();
    }

    private void buttonOptions_Click(object sender, EventArgs e)
    {
      OptionsForm lOptionsForm = new OptionsForm();
      lOptionsForm.StartPosition = FormStartPosition.CenterScreen;

      lOptionsForm.ShowDialog();

      // When the options require a restart, the flag is handed to Program and this form closes.
      if (lOptionsForm.Restart)
      {
        Program.Restart = true;
        Close();
      }
    }

    #endregion

    #region Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NoUpdateForm));
      this.label1 = new System.Windows.Forms.Label();
      this.buttonOk = new System.Windows.Forms.Button();
      this.buttonOptions = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.BackColor = System.Drawing.Color.Transparent;
      this.label1.Name = "label1";
      // 
      // buttonOk
      // 
      resources.ApplyResources(this.buttonOk, "buttonOk");
      this.buttonOk.Name = "buttonOk";
      this.buttonOk.UseVisualStyleBackColor = true;
      this.buttonOk.Click += new System.EventHandler(this.closeButton_Click);
      // 
      // buttonOptions
      // 
      resources.ApplyResources(this.buttonOptions, "buttonOptions");
      this.buttonOptions.Name = "buttonOptions";
      this.buttonOptions.UseVisualStyleBackColor = true;
      this.buttonOptions.Click += new System.EventHandler(this.buttonOptions_Click);
      // 
      // NoUpdateForm
      // 
      this.AcceptButton = this.buttonOk;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.buttonOptions);
      this.Controls.Add(this.buttonOk);
      this.Controls.Add(this.label1);
      this.Name = "NoUpdateForm";
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion Designer generated code

  }
}
