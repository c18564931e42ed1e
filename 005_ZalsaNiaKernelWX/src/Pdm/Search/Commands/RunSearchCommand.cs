using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Menus;
using ZalsaNia.Kernel.WX.Properties;
namespace ZalsaNia.Kernel.WX.Pdm.Search.Commands
{
    /// <summary>
    /// Run a saved search
    /// </summary>
    [System.Reflection.Obfuscation(Exclude=true)]
    public abstract class RunSearchCommand:MenuCommand
    {
        /// <summary>
        /// Gets document identifier used to launch search
        /// </summary>
        public abstract string GetSearchDocumentIdentifier();

        /// <summary>
        /// Constructor 
        /// </summary>
        public RunSearchCommand()
        {
        }

        /// <summary>
        /// Gets a value indicating whether this command needs a current document.
        /// </summary>
        /// <returns>False in this case.</returns>
        protected override bool NeedsCurrentDocument
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this command needs an active document window.
        /// </summary>
        /// <returns>False in this case.</returns>
        protected override bool NeedsActiveDocumentWindow
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this command modifies the current document.
        /// </summary>
        /// <returns>False in this case.</returns>
        protected override bool ModifiesCurrentDocument
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the type of undo applied after command invocation, if any.
        /// </summary>
        /// <returns>End undo sequence type.</returns>
        protected internal override CommandUndoType UndoType
        {
            get { return CommandUndoType.EndUndoSequence; }
        }

        /// <summary>
        /// Gets a value indicating whether this command can be invoked.
        /// </summary>
        protected internal override bool CanInvoke
        {
            get
            {
                // Adds no condition of its own, so availability is the same as the base command's.
                if(!  base.CanInvoke)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating what context groups this command supports.
        /// </summary>
        protected internal override ContextGroup SupportedContextGroups
        {
            get { return ContextGroup.Cad | ContextGroup.Cam; }
        }

        /// <summary>
        /// Gets a value indicating whether this command supports Analysis-only mode.
        /// </summary>
        protected internal override bool SupportsAnalysisOnlyMode
        {
            get { return true; }
        }

        /// <summary>
        /// Calls this command.
        /// </summary>
        protected override void Invoke()
        {
            // The base invocation runs before the vault lookup, so its setup happens even when no
            // search ends up being executed.
            base.Invoke();
            // The result is cast with "as", so an identifier that finds nothing, or finds an item
            // that is not a document, ends the command silently.
            IDocumentItem document = PdmClientStore.CurrentPdmClient.SearchObjectInVault(GetSearchDocumentIdentifier()) as IDocumentItem;
            if (document != null)
            {
                // Only the last valid minor revision is run; a document without one is skipped
                // without any message.
                IDocumentMinorRevision view = document.GetLastValidMinorRevision();
                if (view != null)
                {
                    // The search is run by minor revision identifier, not by the document
                    // identifier returned from GetSearchDocumentIdentifier.
                    PdmClientStore.CurrentPdmClient.ExecuteSearch(view.MinorRevisionId);
                }
            }
        }
    }
}
