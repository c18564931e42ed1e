using System;
using System.ComponentModel;
using System.Windows.Forms;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.TX.Properties.Conditions;
using ZalsaNia.Kernel.WX.Commands;

namespace ZalsaNia.Kernel.WX.Properties
{
  [ToolboxItem(false)]
  [System.Reflection.Obfuscation(Exclude = true)]
  public sealed class PropertyDefinitionDialog : Dialogs.DialogBox
  {
    private ZalsaNia.Kernel.WX.Controls.Label labelProperty;

    private PropertyDefinitionTreeView treeView;

    private Gun propertyDefinitionIdentifier = Gun.Empty;

    public PropertyDefinitionDialog(Command inCommand, List<IPropertyDefinition> inAvailablePropertyDefinitions)
      : base(inCommand)
    {
      InitializeComponent();

      treeView.SetAvailablePropertyDefinitions(inAvailablePropertyDefinitions);
    }

    public IPropertyDefinition PropertyDefinition
    {
      get
      {
        return treeView.SelectedPropertyDefinition;
      }
      set
      {
        treeView.SelectedPropertyDefinition = value;
      }
    }

    public Gun PropertyDefinitionIdentifier
    {
      get
      {
        if (treeView.SelectedPropertyDefinition != null)
          return treeView.SelectedPropertyDefinition.Id;
        else
          return treeView.SelectedPropertyDefinitionIdentifier;
      }
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      AddEventSubscriptions();
    }

    public override bool CanAccept(out string outError)
    {
      if (!base.CanAccept(out outError))
        return false;

      return !PropertyDefinitionIdentifier.IsEmpty;
    }

    protected override void OnAccepted(EventArgs e)
    {
      base.OnAccepted(e);

      propertyDefinitionIdentifier = PropertyDefinitionIdentifier;

      RemoveEventSubscriptions();
    }

    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);

      ResizeControls();
    }

    private void ResizeControls()
    {
      treeView.Height = this.Height - 50;
    }

    private void AddEventSubscriptions()
    {
      treeView.AfterSelect += new TreeViewEventHandler(treeView_AfterSelect);
      treeView.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(treeView_NodeMouseDoubleClick);
    }

    private void RemoveEventSubscriptions()
    {
      treeView.AfterSelect -= new TreeViewEventHandler(treeView_AfterSelect);
      treeView.NodeMouseDoubleClick -= new TreeNodeMouseClickEventHandler(treeView_NodeMouseDoubleClick);
    }

    private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
    {
      PropertyDefinition = treeView.SelectedPropertyDefinition;
    }

    private void treeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
    {
      NotifyAccept();
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertyDefinitionDialog));
      this.labelProperty = new ZalsaNia.Kernel.WX.Controls.Label();
      this.treeView = new PropertyDefinitionTreeView();
      this.SuspendLayout();
      // 
      // labelProperty
      // 
      this.labelProperty.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      resources.ApplyResources(this.labelProperty, "labelProperty");
      this.labelProperty.Name = "labelProperty";
      this.labelProperty.TabIndex = 0;
      // 
      // treeView
      // 
      this.treeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                  | System.Windows.Forms.AnchorStyles.Left) 
                  | System.Windows.Forms.AnchorStyles.Right)));
      resources.ApplyResources(this.treeView, "treeView");
      this.treeView.Name = "treeView";
      this.treeView.TabIndex = 1;
      // 
      // PropertyDefinitionDialog
      // 
      this.Controls.Add(this.labelProperty);
      this.Controls.Add(this.treeView);
      this.Name = "PropertyDefinitionDialog";
      resources.ApplyResources(this, "$this");
      this.ResumeLayout(false);
    }
  }
}
