/*
 * Saves a document through its managing PDM, either the current document or one fixed at
 * construction. The parameterless constructor makes a command that reports it modifies the current
 * document, while the document-bound one does not. CanInvoke and Invoke use the bound document
 * when one is set, else Application.CurrentDocument. Clone carries the bound document over to the
 * copy.
 */
using System;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Protection;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.WX.Statistics;

namespace ZalsaNia.Kernel.WX.Commands
{
    [Obfuscation(Exclude = true)]
    public sealed class SaveCommand : MenuCommand
    {
        /// <summary>
        /// Null until bound by the constructor or assigned by the first Invoke.
        /// </summary>
        private IDocument document = null;

        private bool modifiesCurrentDocument = false;

        protected override bool NeedsActiveDocumentWindow => false;

        protected override bool ModifiesCurrentDocument => modifiesCurrentDocument;

        protected internal override CommandUndoType UndoType => CommandUndoType.None;

        /// <summary>
        /// Uses the first module in LicenseManager.RequiredModules, or None when the list is empty.
        /// </summary>
        protected override LicenseModule RequiredLicenseModule
        {
            get
            {
                if (LicenseManager.RequiredModules.Count > 0)
                {
                    return (LicenseModule)LicenseManager.RequiredModules[0];
                }
                return LicenseModule.None;
            }
        }

        protected internal override bool CanInvoke
        {
            get
            {
                if (!base.CanInvoke)
                {
                    return false;
                }
                // Disabled when there is no target document or the target is read-only or
                // analysis-only.
                IDocument currentDocument = ((document != null) ? document : Application.CurrentDocument);
                if (currentDocument == null || currentDocument.IsReadOnly || currentDocument.IsAnalyzedOnly)
                {
                    return false;
                }
                return true;
            }
        }

        protected override Keys ShortcutKey => Keys.S | Keys.Control;

        public SaveCommand()
        {
            modifiesCurrentDocument = true;
        }

        public SaveCommand(IDocument inDocument)
        {
            document = inDocument;
        }

        protected override void Invoke()
        {
            // With no bound document the current one is taken and stored in the field, so a later
            // Invoke on the same instance takes the latest-minor-revision branch.
            if (document == null)
            {
                document = Application.CurrentDocument;
            }
            else
            {
                document = document.ManagingPdm.GetLatestMinorRevisionDocument(document);
            }
            // A document with an empty name is not saved.
            if (document.Name.IsEmpty)
            {
                return;
            }
            // EnsureIsDirty may return a different document instance, so the field is replaced
            // with its result before saving.
            if (!document.IsDirty)
            {
                document = document.EnsureIsDirty();
            }
            // Only PDM-managed documents can be saved; any other document throws.
            if (document.IsManagedByPdm)
            {
                document.ManagingPdm.SaveDocument(document, false);
            }
            else
            {
                throw new Exception("No more supported.");
            }
            StatisticsManager.Write();
        }

        private static string GetDocumentPath(IDocument inDocument)
        {
            if (inDocument != null)
            {
                try
                {
                    StringBuilder stringBuilder = new StringBuilder();
                    IPdmClient currentPdmClient = PdmClientStore.CurrentPdmClient;
                    stringBuilder.Append(inDocument.ToString());
                    if (currentPdmClient != null)
                    {
                        IDocumentItem documentItem = currentPdmClient.SearchDocumentItem(inDocument);
                        if (documentItem != null)
                        {
                            for (INodeObject nodeObject = documentItem.ParentNode; nodeObject != null && nodeObject != documentItem.Project; nodeObject = nodeObject.ParentNode)
                            {
                                stringBuilder.Insert(0, '\\');
                                stringBuilder.Insert(0, nodeObject.GetLocalizedName());
                            }
                        }
                        stringBuilder.Insert(0, '\\');
                        IProject project = currentPdmClient.GetProject(inDocument);
                        if (project != null)
                        {
                            stringBuilder.Insert(0, project.GetLocalizedName());
                        }
                    }
                    return stringBuilder.ToString();
                }
                catch
                {
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Copies the bound document reference onto the clone that base.Clone returns.
        /// </summary>
        public override object Clone()
        {
            SaveCommand saveCommand = base.Clone() as SaveCommand;
            saveCommand.document = document;
            return saveCommand;
        }
    }
}
