/*
 * A menu command that asks the PDM client to focus its project tree on a document minor revision.
 * The revision is either fixed at construction, given directly or looked up from a document's
 * MinorRevisionId, or resolved on every CanInvoke and Invoke by GetDocumentMinorRevision. That
 * resolution uses the start page's selected document when that tab is active, and the current
 * document otherwise. CanInvoke hides the command when no revision resolves or its attached
 * document is analyzed-only. Clone copies the fixed revision.
 */
using System.Reflection;
using System.Windows.Forms;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.StartPage;

namespace ZalsaNia.Kernel.WX.Pdm
{
    /// <summary>
    /// Display project tree for document command for PDM.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class ShowInProjectTreeCommand : MenuCommand
    {
        #region Fields

        /// <summary>
        /// Fixed target revision; null means the target is resolved from the UI on each use.
        /// </summary>
        private IDocumentMinorRevision documentMinorRevision;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public ShowInProjectTreeCommand()
            : base()
        { }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ShowInProjectTreeCommand(IDocument inDocument)
            : base()
        {
            // A null document, a missing PDM client, or a failed lookup leaves the field null, and
            // the command then resolves its target from the UI.
            if (inDocument == null)
            {
                return;
            }

            IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;

            if (pdmClient == null)
                return;

            documentMinorRevision = (IDocumentMinorRevision)pdmClient.SearchDocumentMinorRevision(inDocument.MinorRevisionId);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ShowInProjectTreeCommand(IDocumentMinorRevision inDocumentMinorRevision)
        : base()
        {
            documentMinorRevision = inDocumentMinorRevision;
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// Command visibility.
        /// </summary>
        protected internal override bool CanInvoke
        {
            get
            {
                if (!base.CanInvoke)
                {
                    return false;
                }

                // Resolved on every call, so when no revision is fixed, visibility follows the
                // active start page or current document.
                IDocumentMinorRevision docMiRev = GetDocumentMinorRevision();

                if (docMiRev == null)
                {
                    return false;
                }

                // A revision with no attached document still qualifies; only an attached,
                // analyzed-only document blocks the command.
                if (docMiRev.AttachedDocument != null && docMiRev.AttachedDocument.IsAnalyzedOnly)
                {
                    return false;
                }

                return true;
            }
        }

        /// <see cref="Commands.MenuCommand.SupportsPdmExplorerMode"/>
        protected override bool SupportsPdmExplorerMode { get { return true; } }

        /// <see cref="Commands.MenuCommand.ModifiesCurrentDocument"/>
        protected override bool ModifiesCurrentDocument { get { return false; } }

        /// <see cref="Commands.MenuCommand.NeedsCurrentDocument"/>
        protected override bool NeedsCurrentDocument { get { return false; } }

        protected override Keys ShortcutKey
        {
            get
            {
                // Ctrl+T applies only while a document is active; otherwise the base shortcut is
                // kept.
                if (Application.ActiveDocument == null)
                {
                    return base.ShortcutKey;
                }
                return Keys.T | Keys.Control;
            }
        }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Get IDocumentMinorRevision.
        /// </summary>
        private IDocumentMinorRevision GetDocumentMinorRevision()
        {
            IDocumentMinorRevision docMiRev = null;

            if (documentMinorRevision != null)
            {
                docMiRev = documentMinorRevision;
            }
            else
            {
                MinorRevisionId minRevId = null;
                IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;

                // Each missing piece (client, window, vault item, valid revision, current document
                // or its id) makes the method return null instead of throwing.
                if (pdmClient == null)
                {
                    return null;
                }

                if (Application.Window == null)
                    return null;

                StartTabPage startTab = Application.Window.StartPage as StartTabPage;
                // The start page takes precedence when it is active; its selected document is
                // mapped to a vault item whose last valid minor revision is used.
                if (startTab != null && startTab.IsActive)
                {
                    IDocumentItem item = pdmClient.SearchObjectInVault(startTab.SelectedDocument) as IDocumentItem;
                    if (item == null)
                        return null;
                    docMiRev = item.GetLastValidMinorRevision();

                    if (docMiRev == null)
                    {
                        return null;
                    }

                    minRevId = docMiRev.MinorRevisionId;
                }
                else
                {
                    IDocument doc = Application.CurrentDocument;

                    if (doc == null)
                    {
                        return null;
                    }

                    minRevId = doc.MinorRevisionId;
                }

                if (minRevId == null)
                    return null;

                // Both branches end with this lookup by id, so on the start-page path the revision
                // already found is fetched again from the client.
                docMiRev = (IDocumentMinorRevision)pdmClient.SearchDocumentMinorRevision(minRevId);
            }

            return docMiRev;
        }

        /// <summary>
        /// Command invocation.
        /// </summary>
        protected override void Invoke()
        {
            IDocumentMinorRevision docMiRev = GetDocumentMinorRevision();

            if (docMiRev == null)
            {
                return;
            }

            // The client is fetched again after resolution; without one the command ends silently.
            IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;

            if (pdmClient == null)
            {
                return;
            }

            pdmClient.FocusOnMinorRevision(docMiRev);
        }

        /// <summary>
        /// <see cref="Commands.MenuCommand.Clone"/>
        /// </summary>
        public override object Clone()
        {
            ShowInProjectTreeCommand newCommand = base.Clone() as ShowInProjectTreeCommand;
            // The clone shares the fixed revision, or its null, so it resolves its target the same
            // way.
            newCommand.documentMinorRevision = this.documentMinorRevision;
            return newCommand;
        }

        #endregion Methods
    }
}
