/*
 * A PDM command that undoes the check-out of the PDM objects given at construction by passing that
 * list to the current client's UndoCheckOut. CanInvoke allows it only when the base checks pass
 * and no object is in a read-only project that forbids modification. In Explorer client mode,
 * every document item in the list must also be external.
 */
using System.Collections.Generic;
using System.Reflection;
using ZalsaNia.Kernel.TX.Pdm;

namespace ZalsaNia.Kernel.WX.Pdm
{
    /// <summary>
    /// Undo check out command for PDM.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class UndoCheckOutCommand : PdmCommandBase
    {
        #region Fields

        /// <summary>
        /// Objects handed to UndoCheckOut; the list is stored as given at construction.
        /// </summary>
        private SX.Collections.Generic.List<IPdmObject> pdmObjects;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public UndoCheckOutCommand(SX.Collections.Generic.List<IPdmObject> inPdmObjects)
        {
            pdmObjects = inPdmObjects;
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

                // A single failing object disables the command for the whole list, while an empty
                // list passes. For example, in Explorer mode a two-item list whose second item is
                // a non-external document item returns false.
                foreach (IPdmObject _pdmObject in pdmObjects)
                {
                    if (_pdmObject.IsInReadOnlyProjectAndModificationNotAllowed)
                    {
                        return false;
                    }
                    IDocumentItem documentItem = _pdmObject as IDocumentItem;
                    if (documentItem != null && PdmClientStore.ClientMode == PdmClientMode.Explorer && !documentItem.IsExternal)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <see cref="Commands.MenuCommand.NeedsCurrentDocument"/>
        protected override bool NeedsCurrentDocument { get { return false; } }

        /// <see cref="Commands.MenuCommand.ModifiesCurrentDocument"/>
        protected override bool ModifiesCurrentDocument { get { return false; } }

        /// <see cref="Commands.MenuCommand.SupportsPdmExplorerMode"/>
        protected override bool SupportsPdmExplorerMode { get { return true; } }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Command invocation.
        /// </summary>
        protected override void Invoke()
        {
            IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
            // The stored list and a true flag go to the client unchanged.
            pdmClient.UndoCheckOut(pdmObjects, true);
        }

        #endregion Methods
    }
}
