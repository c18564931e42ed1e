/*
 * Saves all open PDM projects, then writes the application config and statistics. The command is
 * enabled when any document window holds a dirty document or the current PDM client has open
 * projects. While the save runs, a temporary ObjectActionDone handler records the project-relative
 * path of the first document item whose action is Confirm. It keeps that path in a static field
 * that Invoke clears before and after.
 */
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Protection;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.WX.Documents;
using ZalsaNia.Kernel.WX.Statistics;

namespace ZalsaNia.Kernel.WX.Commands
{
    [Obfuscation(Exclude = true)]
    public sealed class SaveAllCommand : MenuCommand
    {
        /// <summary>
        /// Static, so it is shared by every instance and clone; it is null outside Invoke.
        /// </summary>
        private static string savedFilePath = null;

        public SaveAllCommand()
        {
        }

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

        protected internal override CommandUndoType UndoType => CommandUndoType.None;

        protected override bool ModifiesCurrentDocument => false;

        protected override bool NeedsCurrentDocument => false;

        protected internal override bool CanInvoke
        {
            get
            {
                if (!base.CanInvoke)
                {
                    return false;
                }
                foreach (DocumentWindow documentWindow in Application.DocumentWindows)
                {
                    if (documentWindow != null && documentWindow.Document.IsDirty)
                    {
                        return true;
                    }
                }
                IPdmClient currentPdmClient = PdmClientStore.CurrentPdmClient;
                if (currentPdmClient != null && currentPdmClient.GetOpenProjects().Count > 0)
                {
                    return true;
                }
                return false;
            }
        }

        protected override bool SupportsPdmExplorerMode => true;

        protected override Keys ShortcutKey => Keys.S | Keys.Shift | Keys.Control;

        protected override void Invoke()
        {
            savedFilePath = null;
            if (PdmClientStore.CurrentPdmClient != null)
            {
                // The handler is attached only for the duration of the save; the finally block
                // detaches it even if SaveAllOpenProjects throws.
                PdmClientStore.CurrentPdmClient.ObjectActionDone += CurrentPdmClient_ObjectActionDone;
                try
                {
                    PdmClientStore.CurrentPdmClient.SaveAllOpenProjects();
                }
                finally
                {
                    PdmClientStore.CurrentPdmClient.ObjectActionDone -= CurrentPdmClient_ObjectActionDone;
                }
            }
            // Runs even without a PDM client, so config and statistics are written in every case.
            Kernel.SX.Config.Write();
            StatisticsManager.Write();
            savedFilePath = null;
        }

        /// <summary>
        /// Keeps only the first Confirm action on a document item; later ones return early once
        /// savedFilePath is set.
        /// </summary>
        private void CurrentPdmClient_ObjectActionDone(object sender, PdmObjectActionEventArgs e)
        {
            if (e.action != PdmAction.Confirm || savedFilePath != null)
            {
                return;
            }
            IDocumentItem documentItem = e.PdmObject as IDocumentItem;
            if (documentItem != null)
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.Append(documentItem.GetLocalizedName());
                stringBuilder.Append(documentItem.FileExtension);
                // Prepends each ancestor below the project, e.g. item Part in folder A under
                // folder B gives B\A\Part plus its extension; then "\" and the project name give
                // P\B\A\Part. Without a project the result starts with "\".
                for (INodeObject nodeObject = documentItem.ParentNode; nodeObject != null && nodeObject != documentItem.Project; nodeObject = nodeObject.ParentNode)
                {
                    stringBuilder.Insert(0, '\\');
                    stringBuilder.Insert(0, nodeObject.GetLocalizedName());
                }
                stringBuilder.Insert(0, '\\');
                IProject project = documentItem.Project;
                if (project != null)
                {
                    stringBuilder.Insert(0, project.GetLocalizedName());
                }
                savedFilePath = stringBuilder.ToString();
            }
        }
    }
}
