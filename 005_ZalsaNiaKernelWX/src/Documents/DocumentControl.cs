/*
 * Generic base for list-style controls that hold document values. It keeps a ListWithEvents of
 * values and mirrors it into the visible control through the abstract InsertInControl and
 * RemoveAtInControl hooks. UpdateDocuments calls GetDocuments, which gathers minor revision ids in
 * one of two ways: from the open DocumentStore in the VisibleDocuments and StoreDocuments modes,
 * or from a PDM search in the project modes. Each id passes through InsertSorted, which keeps at
 * most one entry per major revision and places values by name, using this control as the
 * IComparer. Each insertion then raises documents_Inserted, which labels the new entry; when other
 * entries are revisions of the same item, it adds the major revision text to all of them. Derived
 * classes supply the empty test and the mapping between values and MinorRevisionId.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.TX.Properties.Conditions;
using ZalsaNia.Kernel.TX.Undo;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Pdm.Tree;

namespace ZalsaNia.Kernel.WX.Documents
{
    /// <summary>
    /// Abstract base class for a <see cref="DocumentControl{DocumentValueTypeT}"/> list-based control.
    /// </summary>
    [ToolboxItem(false)]
    public abstract class DocumentControl<DocumentValueTypeT> : RequirableEditingControl<DocumentValueTypeT>, System.Collections.Generic.IComparer<DocumentValueTypeT>
    {
        /// <summary>
        /// Custom makes UpdateDocuments return at once, so the caller fills Documents itself.
        /// </summary>
        private DocumentEditFillMode fillMode = DocumentEditFillMode.VisibleDocuments;
        /// <summary>
        /// Positions in this list are the positions used in the visible control; the Inserted and
        /// Removed handlers keep the two in step.
        /// </summary>
        private ListWithEvents<DocumentValueTypeT> documents;
        /// <summary>
        /// In the store modes these types are matched against each open document's runtime type. In
        /// the project modes each one becomes a document-type property for the PDM search.
        /// </summary>
        private List<Type> documentTypes = new List<Type>();
        /// <summary>
        /// Only read in the VisibleDocuments and StoreDocuments modes.
        /// </summary>
        private bool acceptsSubClasses = true;
        /// <summary>
        /// Must stay null in the VisibleDocuments and StoreDocuments modes, otherwise GetDocuments
        /// throws ArgumentException.
        /// </summary>
        private PropertyCondition pdmPropertyCondition;
        private bool showsPreviewToolTip = true;
        private bool showsWaitCursor;
        private string textToolTipTop;
        private string textToolTipBottom;

        /// <summary>
        /// Constructor.
        /// </summary>
        protected DocumentControl()
        {
            // The handlers are attached here, so every later insert or remove through Documents
            // reaches the control.
            this.documents = new ListWithEvents<DocumentValueTypeT>();
            this.documents.Inserted += new ListWithEvents<DocumentValueTypeT>.InsertedEventHandler(this.documents_Inserted);
            this.documents.Removed += new ListWithEvents<DocumentValueTypeT>.RemovedEventHandler(this.documents_Removed);
            
            // The control starts disabled when the active document is analyzed only.
            IDocument activeDocument = Application.ActiveDocument;
            if (activeDocument != null && activeDocument.IsAnalyzedOnly)
                this.Enabled = false;
        }

        /// <summary>
        /// Gets the document list.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Collections.Generic.IList<DocumentValueTypeT> Documents
        {
            // Returns the event list itself, so callers that add or remove through this property
            // also change the control's items.
            get { return this.documents; }
        }

        /// <summary>
        /// Gets or sets the mode for filling the list of [Documents].
        /// </summary>
        [Category("ZalsaNia")]
        [Description("Gets or sets the mode for filling the list of Documents.")]
        [DefaultValue(DocumentEditFillMode.VisibleDocuments)]
        public virtual DocumentEditFillMode FillMode
        {
            get { return this.fillMode; }
            set { this.fillMode = value; }
        }
        
        /// <summary>
        /// Gets the list of kinds of documents.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<Type> DocumentTypes
        {
            get { return this.documentTypes; }
        }

        /// <summary>
        /// Gets or sets if this control accepts subclasses of the type specified by [DocumentType].
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(true)]
        public bool AcceptsSubClasses
        {
            get { return this.acceptsSubClasses; }
            set { this.acceptsSubClasses = value; }
        }

        /// <summary>
        /// Gets or sets the condition on the Pdm properties.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PropertyCondition PdmPropertyCondition
        {
            get { return this.pdmPropertyCondition; }
            set { this.pdmPropertyCondition = value; }
        }

        /// <summary>
        /// Tells if the specified document value is null or empty.
        /// </summary>
        protected abstract bool IsNullOrEmpty(DocumentValueTypeT inValue);

        /// <summary>
        /// Gets the value as written in traces: "null" when there is none.
        /// </summary>
        internal virtual string ValueForTrace
        {
            get
            {
                DocumentValueTypeT lValue = Value;
                // A non-null value is written with its own ToString.
                return lValue == null ? "null" : lValue.ToString();
            }
        }

        /// <summary>
        /// Gets or sets whether to show a preview tool tip of the documents.
        /// </summary>
        [Category("ZalsaNia")]
        [Description("Tells or sets whether to show a preview tool tip of the documents.")]
        [DefaultValue(true)]
        public virtual bool ShowsPreviewToolTip
        {
            get { return this.showsPreviewToolTip; }
            set { this.showsPreviewToolTip = value; }
        }

        /// <summary>
        /// Gets or sets whether to show a wait cursor when the control is being filled.
        /// </summary>
        [Category("ZalsaNia")]
        [Description("Tells or sets whether to show a wait cursor when the control is being filled.")]
        [DefaultValue(false)]
        public bool ShowsWaitCursor
        {
            get { return this.showsWaitCursor; }
            set { this.showsWaitCursor = value; }
        }

        /// <summary>
        /// Gets if the control can be drawn.
        /// </summary>
        protected bool CanDraw
        {
            // False while painting is locked, while a message box is shown, or while an unhandled
            // exception is being processed. The preview tooltip is skipped in those states.
            get { return !SX.UI.Application.IsPaintingLocked && !SX.UI.Application.IsShowingMessageBox && !Application.IsProcessingAnUnhandledException; }
        }

        /// <summary>
        /// Gets or sets the text tool tip for the top.
        /// </summary>
        public virtual string TopTextToolTip
        {
            get { return this.textToolTipTop; }
            set { this.textToolTipTop = value; }
        }

        /// <summary>
        /// Gets or sets the text tool tip for the bottom.
        /// </summary>
        public virtual string BottomTextToolTip
        {
            get { return this.textToolTipBottom; }
            set { this.textToolTipBottom = value; }
        }

        /// <summary>
        /// Gets a value indicating wether the two specified document values are equal.
        /// </summary>
        protected bool AreEquals(DocumentValueTypeT inFirst, DocumentValueTypeT inSecond)
        {
            // Two empty values count as equal. A non-empty first value uses Equals. An empty first
            // value with a non-empty second gives false.
            return (this.IsNullOrEmpty(inFirst) && this.IsNullOrEmpty(inSecond)) ||
                (!this.IsNullOrEmpty(inFirst) && inFirst.Equals(inSecond));
        }

        /// <summary>
        /// Gets the document value from the specified minor revision id.
        /// </summary>
        protected abstract DocumentValueTypeT GetDocumentValue(MinorRevisionId inMinorRevisionId);

        /// <summary>
        /// Gets the minor revision id of the specified document value.
        /// </summary>
        protected abstract MinorRevisionId GetMinorRevisionId(DocumentValueTypeT inDocumentValue);

        /// <summary>
        /// Gets the document name of the specified document value.
        /// </summary>
        protected virtual string GetDocumentName(DocumentValueTypeT inDocumentValue)
        {
            // The name comes from the PDM minor revision. The method returns null when there is no
            // started client, when the revision is not found, or when the search throws
            // UndoableException. Compare sorts by this name.
            MinorRevisionId minorRevisionId = this.GetMinorRevisionId(inDocumentValue);

            IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
            if (pdmClient == null || !pdmClient.IsStarted)
                return null;

            try
            {
                IDocumentMinorRevision documentMinorRevision = pdmClient.SearchDocumentMinorRevision(minorRevisionId);
                if (documentMinorRevision == null)
                    return null;

                return documentMinorRevision.GetLocalizedName();
            }
            catch (UndoableException)
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the document path of the specified document value.
        /// </summary>
        protected virtual string GetDocumentPath(DocumentValueTypeT inDocumentValue)
        {
            // Same lookup as GetDocumentName, but returns the object path of the document item.
            MinorRevisionId minorRevisionId = this.GetMinorRevisionId(inDocumentValue);

            IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
            if (pdmClient == null || !pdmClient.IsStarted)
                return null;

            try
            {
                IDocumentMinorRevision documentMinorRevision = pdmClient.SearchDocumentMinorRevision(minorRevisionId);
                if (documentMinorRevision == null)
                    return null;

                return documentMinorRevision.DocumentItem.GetObjectPath();
            }
            catch (UndoableException)
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the document project name of the specified document value.
        /// </summary>
        protected virtual string GetDocumentProjectName(DocumentValueTypeT inDocumentValue)
        {
            // Same lookup again, but returns the localized name of the item's project.
            MinorRevisionId minorRevisionId = this.GetMinorRevisionId(inDocumentValue);

            IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
            if (pdmClient == null || !pdmClient.IsStarted)
                return null;

            try
            {
                IDocumentMinorRevision documentMinorRevision = pdmClient.SearchDocumentMinorRevision(minorRevisionId);
                if (documentMinorRevision == null)
                    return null;

                return documentMinorRevision.DocumentItem.Project.GetLocalizedName();
            }
            catch (UndoableException)
            {
                return null;
            }
        }

        /// <summary>
        /// Selects the first value in the list. Nothing is done if the list is empty.
        /// </summary>
        public virtual void SelectFirst()
        {
            // When the list was filled through InsertSorted, entry 0 is the first entry by name.
            if (this.documents == null || this.documents.Count == 0)
                return;

            Value = this.documents[0];
        }

        /// <summary>
        /// Supplies the suffix that tells apart entries of the same item. On any failure it returns
        /// null, and string concatenation then turns that null into an empty suffix.
        /// </summary>
        private string GetMajorRevisionText(MinorRevisionId inMinorRevisionId)
        {
            IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
            if (pdmClient == null || !pdmClient.IsStarted)
                return null;

            try
            {
                MajorRevisionId majorRevisionId = inMinorRevisionId.MajorRevisionId;
                if (majorRevisionId == null)
                    return null;

                IDocumentMajorRevision documentMajorRevision = pdmClient.SearchDocumentMajorRevision(majorRevisionId);
                if (documentMajorRevision == null)
                    return null;

                return documentMajorRevision.MajorRevisionText;
            }
            catch (UndoableException)
            {
                return null;
            }
        }

        /// <summary>
        /// Updates the list of documents according to some search properties: types, fill mode, etc.
        /// </summary>
        public virtual void UpdateDocuments()
        {
            // In Custom mode the current list is left as it is.
            if (this.FillMode == DocumentEditFillMode.Custom)
                return;
            
            List<DocumentValueTypeT> listDocuments = this.GetDocuments(this.FillMode, this.DocumentTypes, this.AcceptsSubClasses, this.PdmPropertyCondition);
            
            if (listDocuments == null)
                return;

            // The list is rebuilt only when the content differs, so an unchanged search result
            // leaves the control untouched.
            if (!ListEditor.HaveSameContent(this.documents, listDocuments))
            {
                this.documents.Clear();
                this.documents.AddRange(listDocuments);
            }
        }

        /// <summary>
        /// Searches the list of documents according to some search properties: types, fill mode, etc.
        /// </summary>
        public List<DocumentValueTypeT> GetDocuments(DocumentEditFillMode inFillMode, List<Type> inDocumentTypes, bool inAcceptSubClasses, PropertyCondition inPdmPropertyCondition)
        {
            // InsertSorted keeps this list ordered by name as it is built.
            List<DocumentValueTypeT> documents = new List<DocumentValueTypeT>();
            WaitCursor waitCursor = null;

            // The cursor is disposed in the finally block, so it is also released when a mode
            // throws.
            if (this.showsWaitCursor)
                waitCursor = new WaitCursor();
            
            try
            {
                switch (inFillMode)
                {
                case DocumentEditFillMode.VisibleDocuments:
                case DocumentEditFillMode.StoreDocuments:
                    // A property condition only reaches the PDM search, so these modes reject one.
                    if (inPdmPropertyCondition != null)
                        throw new ArgumentException("inPdmPropertyCondition is not supported with VisibleDocuments and StoreDocuments modes.");

                    foreach (IDocument document in DocumentStore.Documents)
                    {
                        // VisibleDocuments skips hidden documents; StoreDocuments takes every
                        // document in the store.
                        if (inFillMode == DocumentEditFillMode.VisibleDocuments && !document.IsVisible)
                            continue;

                        foreach (Type documentType in inDocumentTypes)
                        {
                            // A document matches a type exactly, or as a subclass when
                            // AcceptsSubClasses is true. The break inserts it once even if several
                            // listed types match: with types [A, B] where B derives from A, a B
                            // document matches A and stops there.
                            if (document.GetType() == documentType || (inAcceptSubClasses && document.GetType().IsSubclassOf(documentType)))
                            {
                                InsertSorted(documents, document.MinorRevisionId);
                                break;
                            }
                        }
                    }
                    break;

                case DocumentEditFillMode.CurrentProject:
                case DocumentEditFillMode.CurrentProjectAndReferenced:
                case DocumentEditFillMode.AllProjects:
                    // The project modes throw when there is no current client.
                    IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
                    if (pdmClient == null)
                        throw new Exception("No Current PdmServer available.");

                    List<IProject> projects = null;
                    // AllProjects leaves projects null instead of building a one-project list.
                    if (inFillMode == DocumentEditFillMode.CurrentProject || inFillMode == DocumentEditFillMode.CurrentProjectAndReferenced)
                    {
                        projects = new List<IProject>();
                        IProject project = null;
                        // The project of the current document is preferred; the client's current
                        // project is used only when no document is current.
                        if (Application.CurrentDocument != null)
                            project = pdmClient.GetProject(Application.CurrentDocument);
                        else
                            project = pdmClient.GetCurrentProject();

                        if (project == null)
                            throw new Exception("A project must be current.");

                        projects.Add(project);
                    }

                    PdmPropertyDefinitionList pdmPropertyDefinitions = new PdmPropertyDefinitionList();
                    PropertyList properties = new PropertyList();
                    foreach (Type type in inDocumentTypes)
                        properties.Add(pdmClient.GetDocumentTypeProperty(type));

                    // The two current-project modes differ in this call only by the flag computed
                    // from CurrentProjectAndReferenced. Results are limited by
                    // RevisionFilter.LastNotObsoleteMajorRevision and use the UI culture.
                    bool result = pdmClient.SearchRevisionWithProperties(inPdmPropertyCondition, null, projects, inFillMode == DocumentEditFillMode.CurrentProjectAndReferenced, properties, true, null, RevisionFilter.LastNotObsoleteMajorRevision, System.Threading.Thread.CurrentThread.CurrentUICulture, -1, out MinorRevisionIdList outMinorRevisionIds, out List<IData> outDatas);

                    if (!result)
                        throw new Exception("Unable to retrieve the documents with SearchRevisionWithProperties.");

                    // Each id passes through InsertSorted, so several minor revisions of one major
                    // revision collapse into one entry.
                    foreach (MinorRevisionId minorRevisionId in outMinorRevisionIds)
                        InsertSorted(documents, minorRevisionId);
                    break;

                // Custom lists are built by the caller; UpdateDocuments returns before reaching
                // this call.
                case DocumentEditFillMode.Custom:
                    throw new NotSupportedException("GetDocuments cannot be called with Custom mode.");

                default:
                    throw new NotImplementedException();
                }
            }
            finally
            {
                if (waitCursor != null)
                    waitCursor.Dispose();
            }

            return documents;
        }

        /// <summary>
        /// Inserts a Document in a sorted list.
        /// </summary>
        private void InsertSorted(List<DocumentValueTypeT> ioDocuments, MinorRevisionId inMinorRevisionId)
        {
            // Ids that map to an empty value in the derived class are dropped.
            DocumentValueTypeT documentValue = this.GetDocumentValue(inMinorRevisionId);

            if (this.IsNullOrEmpty(documentValue))
                return;

            // Items the PDM marks as analyzed only are left out.
            IDocumentItem documentItem = PdmClientStore.CurrentPdmClient.SearchDocumentItem(inMinorRevisionId);
            if (documentItem != null && documentItem.IsAnalyzedOnly)
                return;

            MinorRevisionId outMinorRevisionId;

            int index = this.IndexOfMinorRevisionInSameMajorRevision(ioDocuments, inMinorRevisionId, out outMinorRevisionId);

            if (index != -1)
            {
                // Say the list holds X and Y arrives for the same major revision. If
                // Y.CompareTo(X) > 0, X is removed and Y is inserted below. If Y is equal or
                // lower, it is dropped, so a repeated id never adds a second entry.
                if (inMinorRevisionId.CompareTo(outMinorRevisionId) > 0)
                    ioDocuments.RemoveAt(index);
                else
                    return;
            }

            //Insert the document to the list of Documents in alphabetical order.
            if (ioDocuments.Count == 0)
            {
                ioDocuments.Insert(0, documentValue);
                return;
            }
            
            // BinarySearch orders by Compare, that is by document name. It returns the index of an
            // equal name, or the bitwise complement of the insertion point. With [Alpha, Gamma],
            // inserting Beta returns ~1 (-2), and ~(-2) puts Beta at index 1. An equal name is
            // inserted before the existing one.
            int result = ioDocuments.BinarySearch(documentValue, this);
            if (result >= 0)
                ioDocuments.Insert(result, documentValue);
            else
                ioDocuments.Insert(~result, documentValue);
        }

        /// <summary>
        /// Gets the index of the specified Minor Revision in the same Major Revision of the specified Documents list.
        /// </summary>
        private int IndexOfMinorRevisionInSameMajorRevision(List<DocumentValueTypeT> inDocuments, MinorRevisionId inSearchedMinorRevisionId, out MinorRevisionId outMinorRevisionId)
        {
            // The out value stays null whenever -1 is returned.
            outMinorRevisionId = null;

            if (inDocuments == null || inDocuments.Count == 0)
                return -1;

            IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;

            MajorRevisionId searchedMajorRevisionId = inSearchedMinorRevisionId.MajorRevisionId;

            if (searchedMajorRevisionId == null)
                return -1;

            // Linear scan that returns the first entry sharing the major revision. Entries that
            // are empty, or that have no minor or major revision, are skipped.
            for (int i = 0; i < inDocuments.Count; i++)
            {
                DocumentValueTypeT documentValue = inDocuments[i];

                if (this.IsNullOrEmpty(documentValue))
                    continue;

                MinorRevisionId minorRevisionId = this.GetMinorRevisionId(documentValue);

                if (minorRevisionId == null)
                    continue;

                MajorRevisionId majorRevisionId = minorRevisionId.MajorRevisionId;
                if (majorRevisionId == null)
                    continue;

                if (majorRevisionId.Equals(searchedMajorRevisionId))
                {
                    outMinorRevisionId = minorRevisionId;
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Gets the icon of the specified element.
        /// </summary>
        protected Image GetItemImage(DocumentValueTypeT inDocument)
        {
            IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
            if (pdmClient == null || !pdmClient.IsStarted)
                return null;

            IDocumentItem documentItem = null;
            // An UndoableException leaves documentItem null, so no icon is returned.
            try
            {
                documentItem = pdmClient.SearchDocumentItem(this.GetMinorRevisionId(inDocument));
            }
            catch (UndoableException)
            {
            }

            if (documentItem != null)
            {
                // -1 means the tree image list has no icon for this item.
                int index = TreeViewImageList.GetIconIndex(documentItem, TreeViewImageList.ImageList);

                if (index != -1)
                    return TreeViewImageList.ImageList.Images[index];
            }

            return null;
        }

        #region Events
        void documents_Inserted(object inSender, ListWithEvents<DocumentValueTypeT>.InsertedEventArgs inEventArgs)
        {
            // The list already holds the new value at this index when the event arrives.
            DocumentValueTypeT documentValue = this.documents[inEventArgs.Index];

            if (documentValue == null)
                return;

            var name = this.GetDocumentName(documentValue);
            if (name == null)
                name = string.Empty;

            bool sameItemFace = false;

            IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
            MinorRevisionId minorRevisionId = this.GetMinorRevisionId(documentValue);
            var multipleItemsWithSameName = new List<int>();
            if (pdmClient != null)
            {
                // Looks for other entries that are revisions of the same item. AreEquals skips the
                // new entry itself and any entry equal to it.
                for (int i = 0; i < this.documents.Count; i++)
                {
                    DocumentValueTypeT desc = this.documents[i];

                    if (this.AreEquals(desc, documentValue))
                        continue;

                    MinorRevisionId descMinorRevisionId = this.GetMinorRevisionId(desc);
                    if (pdmClient.AreRevisionsOfSameItem(minorRevisionId, descMinorRevisionId))
                    {
                        multipleItemsWithSameName.Add(i);
                        sameItemFace = true;
                    }
                }
            }

            // When the item already appears, the new label gets the major revision text, for
            // example Part becomes Part.B when that text is B.
            if (sameItemFace)
                name = name + "." + this.GetMajorRevisionText(minorRevisionId);

            // Inserted at the list index, so the control stays aligned with Documents.
            this.InsertInControl(inEventArgs.Index, name);

            // The other entries of the same item are relabelled in place by remove and re-insert.
            // Their indices were taken from the list after the insertion, which matches the
            // control now that the new item is in it.
            foreach (int index in multipleItemsWithSameName)
            {
                DocumentValueTypeT desc = this.documents[index];
                MinorRevisionId descMinorRevisionId = this.GetMinorRevisionId(desc);

                this.RemoveAtInControl(index);
                this.InsertInControl(index, this.GetDocumentName(desc) + "." + this.GetMajorRevisionText(descMinorRevisionId));
            }
        }

        void documents_Removed(object inSender, ListWithEvents<DocumentValueTypeT>.RemovedEventArgs inEventArgs)
        {
            // Removal from Documents removes the item at the same control index.
            this.RemoveAtInControl(inEventArgs.Index);
        }
        #endregion
        
        internal void OnBitmapToolTipShowing(BitmapToolTipShowingEventArgs e)
        {
            // An out-of-range index, or a state where drawing is not allowed, returns without
            // touching BitmapToShow.
            if (e.Index < 0 || e.Index >= this.documents.Count || !CanDraw)
                return;

            MinorRevisionId revisionId = GetMinorRevisionId(this.Documents[e.Index]);
            OnBitmapToolTipShowing(revisionId, e);
        }

        internal static void OnBitmapToolTipShowing(MinorRevisionId inMinorRevisionId, BitmapToolTipShowingEventArgs inE)
        {
            if (inE == null)
                throw new ArgumentNullException("inE");

            // An empty id clears the preview explicitly.
            if (inMinorRevisionId == null || inMinorRevisionId.IsEmpty)
            {
                inE.BitmapToShow = null;
                return;
            }

            IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
            // With no started client, BitmapToShow is left unchanged, unlike the empty-id case
            // above.
            if (pdmClient == null || !pdmClient.IsStarted)
                return;

            Bitmap source = null;
            try
            {
                source = pdmClient.GetPreviewBitmap(inMinorRevisionId);
            }
            catch (UndoableException)
            {
            }

            if (source != null)
            {
                // The preview is drawn on a 256x256 canvas over a vertical gradient from the
                // application's top document color to its bottom one. DrawImage scales the preview
                // to fill the canvas, and any transparent parts show the gradient.
                Bitmap outPutBitmap = new Bitmap(256, 256);
                Graphics graphics = Graphics.FromImage(outPutBitmap);
                Rectangle rect = new Rectangle(0, 0, outPutBitmap.Width, outPutBitmap.Height);
                Color c1 = (Color)SX.Drawing.ApplicationColors.DocumentBackgroundTopColor;
                Color c2 = (Color)SX.Drawing.ApplicationColors.DocumentBackgroundBottomColor;
                using (System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(rect, c1, c2, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                {
                    graphics.FillRectangle(brush, rect);
                }
                graphics.DrawImage(source, rect);
                source.Dispose();
                graphics.Dispose();
                // The source and the Graphics are disposed; the new bitmap is handed to the event
                // args.
                inE.BitmapToShow = outPutBitmap;
            }
            else
                inE.BitmapToShow = null;
        }

        #region IComparer<DocumentValueTypeT> Members
        /// <summary>
        /// The explicit interface forwards to the virtual Compare, so an override also changes the
        /// order InsertSorted builds.
        /// </summary>
        int System.Collections.Generic.IComparer<DocumentValueTypeT>.Compare(DocumentValueTypeT inFirst, DocumentValueTypeT inSecond)
        {
            return this.Compare(inFirst, inSecond);
        }

        /// <summary>
        /// Compares the specified documents.
        /// </summary>
        public virtual int Compare(DocumentValueTypeT inFirst, DocumentValueTypeT inSecond)
        {
            // Names come from the PDM client, so the sort order depends on the client being
            // started.
            return Kernel.SX.String.LogicalComparer.Compare(GetDocumentName(inFirst), GetDocumentName(inSecond));
        }
        #endregion

        /// <summary>
        /// Must add an item with this text at the same index the value has in Documents.
        /// </summary>
        protected abstract void InsertInControl(int inIndex, string inItemText);

        /// <summary>
        /// Must remove the control item at the index just removed from Documents.
        /// </summary>
        protected abstract void RemoveAtInControl(int inIndex);

        protected abstract void ClearControl();
    }
}
