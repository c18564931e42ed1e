namespace ZalsaNia.Kernel.WX.Commands
{
  partial class DocumentationChoiceDialog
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
      if(disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DocumentationChoiceDialog));
      this.labelChoose = new ZalsaNia.Kernel.WX.Controls.Label();
      this.listBoxDocumentations = new ZalsaNia.Kernel.WX.Controls.ListBox();
      this.checkBoxAlways = new ZalsaNia.Kernel.WX.Controls.CheckBox();
      this.SuspendLayout();
      // 
      // labelChoose
      // 
      resources.ApplyResources(this.labelChoose, "labelChoose");
      this.labelChoose.Name = "labelChoose";
      this.labelChoose.TabIndex = 0;
      // 
      // listBoxDocumentations
      // 
      resources.ApplyResources(this.listBoxDocumentations, "listBoxDocumentations");
      this.listBoxDocumentations.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.listBoxDocumentations.Name = "listBoxDocumentations";
      this.listBoxDocumentations.TabIndex = 1;
      // 
      // checkBoxAlways
      // 
      resources.ApplyResources(this.checkBoxAlways, "checkBoxAlways");
      this.checkBoxAlways.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.checkBoxAlways.Name = "checkBoxAlways";
      this.checkBoxAlways.PresetsValue = false;
      this.checkBoxAlways.TabIndex = 2;
      // 
      // DocumentationChoiceDialog
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.checkBoxAlways);
      this.Controls.Add(this.listBoxDocumentations);
      this.Controls.Add(this.labelChoose);
      this.IsCancelButtonVisible = false;
      this.IsHelpButtonVisible = false;
      this.Name = "DocumentationChoiceDialog";
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private Controls.Label labelChoose;
    private Controls.ListBox listBoxDocumentations;
    private Controls.CheckBox checkBoxAlways;
  }
}
