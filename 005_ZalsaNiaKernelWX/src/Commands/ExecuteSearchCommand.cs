/*
 * Menu command that runs a PDM search for a document revision given through MinorRevisionIdString.
 * Setting that string parses it, looks up the document item through the current PDM client, and
 * stores the item's last valid minor revision. CanInvoke and Invoke then require that stored id, a
 * client that is not the dummy client, and the object being found in the vault. An optional Icon
 * replaces the base bitmap.
 */
using System.Resources;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.WX.Menus;

namespace ZalsaNia.Kernel.WX.Commands
{
    internal sealed class ExecuteSearchCommand : MenuCommand
    {
        string name;
        string minorRevisionIdString;
        MinorRevisionId minorRevisionId;
        System.Drawing.Bitmap icon;

        #region Constructor

        public ExecuteSearchCommand() : base()
        {
        }

        #endregion Constructor

        #region Fields

        public override string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        public string MinorRevisionIdString
        {
            get
            {
                return this.minorRevisionIdString;
            }
            set
            {
                // The raw string is always kept. minorRevisionId is assigned only when the client
                // is real, the string parses to a non-empty id, and its ObjectId finds a document
                // item. The stored id is that item's last valid minor revision, which need not be
                // the revision named in the string.
                this.minorRevisionIdString = value;

                if (!string.IsNullOrEmpty(this.minorRevisionIdString))
                {
                    IPdmClient currentPdmClient = PdmClientStore.CurrentPdmClient;
                    if (currentPdmClient == null || currentPdmClient is PdmDummyClient)
                    { return; }

                    MinorRevisionId minorRevisionId = MinorRevisionId.ParseIdentifyingString(this.minorRevisionIdString);
                    if (minorRevisionId.IsEmpty)
                    { return; }

                    IDocumentItem documentItem = currentPdmClient.SearchDocumentItem(minorRevisionId.ObjectId);
                    if (documentItem == null)
                    { return; }

                    this.minorRevisionId = documentItem.GetLastValidMinorRevision().MinorRevisionId;
                }
            }
        }

        public System.Drawing.Bitmap Icon
        {
            get
            {
                return this.icon;
            }
            set
            {
                this.icon = value;
            }
        }

        #endregion Fields

        #region Methods
        internal protected override bool CanInvoke
        {
            get
            {
                // Enabled only when the base allows it, a resolved id exists, the client is real,
                // and the object is found in the vault.
                if (!base.CanInvoke)
                { return false; }

                if (this.minorRevisionId == null || minorRevisionId.IsEmpty)
                { return false; }

                IPdmClient currentPdmClient = PdmClientStore.CurrentPdmClient;
                if (currentPdmClient == null || currentPdmClient is PdmDummyClient)
                { return false; }

                return currentPdmClient.SearchObjectInVault(this.minorRevisionId.ObjectId) != null;
            }
        }

        /// <summary>
        /// Returns true, marking the command as hidden whenever CanInvoke is false.
        /// </summary>
        internal protected override bool IsHiddenWhenDisabled { get { return true; } }

        protected override bool ModifiesCurrentDocument { get { return false; } }

        protected override bool NeedsCurrentDocument { get { return false; } }

        protected override void Invoke()
        {
            IPdmClient currentPdmClient = PdmClientStore.CurrentPdmClient;

            if (currentPdmClient == null || currentPdmClient is PdmDummyClient)
            { return; }

            // Invoke repeats every CanInvoke check except the base one and returns silently if any
            // check fails.
            if (this.minorRevisionId == null || minorRevisionId.IsEmpty)
            { return; }

            //In read-only, it should not do something
            if (currentPdmClient.SearchObjectInVault(this.minorRevisionId.ObjectId) == null)
            { return; }

            currentPdmClient.ExecuteSearch(this.minorRevisionId);
        }

        public override object Clone()
        {
            ExecuteSearchCommand clone = base.Clone() as ExecuteSearchCommand;
            // Assigning through the property rather than the field makes the clone run the lookup
            // again and resolve its own id.
            clone.MinorRevisionIdString = this.minorRevisionIdString;
            return clone;
        }

        public override System.Drawing.Bitmap GetBitmap(System.Drawing.Size inDesiredSize)
        {
            if (this.icon != null)
            {
                // On a size mismatch, such as a 32x32 icon requested at 16x16, each call returns a
                // new scaled bitmap. When the sizes match, the stored icon instance itself is
                // returned.
                if (this.icon.Size != inDesiredSize)
                {
                    return new System.Drawing.Bitmap(this.icon, inDesiredSize);
                }
                else
                {
                    return this.icon;
                }
            }

            return base.GetBitmap(inDesiredSize);
        }
        #endregion Methods
    }
}
