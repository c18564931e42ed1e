/*
 * A menu command that checks a document into the PDM vault. The document is either the one given
 * at construction or, when none was given, the application's current document. CanInvoke requires
 * the base checks to pass, the PDM client to be visible, the document not to be analyzed-only, a
 * matching document item in the vault, and that item to report NeedsCheckIn. When DataExchange is
 * licensed without HD3D_Build, the item must also be external and must not sit in a read-only
 * project. Invoke repeats the lookup and calls CheckIn, and Clone carries the bound document over
 * to the copy.
 */
using System.Reflection;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Protection;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.WX.Commands;

namespace ZalsaNia.Kernel.WX.Pdm
{
    /// <summary>
    /// CheckIn current document command for PDM.
    /// </summary>
    [Obfuscation(Exclude = true)]
    internal class CheckInCurrentDocumentCommand : MenuCommand
    {
        #region Fields

        /// <summary>
        /// Document bound at construction; null means the command follows
        /// Application.CurrentDocument. Invoke stores the current document here on first use, so
        /// later invocations of the same instance keep targeting that document.
        /// </summary>
        private IDocument document;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public CheckInCurrentDocumentCommand()
            : base()
        { }

        /// <summary>
        /// Constructor.
        /// </summary>
        public CheckInCurrentDocumentCommand(IDocument inDocument)
            : base()
        {
            document = inDocument;
        }
        #endregion Constructors

        #region Properties

        /// <see cref="Commands.MenuCommand.ModifiesCurrentDocument"/>
        protected override bool ModifiesCurrentDocument { get { return false; } }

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

                if (!PdmClientStore.CurrentPdmClient.IsPdmVisible)
                {
                    return false;
                }

                // Stops when there is neither a bound nor a current document, so the doc chosen
                // below is never null when it reaches SearchDocumentItem.
                if (document == null && Application.CurrentDocument == null)
                {
                    return false;
                }

                IDocument doc = document != null ? document : Application.CurrentDocument;

                if (doc != null && doc.IsAnalyzedOnly)
                {
                    return false;
                }

                IDocumentItem documentItem = (IDocumentItem)PdmClientStore.CurrentPdmClient.SearchDocumentItem(doc);
                if (documentItem == null)
                {
                    return false;
                }

                // With DataExchange licensed but not HD3D_Build, only external items in projects
                // that are not read-only qualify. With both licenses, or without DataExchange,
                // this block is skipped entirely.
                if (LicenseManager.IsValid(LicenseModule.DataExchange) && !LicenseManager.IsValid(LicenseModule.HD3D_Build))
                {
                    if (!documentItem.IsExternal)
                    {
                        return false;
                    }

                    IProject projectItem = documentItem.ParentNode as IProject;

                    if (projectItem != null && projectItem.ObjectState == PdmClientSideObjectState.ReadOnly)
                    {
                        return false;
                    }
                }

                // Final gate: even an external item in a writable project returns false unless the
                // vault item itself reports NeedsCheckIn.
                return documentItem.NeedsCheckIn;
            }
        }

        /// <see cref="Commands.MenuCommand.SupportsPdmExplorerMode"/>
        protected override bool SupportsPdmExplorerMode { get { return true; } }
        /// <summary>
        /// Retrieves the required license modules to check before displaying commands.
        /// </summary>
        /// <param name="outModules">The required license modules.</param>
        protected override void GetRequiredLicenseModules(out LicenseModule[] outModules)
        {
            // In Client mode both HD3D_Build and DataExchange are required; in every other client
            // mode DataExchange alone is required.
            if (PdmClientStore.ClientMode == PdmClientMode.Client)
            {
                outModules = new[] { LicenseModule.HD3D_Build, LicenseModule.DataExchange };
                return;
            }
            outModules = new[] { LicenseModule.DataExchange };
        }

        protected override Keys ShortcutKey
        {
            get
            {
                return Keys.I | Keys.Control;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Command invocation.
        /// </summary>
        protected override void Invoke()
        {
            // Falls back to the current document and keeps it in the field, so any later Invoke on
            // this instance reuses it even if the current document changes.
            if (document == null)
                document = Application.CurrentDocument;

            if (document == null)
                return;

            IPdmClient client = PdmClientStore.CurrentPdmClient;

            IDocumentItem document_item = client.SearchDocumentItem(document) as IDocumentItem;

            if (document_item == null)
                return;

            // NeedsCheckIn is tested again here, so CheckIn is only called for an item that still
            // reports it at invocation time.
            if (document_item.NeedsCheckIn)
            {
                PdmClientStore.CurrentPdmClient.CheckIn(document_item, true, true, true);
            }
        }

        /// <summary>
        /// <see cref="Commands.MenuCommand.Clone"/>
        /// </summary>
        public override object Clone()
        {
            CheckInCurrentDocumentCommand newCommand = base.Clone() as CheckInCurrentDocumentCommand;
            // Copies the bound document reference, so the clone targets the same document; a null
            // field stays null and the clone keeps following the current document.
            newCommand.document = this.document;
            return newCommand;
        }

        #endregion Methods
    }
}
