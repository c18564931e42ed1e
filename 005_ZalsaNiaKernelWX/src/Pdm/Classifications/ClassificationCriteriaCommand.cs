/*
 * Menu command that opens the classification criteria dialog on the criteria held by a search
 * definition control. It writes the edited criteria back to that control only when the dialog
 * closes with OK. Its overridden flags let it run with no current or active document, also in PDM
 * explorer mode, and report that it leaves the document unchanged.
 */
using System.Windows.Forms;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Pdm.Search.Definition;

namespace ZalsaNia.Kernel.WX.Pdm.Classifications
{
  [global::System.Reflection.Obfuscation(Exclude = true)]  
  internal class ClassificationCriteriaCommand : MenuCommand
  {
    private SearchDefinitionControl searchDefinitionControl;

    public ClassificationCriteriaCommand (SearchDefinitionControl inSearchDefinitionControl)
    {
      this.searchDefinitionControl = inSearchDefinitionControl;
    }

    protected override bool ModifiesCurrentDocument
    {
      get
      {
        return false;
      }
    }

    protected override bool SupportsPdmExplorerMode
    {
      get
      {
        return true;
      }
    }

    protected override bool NeedsCurrentDocument
    {
      get
      {
        return false;
      }
    }

    protected override bool NeedsActiveDocumentWindow
    {
      get
      {
        return false;
      }
    }

    protected override bool MustCurrentDocumentBeActive
    {
      get
      {
        return false;
      }
    }

    protected override void Invoke ()
    {
      // A command built with a null control has nothing to edit, so invoking it does nothing.
      if (this.searchDefinitionControl == null)
        return;

      ClassificationCriteriaDialog dialog = new ClassificationCriteriaDialog (this);
      dialog.ClassificationCriteria = this.searchDefinitionControl.ClassificationCriteria;
      if (dialog.ShowDialog () == DialogResult.OK)
        this.searchDefinitionControl.ClassificationCriteria = dialog.ClassificationCriteria;
    }
  }
}
