namespace ZalsaNia.Kernel.WX.Documents {
  using System;
  using System.ComponentModel;
  using System.Diagnostics;
  using System.Drawing;
  using System.Windows.Forms;
  using ZalsaNia.Kernel.SX;
  using ZalsaNia.Kernel.SX.Collections.Generic;
  using ZalsaNia.Kernel.SX.Drawing;
  using ZalsaNia.Kernel.TX;
  using ZalsaNia.Kernel.TX.Documents;
  using ZalsaNia.Kernel.TX.Pdm;
  using ZalsaNia.Kernel.WX.Controls;
  using ZalsaNia.Kernel.WX.Drawing;
  using SXUI=ZalsaNia.Kernel.SX.UI;
  using Trace=ZalsaNia.Kernel.SX.Diagnostics.Trace;
  using DataGridView = System.Windows.Forms.DataGridView;
  using DataGridViewCellStyle = System.Windows.Forms.DataGridViewCellStyle;

  [ToolboxItem(false)]
  public abstract class DocumentEditBase<DocumentValueTypeT> : DocumentControl<DocumentValueTypeT>, IDataGridViewGenericEditingControl, IValueProviderEditingControl
  {
    #region Fields

    protected ZalsaNia.Kernel.WX.Controls.ComboBox comboBox;

    DocumentValueTypeT value;

    bool allowsUnreferenceableDocuments;

    bool ignoresValueChanged;

    List<object> documentsCache;

    List<int> comboEquivalences;

    bool isDataGridViewEdited;

    bool gotFocus;

    bool isChangingText;

    bool isChangingValue;

    bool isItemAddedOrRemoved;

    DocumentValueTypeT lastDocumentUsing;

    bool isValueFilledAutomaticallyIfRequiresValue;

    bool isTraceActive;

    #endregion

    #region Auxiliary events

    void dataGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
    {
      if (e.Control == this)
      {
        System.Windows.Forms.Application.Idle += new EventHandler(Application_Idle_ForDropDown);
      }
    }

    void Application_Idle_ForDropDown(object sender, EventArgs e)
    {
      System.Windows.Forms.Application.Idle -= new EventHandler(Application_Idle_ForDropDown);
      this.comboBox.DroppedDown = true;
    }

    #endregion

    #region IDataGridViewGenericEditingControl implementation

    /// <summary>
    /// Tells the value type used to store the edited value.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual Type EditingValueType
    {
      get
      {
        return typeof(DocumentValueTypeT);
      }
    }

    /// <summary>
    /// Gets or sets the value being edited.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual object EditingValue
    {
      get
      {
        return this.Value;
      }
      set
      {
        this.Value = (DocumentValueTypeT)value;
      }
    }

    /// <summary>
    /// Tells the type of the corresponding data grid view cell.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual Type CellType
    {
      get
      {
        return typeof(DataGridViewDocumentEditBaseCell<DocumentValueTypeT>);
      }
    }

    /// <summary>
    /// Tells the type of the corresponding data grid view column.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Type ColumnType
    {
      get
      {
        return typeof(DataGridViewEditingColumn);
      }
    }

    /// <summary>
    /// Formats a value.
    /// </summary>
    /// <param name="inValue"></param>
    /// <returns></returns>
    public virtual object FormatValue(object inValue)
    {
      return inValue;
    }

    /// <summary>
    /// Parses a value.
    /// </summary>
    /// <param name="inValue"></param>
    /// <returns></returns>
    public virtual object ParseValue(object inValue)
    {
      return inValue;
    }

    #endregion

    #region ITemplatableControl implementation

    /// <summary>
    /// Initializes all of the control's properties from an other control.
    /// </summary>
    /// <param name="inTemplateControl"></param>
    public virtual void InitializeFromTemplate(Control inTemplateControl)
    {
      DocumentEditBase<DocumentValueTypeT> documentEdit = inTemplateControl as DocumentEditBase<DocumentValueTypeT>;

      if (documentEdit == null)
        throw new Exception("Template control must inherit from ComboBox.");

      this.RequiresValue = (bool)(documentEdit.RequiresValue);

      this.FillMode = (DocumentEditFillMode)(documentEdit.FillMode);

      if (this.FillMode == DocumentEditFillMode.Custom)
      {
        this.Documents.Clear();

        foreach (DocumentValueTypeT document in documentEdit.Documents)
          this.Documents.Add(document);
      }

      this.DocumentTypes.AddRange(documentEdit.DocumentTypes);

      this.AcceptsSubClasses = (bool)(documentEdit.AcceptsSubClasses);

      this.PdmPropertyCondition = documentEdit.PdmPropertyCondition;

      this.ShowsPreviewToolTip = (bool)(documentEdit.ShowsPreviewToolTip);

      this.ShowsWaitCursor = (bool)(documentEdit.ShowsWaitCursor);

      this.Value = (DocumentValueTypeT)(documentEdit.Value);

      this.templateControl = documentEdit;
    }

    #endregion

    #region IDataGridViewEditingControl Members

    DataGridView dataGridView;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public DataGridView EditingControlDataGridView
    {
      get
      {
        return this.dataGridView;
      }
      set
      {
        this.dataGridView = value;

        if (this.dataGridView != null)
        {
          this.dataGridView.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.dataGridView_EditingControlShowing);
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual object EditingControlFormattedValue
    {
      get
      {
        return FormatValue(this.EditingValue);
      }
      set
      {
        this.EditingValue = ParseValue(value);
      }
    }

    public virtual object GetEditingControlFormattedValue(DataGridViewDataErrorContexts inContext)
    {
      return this.EditingControlFormattedValue;
    }

    public bool EditingControlWantsInputKey(Keys inKeyData, bool inDataGridViewWantsInputKey)
    {
      return !inDataGridViewWantsInputKey;
    }

    public void PrepareEditingControlForEdit(bool inSelectAll)
    {
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool RepositionEditingControlOnValueChange
    {
      get
      {
        return false;
      }
    }

    int editingControlRowIndex;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int EditingControlRowIndex
    {
      get
      {
        return this.editingControlRowIndex;
      }
      set
      {
        this.editingControlRowIndex = value;
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Cursor EditingPanelCursor
    {
      get
      {
        return this.Cursor;
      }
    }

    public void ApplyCellStyleToEditingControl(DataGridViewCellStyle inDataGridViewCellStyle)
    {
    }

    bool editingControlValueChanged;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    bool IDataGridViewEditingControl.EditingControlValueChanged
    {
      get
      {
        return this.editingControlValueChanged;
      }
      set
      {
        this.editingControlValueChanged = value;
      }
    }

    #endregion

    #region IValueProviderEditingControl Members

    /// <summary>
    /// Tells an asking control that the current value control is inherited from a template control.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Control TemplateControl
    {
      get
      {
        return this.templateControl;
      }
    }

    Control templateControl;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the control.
    /// </summary>
    protected DocumentEditBase()
    {
      ListWithEvents<DocumentValueTypeT> documents = this.Documents as ListWithEvents<DocumentValueTypeT>;
      documents.Cleared += new EventHandler(Documents_Cleared);
      documents.Removing += new ListWithEvents<DocumentValueTypeT>.RemovingEventHandler(Documents_Removing);

      this.documentsCache = new List<object>();
      this.comboEquivalences = new List<int>();

      this.comboBox = new ZalsaNia.Kernel.WX.Controls.ComboBox();
      this.comboBox.Dock = DockStyle.Fill;
      this.comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
      this.comboBox.DropDownWidthExtra = 30;
      this.comboBox.PresetsValue = false;
      this.comboBox.RequiresValue = false;
      this.comboBox.SelectedIndexChanged += new EventHandler(comboBox_SelectedIndexChanged);
      this.comboBox.DropDown += new EventHandler(comboBox_DropDown);
      this.comboBox.DropDownClosed += new EventHandler(comboBox_DropDownClosed);
      this.comboBox.MouseClick += new MouseEventHandler(ComboBox_MouseClick);
      this.comboBox.GotFocus += new EventHandler(ComboBox_GotFocus);
      this.comboBox.LostFocus += new EventHandler(ComboBox_LostFocus);
      this.comboBox.TextChanged += new EventHandler(ComboBox_TextChanged);
      this.comboBox.IntegralHeight = false;
      this.comboBox.DrawMode = DrawMode.OwnerDrawFixed;
      this.comboBox.DrawItem += new DrawItemEventHandler(comboBox_DrawItem);
      this.comboBox.ShowsBitmapToolTip = this.ShowsPreviewToolTip;
      this.comboBox.BitmapToolTipShowing += new BitmapToolTipShowingEventHandler(comboBox_BitmapToolTipShowing);
      this.comboBox.PrepareToolTipText += new IndexToolTipShowingEventHandler(ComboBox_PrepareToolTipText);

      this.Size = new Size(this.comboBox.Size.Width, this.comboBox.Size.Height);
      this.Controls.Add(this.comboBox);

      this.comboBox.SizeChanged += new EventHandler(comboBox_SizeChanged);
    }

    #endregion

    #region Main properties

    private readonly string unspecifiedString = Resources.GetUnspecifiedString();

    /// <summary>
    /// Tells or sets whether to use result of DocumentUsingStore to change the sorting of lists of documents.
    /// </summary>
    public bool EnableSortingDocumentsByUsingCount
    {
      get
      {
        return this.enableSortingDocumentsByUsingCount;
      }
      set
      {
        this.enableSortingDocumentsByUsingCount = value;
      }
    }

    bool enableSortingDocumentsByUsingCount = true;

    public int SelectedIndex
    {
      get
      {
        return this.comboBox.SelectedIndex;
      }
      set
      {
        this.comboBox.SelectedIndex = value;
      }
    }

    /// <summary>
    /// Represents the currently selected document.
    /// </summary>
    public override DocumentValueTypeT Value
    {
      get
      {
        return this.GetUpdatedDocumentValue(this.value);
      }
      set
      {
        // Re-entrant sets are ignored while a change is in progress, and values are ignored
        // entirely while the current document is only being analyzed.
        if ((Application.CurrentDocument != null && Application.CurrentDocument.IsAnalyzedOnly) || this.isChangingValue)
          return;

        if (AreEquals(this.value, value))
          return;

        this.isChangingValue = true;

        // Both combo handlers are detached while the selection is moved, so that changing
        // SelectedIndex here does not feed back into comboBox_SelectedIndexChanged and set Value a
        // second time.
        this.comboBox.SelectedIndexChanged -= new EventHandler(comboBox_SelectedIndexChanged);
        this.comboBox.TextChanged -= new EventHandler(ComboBox_TextChanged);

        if (!IsNullOrEmpty(value))
        {
          // When a cache exists, combo positions differ from Documents positions and are mapped
          // through comboEquivalences. Without a cache, the Documents index is used as the combo
          // index directly.
          if (!this.documentsCache.IsEmpty)
          {
            int index = this.documentsCache.IndexOf(value);

            if (index > -1 && index < this.comboEquivalences.Count)
            {
              this.comboBox.SelectedIndex = this.comboEquivalences[index];
            }
            else
            {
              // The equivalence table no longer matches the visible items, so the items are
              // rebuilt before the document's combo position is looked up.
              if (this.comboEquivalences.Count != this.comboBox.Items.Count)
                this.SearchAndFillItems();

              int docuIndex = this.Documents.IndexOf(value);
              int index2 = this.comboEquivalences.IndexOf(docuIndex);

              if (index2 > -1 && index2 < this.comboBox.Items.Count)
                this.comboBox.SelectedIndex = index2;
            }
          }
          else
          {
            if (this.comboBox.Items.Count > 0)
              this.comboBox.SelectedIndex = this.Documents.IndexOf(value);
          }

          if (this.comboBox.SelectedIndex == -1)
          {
            // sometimes Documents doesn't reflect the current value
            // (for example when document was edited externally and FillMode = Revision)
            // => update Documents
            this.UpdateDocuments();
            int index = this.Documents.IndexOf(value);

            if (index < this.comboBox.Items.Count)
              this.comboBox.SelectedIndex = index;
          }
        }
        else
        {
          this.comboBox.SelectedIndex = -1;
        }

        this.comboBox.TextChanged += new EventHandler(ComboBox_TextChanged);
        this.comboBox.SelectedIndexChanged += new EventHandler(comboBox_SelectedIndexChanged);

        this.value = value;

        // The getter is used here, not the field, so the use count goes to the latest revision
        // that GetUpdatedDocumentValue resolves.
        this.IncrementDocumentUse(this.Value);

        // When UpdateDocuments is driving the change, ValueChanged is not raised here, because
        // UpdateDocuments raises it once itself at the end.
        if (this.ignoresValueChanged)
        {
          this.isChangingValue = false;
          return;
        }

        this.OnValueChanged(EventArgs.Empty);

        this.isChangingValue = false;
      }
    }

    /// <summary>
    /// Tells or sets whether control allows to select an unreferenceable document.
    /// </summary>
    [Category("ZalsaNia")]
    [Description("Tells or sets whether control allows to select an unreferenceable document.")]
    [DefaultValue(false)]
    public bool AllowsUnreferenceableDocuments
    {
      get
      {
        return this.allowsUnreferenceableDocuments;
      }
      set
      {
        this.allowsUnreferenceableDocuments = value;
      }
    }

    internal override string ValueForTrace
    {
      get
      {
        if (this.value == null)
          return "null";

        return GetDocumentName(this.value);
      }
    }

    public override bool ManagesCurrentError
    {
      get
      {
        return base.ManagesCurrentError;
      }
      set
      {
        base.ManagesCurrentError = value;
        this.comboBox.ManagesCurrentError = value;
      }
    }

    /// <summary>
    /// Tells or sets whether a value should be filled automatically if <see cref="DocumentEditBase{DocumentValueTypeT}.RequiresValue"/> equals true.
    /// </summary>
    public bool IsValueFilledAutomaticallyIfRequiresValue
    {
      get
      {
        return this.isValueFilledAutomaticallyIfRequiresValue;
      }
      set
      {
        this.isValueFilledAutomaticallyIfRequiresValue = value;
      }
    }

    #endregion

    public override void UpdateDocuments()
    {
      this.WriteTrace("UpdateDocuments");

      if (this.FillMode == DocumentEditFillMode.Custom)
      {
        this.documentsCache.Clear();
        FillCache();
        this.SortItemsByUsingCount();
        return;
      }

      int indexSelected = -1;
      DocumentValueTypeT currentValue = this.Value;

      string textComboBox = this.comboBox.Text;

      // sometimes Documents doesn't reflect the current value
      // (for example when document was edited externally and FillMode = Revision)
      if (!this.documentsCache.IsEmpty && this.Documents.Count != this.comboBox.Items.Count && this.comboBox.SelectedIndex > -1)
      {
        // récupération de l'équivalence : équivalence combo -> documents
        indexSelected = this.comboEquivalences[this.comboBox.SelectedIndex];
      }
      else
        indexSelected = this.Documents.IndexOf(currentValue);

      base.UpdateDocuments();

      this.SortItemsByUsingCount();

      // Combo items are compared with a Documents index here. The later check against
      // Documents.Count is the bound that protects the indexer.
      if (indexSelected > this.comboBox.Items.Count)
        return;

      // While set, ValueChanged is held back: the restore below and Clear run without raising it,
      // and a single ValueChanged is raised afterwards.
      this.ignoresValueChanged = true;

      // The old index is trusted only if it still points to an equal document after the refresh.
      // Otherwise the selection is cleared instead of landing on a different document.
      if (indexSelected >= 0 && indexSelected < this.Documents.Count && AreEquals(currentValue, this.Documents[indexSelected]))
      {
        this.comboBox.SelectedIndexChanged -= new EventHandler(comboBox_SelectedIndexChanged);
        this.comboBox.TextChanged -= new EventHandler(ComboBox_TextChanged);
        this.comboBox.SelectedIndex = indexSelected;
        this.comboBox.TextChanged += new EventHandler(ComboBox_TextChanged);
        this.comboBox.SelectedIndexChanged += new EventHandler(comboBox_SelectedIndexChanged);
        this.value = currentValue;
      }
      else
        Clear();

      this.ignoresValueChanged = false;
      this.OnValueChanged(EventArgs.Empty);
    }

    private void SortItemsByUsingCount()
    {
      if (!this.enableSortingDocumentsByUsingCount)
        return;

      if (Application.CurrentDocument == null)
        return;

      // The selected document is captured by reference before the list is reordered, so the
      // selection can be restored by its new index once the documents have moved.
      object selectedDocument = null;
      if (this.comboBox.SelectedIndex < this.Documents.Count)
        selectedDocument = this.comboBox.SelectedIndex != -1 ? this.Documents[this.comboBox.SelectedIndex] : null;

      // récupération des éléments à trier via le singleton
      List<string> listIdsOrdered = DocumentEditBaseDocumentsUsingStore.Store.GetDocumentsSortedByUsing(Application.CurrentDocument.GetType());

      List<string> idsFromDocuments = new List<string>();
      System.Collections.Generic.Dictionary<string, DocumentValueTypeT> hashTableIdsDocuments = new System.Collections.Generic.Dictionary<string, DocumentValueTypeT>();

      foreach (DocumentValueTypeT document in this.Documents)
      {
        MinorRevisionId minorRevId = this.GetMinorRevisionId(document);

        // An id is taken only once, so when several documents share the same object id only the
        // first one met is moved to the top.
        if (minorRevId != null && listIdsOrdered.Contains(minorRevId.ObjectId.GetIdentifyingString()) && !hashTableIdsDocuments.ContainsKey(minorRevId.ObjectId.GetIdentifyingString()))
        {
          idsFromDocuments.Add(minorRevId.ObjectId.GetIdentifyingString());
          hashTableIdsDocuments.Add(minorRevId.ObjectId.GetIdentifyingString(), document);
        }
      }

      if (idsFromDocuments.IsEmpty)
        return;

      List<string> idsSorted = new List<string>();

      // intersection des deux pour récupérer les éléments d'un document existant dans le store dans l'ordre du store
      idsSorted.AddIntersection(listIdsOrdered, idsFromDocuments);

      // on prend le minimum entre Application.DocumentsUsingCount et la liste récupérée
      int documentsNumberTakenIntoAccount = System.Math.Min(idsSorted.Count, Application.DocumentsUsingCount);

      // itération à l'envers afin d'avoir dans le bon ordre au final
      for (int i = documentsNumberTakenIntoAccount - 1; i >= 0; i--)
      {
        // récupération de l'index par la hashtable
        int indexDocu = this.Documents.IndexOf(hashTableIdsDocuments[idsSorted[i]]);
        DocumentValueTypeT doc = this.Documents[indexDocu];

        // remise en première position du document
        this.Documents.RemoveAt(indexDocu);
        this.Documents.Insert(0, doc);

        // Only the first document moved in this pass is kept, and that is the last of the taken
        // ids in store order. The field is never reset here, so a later sort keeps the earlier
        // value.
        if (this.lastDocumentUsing == null)
          this.lastDocumentUsing = doc;
      }

      this.FillCache();

      if (selectedDocument != null)
        this.comboBox.SelectedIndex = this.Documents.IndexOf((DocumentValueTypeT)selectedDocument);
    }

    /// <summary>
    /// Follows a document to its latest minor revision through the current PDM client. It returns
    /// the input unchanged when it is empty, has no revision id, or is already the latest.
    /// </summary>
    protected virtual DocumentValueTypeT GetUpdatedDocumentValue(DocumentValueTypeT inDocumentValue)
    {
      this.WriteTrace("GetUpdatedDocumentValue");

      if (IsNullOrEmpty(inDocumentValue))
        return inDocumentValue;

      MinorRevisionId minorRevId = this.GetMinorRevisionId(inDocumentValue);

      if (minorRevId == null || minorRevId.IsEmpty)
        return inDocumentValue;

      IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
      MinorRevisionId lastMinorRevId = pdmClient.GetLatestMinorRevisionId(minorRevId);

      if (minorRevId.Equals(lastMinorRevId))
        return inDocumentValue;

      DocumentValueTypeT lastDocumentValue = this.GetDocumentValue(lastMinorRevId);

      return lastDocumentValue;
    }

    protected override void InsertInControl(int inIndex, string inItemText)
    {
      this.WriteTrace("InsertInControl");

      this.comboBox.Items.Insert(inIndex, inItemText);

      // Many inserts or removals in a row register only one Idle handler, so the list is sorted
      // once after the batch instead of after every item.
      if (!this.isItemAddedOrRemoved)
      {
        this.isItemAddedOrRemoved = true;

        System.Windows.Forms.Application.Idle += new EventHandler(Application_ItemAddedOrRemovedIdle);
      }

      if (this.FillMode == DocumentEditFillMode.Custom)
      {
        this.documentsCache.Clear();
        FillCache();
      }
    }

    void Application_ItemAddedOrRemovedIdle(object sender, EventArgs e)
    {
      // The handler is removed first so that it runs once per batch, and the flag is cleared only
      // after sorting, which keeps further inserts during the sort from registering again.
      System.Windows.Forms.Application.Idle -= new EventHandler(Application_ItemAddedOrRemovedIdle);
      this.SortItemsByUsingCount();
      this.isItemAddedOrRemoved = false;
    }

    protected override void RemoveAtInControl(int inIndex)
    {
      this.WriteTrace("RemoveAtInControl");

      this.comboBox.Items.RemoveAt(inIndex);

      if (!this.isItemAddedOrRemoved)
      {
        this.isItemAddedOrRemoved = true;

        System.Windows.Forms.Application.Idle += new EventHandler(Application_ItemAddedOrRemovedIdle);
      }


      if (this.FillMode == DocumentEditFillMode.Custom)
      {
        this.documentsCache.Clear();
        FillCache();
      }
    }

    protected override void ClearControl()
    {
      this.WriteTrace("ClearControl");
      this.comboBox.Items.Clear();

      if (this.FillMode == DocumentEditFillMode.Custom)
      {
        this.documentsCache.Clear();
        FillCache();
      }
    }

    /// <summary>
    /// Returns false whenever a document is set, so the caller evaluates outError. outError stays
    /// null when the document may be referenced, or when a needed id, client or current document is
    /// missing.
    /// </summary>
    protected override bool UpdateCurrentError(out string outError)
    {
      this.WriteTrace("UpdateCurrentError");

      outError = null;

      if (IsNullOrEmpty(this.Value))
        return true;

      if (!this.AllowsUnreferenceableDocuments)
      {
        MinorRevisionId docRevId = this.GetMinorRevisionId(this.Value);

        if (docRevId == null || docRevId.IsEmpty)
          return false;

        IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;

        if (pdmClient == null)
          return false;

        IDocument currDocument = Application.CurrentDocument;

        if (currDocument == null)
          return false;

        MinorRevisionId currentRevId = currDocument.MinorRevisionId;

        if (currentRevId == null || currentRevId.IsEmpty)
          return false;

        string reason;

        if (!pdmClient.IsDocumentReferenceable(currentRevId, docRevId, false, false, out reason))
          outError = reason;
      }

      return false;
    }

    protected override void OnRequiresValueChanged(EventArgs e)
    {
      this.WriteTrace("OnRequiresValueChanged");
      base.OnRequiresValueChanged(e);

      // The last item is taken to be the "unspecified" entry added while no value was required, so
      // it is removed when a value becomes required.
      if (this.RequiresValue)
      {
        this.comboBox.Items.RemoveAt(this.comboBox.Items.Count - 1);
      }
      else
      {
        this.comboBox.Items.Add(unspecifiedString);

        if (this.value == null)
          this.comboBox.SelectedIndex = this.comboBox.Items.Count - 1;
      }
    }

    private void ComboBox_TextChanged(object sender, EventArgs e)
    {
      this.WriteTrace("ComboBox_TextChanged-isChangingText=" + this.isChangingText.ToString());

      // Filtering applies only while the combo is in DropDown style, which ComboBox_GotFocus
      // switches to. In DropDownList style the text cannot be typed.
      if (this.comboBox.DropDownStyle == ComboBoxStyle.DropDownList)
        return;

      if (this.isChangingText)
        return;

      if (this.ignoresValueChanged)
        return;

      int selectionStart = (this.comboBox.SelectionStart >= 0) ? this.comboBox.SelectionStart : 0;

      if (this.FillMode != DocumentEditFillMode.Custom && this.comboBox.SelectedIndex == -1)
      {
        if (this.comboBox.Items.Count == 0 || this.comboBox.Items[0].ToString() == unspecifiedString)
          this.UpdateDocuments();
      }

      this.FillCache();

      if (this.comboBox.SelectedIndex > -1)
      {
        if (this.documentsCache.IsEmpty)
          return;

        // The combo is rebuilt from the cache only when it is not filtered, meaning its item count
        // equals the cache count. Otherwise the current filtered view is kept.
        if (this.comboBox.Items.Count != this.documentsCache.Count)
          return;

        int selectedIndex = this.comboBox.SelectedIndex;

        this.comboBox.SelectedIndexChanged -= new EventHandler(comboBox_SelectedIndexChanged);
        this.comboBox.TextChanged -= new EventHandler(ComboBox_TextChanged);
        this.isChangingText = true;

        this.comboBox.Items.Clear();

        for (int i = 0; i < this.documentsCache.Count; i++)
        {
          this.comboBox.Items.Add(this.documentsCache[i]);
        }

        if (!this.RequiresValue)
          this.comboBox.Items.Add(unspecifiedString);

        this.comboBox.SelectedIndex = selectedIndex;

        this.comboBox.TextChanged += new EventHandler(ComboBox_TextChanged);
        this.comboBox.SelectedIndexChanged += new EventHandler(comboBox_SelectedIndexChanged);
        this.isChangingText = false;

        return;
      }

      this.isChangingText = true;

      // The item count before filtering is kept so that a grown list, like an emptied text, closes
      // the drop-down outside a data grid.
      int nbItems = this.comboBox.Items.Count;

      // search in name
      this.SearchAndFillItems();

      string textComboBox = this.comboBox.Text;

      if (this.comboBox.Items.Count > 0)
      {
        this.comboBox.SelectedIndexChanged -= new EventHandler(comboBox_SelectedIndexChanged);
        this.comboBox.TextChanged -= new EventHandler(ComboBox_TextChanged);

        if (this.dataGridView == null)
        {
          if (nbItems < this.comboBox.Items.Count || string.IsNullOrEmpty(textComboBox))
            this.comboBox.DroppedDown = false;
        }

        this.ResizeDropDownHeight();

        // Reopening the drop-down can replace the edit text with a list entry, so the typed text
        // is written back afterwards.
        if (!string.IsNullOrEmpty(textComboBox))
        {
          this.comboBox.DroppedDown = true;
          this.comboBox.Text = textComboBox;
        }

        this.comboBox.TextChanged += new EventHandler(ComboBox_TextChanged);
        this.comboBox.SelectedIndexChanged += new EventHandler(comboBox_SelectedIndexChanged);
      }

      // The caret is put back where the user was typing. If the text became shorter than the old
      // caret position, the exception is swallowed.
      try
      {
        this.comboBox.SelectionStart = selectionStart;
      }
      catch (ArgumentOutOfRangeException)
      {
        // selectionStart dépasse la longueur du texte
      }

      Cursor.Current = Cursors.Default;

      this.isChangingText = false;
    }

    private void ComboBox_GotFocus(object sender, EventArgs e)
    {
      if (SXUI.Application.IsShowingMessageBox)
        return;

      this.WriteTrace("ComboBox_GotFocus dropdown=" + (this.comboBox.DropDownStyle == ComboBoxStyle.DropDownList) + " focus=" + gotFocus);
      this.WriteTrace(Trace.MakeStackTraceText(new StackTrace()));
      this.WriteTrace(string.Empty);

      // The gotFocus flag guards against re-entry, because changing DropDownStyle recreates the
      // handle and can raise GotFocus again.
      if (this.comboBox.DropDownStyle == ComboBoxStyle.DropDown || this.gotFocus)
        return;

      this.gotFocus = true;
      this.isChangingText = true;

      // The focus handlers are detached while the style changes, so the handle recreation does not
      // run these handlers recursively.
      this.comboBox.LostFocus -= new EventHandler(ComboBox_LostFocus);
      this.comboBox.GotFocus -= new EventHandler(ComboBox_GotFocus);

      this.comboBox.DropDownStyle = ComboBoxStyle.DropDown;
      this.comboBox.SelectionStart = 0;
      this.comboBox.SelectionLength = this.comboBox.Text.Length;

      this.comboBox.LostFocus += new EventHandler(ComboBox_LostFocus);
      this.comboBox.GotFocus += new EventHandler(ComboBox_GotFocus);

      this.isChangingText = false;
      this.gotFocus = false;
    }

    private void ComboBox_MouseClick(object sender, MouseEventArgs e)
    {
      if (e.Button != MouseButtons.Left)
        return;

      if (this.comboBox.DroppedDown)
        return;

      if (this.comboBox.DropDownStyle == ComboBoxStyle.DropDown)
        this.comboBox.DroppedDown = true;
    }

    private void ComboBox_LostFocus(object sender, EventArgs e)
    {
      if (SXUI.Application.IsShowingMessageBox || SXUI.Application.AreMessagesLocked)
        return;

      this.WriteTrace("ComboBox_LostFocus dropdown=" + (this.comboBox.DropDownStyle == ComboBoxStyle.DropDownList) + " focus=" + gotFocus);
      this.WriteTrace(Trace.MakeStackTraceText(new StackTrace()));
      this.WriteTrace(string.Empty);

      // If the control is already in DropDownList style, nothing was typed, so only the use count
      // is recorded.
      if (this.comboBox.DropDownStyle == ComboBoxStyle.DropDownList || this.gotFocus)
      {
        this.IncrementDocumentUse(this.Value);
        return;
      }

      // An empty text, or the "unspecified" text when no value is required, is treated as clearing
      // the value.
      if (!this.RequiresValue && (this.comboBox.Text == unspecifiedString || string.IsNullOrEmpty(this.comboBox.Text)) ||
          this.RequiresValue && string.IsNullOrEmpty(this.comboBox.Text))
      {
        this.comboBox.SelectedIndexChanged -= new EventHandler(comboBox_SelectedIndexChanged);
        this.comboBox.TextChanged -= new EventHandler(ComboBox_TextChanged);
        this.comboBox.SelectedIndex = -1;
        this.comboBox.TextChanged += new EventHandler(ComboBox_TextChanged);
        this.comboBox.SelectedIndexChanged += new EventHandler(comboBox_SelectedIndexChanged);

        this.Clear();
      }

      this.comboBox.LostFocus -= new EventHandler(ComboBox_LostFocus);
      this.comboBox.GotFocus -= new EventHandler(ComboBox_GotFocus);
      this.comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
      this.comboBox.LostFocus += new EventHandler(ComboBox_LostFocus);
      this.comboBox.GotFocus += new EventHandler(ComboBox_GotFocus);

      // With nothing selected after leaving edit mode, the first cached document or the first item
      // is picked, the latter only when a value is required and automatic filling is on.
      if (this.comboBox.SelectedIndex == -1)
      {
        if (this.comboBox.Items.Count == 0)
        {
          if (!this.documentsCache.IsEmpty)
            this.comboBox.SelectedItem = this.documentsCache[0];
        }
        else if (this.RequiresValue && this.isValueFilledAutomaticallyIfRequiresValue)
        {
          this.comboBox.SelectedIndex = 0;
        }
      }

      this.IncrementDocumentUse(this.Value);
    }

    private void comboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      this.WriteTrace("comboBox_SelectedIndexChanged");

      try
      {
        // A missing selection clears the value only when the list is closed, so browsing an open
        // list does not clear it.
        if (((this.comboBox.Items.Count > 0 && this.comboBox.SelectedIndex == -1) || this.comboBox.Items.Count == 0) && !this.comboBox.DroppedDown)
        {
          Clear();
        }
        else
        {
          int index;

          // Without a cache, or when an item is selected but the text is empty, combo and
          // Documents indices are taken to match one to one.
          if (this.documentsCache.IsEmpty || (this.comboBox.SelectedIndex > -1 && this.comboBox.Items.Count > 0 && string.IsNullOrEmpty(this.comboBox.Text)))
          {
            // pas de système de recherche => indices correspondants
            index = this.comboBox.SelectedIndex;
            this.comboBox.Text = this.comboBox.Items[this.comboBox.SelectedIndex].ToString();
          }
          else if (this.comboBox.Items.Count > 0 && !string.IsNullOrEmpty(this.comboBox.Text))
          {
            // système de recherche => l'indice du document courant est récupéré par le ToString() du document
            index = this.documentsCache.IndexOf(this.comboBox.Text);

            if (index == -1 && this.comboBox.Items.Count != this.Documents.Count &&
                (this.comboEquivalences.Count - 1) >= this.comboBox.SelectedIndex)
            {
              index = this.comboEquivalences[this.comboBox.SelectedIndex];
              this.comboBox.Text = this.comboBox.Items[this.comboBox.SelectedIndex].ToString();
            }
            else
            {
              if (this.comboBox.SelectedIndex > -1 && this.comboEquivalences.Count == (this.RequiresValue ? this.comboBox.Items.Count : this.comboBox.Items.Count - 1))
              {
                index = this.comboEquivalences[this.comboBox.SelectedIndex];
              }
              else
              {
                // incohérence des tailles => l'indice du document est pris par rapport à l'index de la combo
                if (this.comboBox.SelectedIndex > -1 &&
                  index != this.comboBox.SelectedIndex &&
                  comboEquivalences.Count != this.documentsCache.Count)
                {
                  index = this.comboBox.SelectedIndex;
                }
                else if (this.comboBox.Items.Count == this.Documents.Count)
                {
                  // il s'avère que la liste contient les mêmes éléments que Documents => on prend directement l'index souhaité (par rapport à la saisie)
                  index = this.comboBox.SelectedIndex;
                }
              }
            }
          }
          else
          {
            index = -1;
          }

          // With no value required, an index equal to Documents.Count is the trailing
          // "unspecified" item, so selecting it clears the value.
          if (!this.RequiresValue && index == this.Documents.Count &&
              this.comboBox.DropDownStyle == ComboBoxStyle.DropDownList)
          {
            // element "unspecified"
            this.comboBox.SelectedIndexChanged -= new EventHandler(comboBox_SelectedIndexChanged);
            this.comboBox.TextChanged -= new EventHandler(ComboBox_TextChanged);
            this.comboBox.SelectedIndex = -1;
            this.comboBox.TextChanged += new EventHandler(ComboBox_TextChanged);
            this.comboBox.SelectedIndexChanged += new EventHandler(comboBox_SelectedIndexChanged);

            this.Clear();
          }
          else
          {
            // While the user is typing with the list open, committing is put off until the
            // drop-down closes. comboBox_DropDownClosed calls this handler again.
            if (this.comboBox.DropDownStyle == ComboBoxStyle.DropDown && this.comboBox.DroppedDown)
              return;

            // dans la fonction Value, il y a des recherches de dernières versions sur les résultats du datagridview
            if (index > -1 && !this.RequiresValue && index < this.Documents.Count)
            {
              this.Value = this.Documents[index];
            }
            else if (index > -1 && this.RequiresValue)
            {
              this.Value = this.Documents[index];
            }
            else
            {
              this.Clear();
            }
          }
        }
      }
      catch (IndexOutOfRangeException)
      {
        // on vide dans le doute
        Clear();
      }

      // The grid is told the cell is dirty and the edit is ended right away, so a choice is
      // committed at once. The flag stops EndEdit from re-entering this block.
      if (this.dataGridView != null && this.dataGridView.EditingControl != null && this.dataGridView.EditingControl.Visible && !this.isDataGridViewEdited)
      {
        this.isDataGridViewEdited = true;
        this.dataGridView.NotifyCurrentCellDirty(true);
        this.dataGridView.EndEdit();
        this.isDataGridViewEdited = false;
      }
    }

    private void comboBox_DropDown(object sender, EventArgs e)
    {
      this.WriteTrace("comboBox_DropDown");

      // While typing reopens the list with some text, the documents are not reloaded, since that
      // would reset the filter.
      if (this.isChangingText && !string.IsNullOrEmpty(this.comboBox.Text))
        return;

      if (this.FillMode != DocumentEditFillMode.Custom)
        this.UpdateDocuments();

      FillCache();
      ResizeDropDownHeight();
    }

    private void ResizeDropDownHeight()
    {
      // Drop-down height is clamped to the 3..500 range: each item takes ItemHeight plus 2 pixels,
      // so 10 items of height 15 give 170, while 40 such items would give 680 and are clamped to
      // 500.
      this.comboBox.DropDownHeight = SX.Math.Fit(3, 500, this.comboBox.Items.Count * (this.comboBox.ItemHeight + 2));
    }

    private void FillCache()
    {
      WriteTrace("FillCache");

      // A cache that is already filled is kept, and the equivalences are reset to identity: combo
      // item i maps to cache entry i.
      if (!this.documentsCache.IsEmpty)
      {
        this.comboEquivalences.Clear();

        for (int i = 0; i < this.documentsCache.Count; i++)
          this.comboEquivalences.Add(i);

        return;
      }

      this.documentsCache.Clear();
      this.comboEquivalences.Clear();

      for (int i = 0; i < this.comboBox.Items.Count; i++)
      {
        // The "unspecified" entry is kept out of the cache, so cache positions line up with
        // documents only.
        if (!(this.comboBox.Items[i] is string) || ((string)this.comboBox.Items[i]) != unspecifiedString)
        {
          this.documentsCache.Add(this.comboBox.Items[i]);
          this.comboEquivalences.Add(i);
        }
      }
    }

    private void SearchAndFillItems()
    {
      WriteTrace("SearchAndFillItems");

      // Outside a typing session, every cached entry is re-added and the previously selected item
      // is selected again. While typing, only entries whose text contains the typed text, ignoring
      // case, are kept.
      string textComboBox = string.Empty;
      if (!this.isChangingText)
        textComboBox = (string)this.comboBox.SelectedItem;

      this.comboBox.Items.Clear();
      this.comboEquivalences.Clear();

      for (int i = 0; i < this.documentsCache.Count; i++)
      {
        if (this.comboBox.Text == string.Empty || this.documentsCache[i].ToString().IndexOf(this.comboBox.Text, StringComparison.CurrentCultureIgnoreCase) > -1 || !this.isChangingText)
        {
          this.comboBox.Items.Add(this.documentsCache[i]);
          this.comboEquivalences.Add(i);
        }
      }

      if (!this.RequiresValue)
        this.comboBox.Items.Add(unspecifiedString);

      if (!this.isChangingText)
        this.comboBox.SelectedItem = textComboBox;
    }

    private void comboBox_DropDownClosed(object sender, EventArgs e)
    {
      this.WriteTrace("comboBox_DropDownClosed");
      comboBox_SelectedIndexChanged(sender, e);
    }

    private void Documents_Cleared(object sender, EventArgs e)
    {
      this.WriteTrace("Documents_Cleared");

      if (this.ignoresValueChanged)
        return;

      Clear();

      if (this.RequiresValue)
      {
        // obligé de directement vider sinon 'startup item' apparaît
        ClearControl();
      }
      else
      {
        this.comboBox.Items.Clear();
        this.comboBox.Items.Add(unspecifiedString);
      }
    }

    void Documents_Removing(object inSender, ListWithEvents<DocumentValueTypeT>.RemovingEventArgs inEventArgs)
    {
      this.WriteTrace("Documents_Removing");

      // Removals made during a batch that is not yet sorted are skipped, as is any index outside
      // Documents.
      if (inEventArgs.Index < 0 || inEventArgs.Index >= this.Documents.Count || isItemAddedOrRemoved)
        return;

      DocumentValueTypeT document = Documents[inEventArgs.Index];

      if (IsNullOrEmpty(document))
        return;

      if (AreEquals(document, this.Value))
        Clear();
    }

    private void comboBox_DrawItem(object sender, DrawItemEventArgs e)
    {
      if (!this.CanDraw)
        return;

      if (e.Index < 0)
        return;

      int index;

      // Combo indices are mapped to Documents indices through comboEquivalences while a cache
      // exists, so the filtered list draws the right documents.
      if (!this.documentsCache.IsEmpty && e.Index < this.comboEquivalences.Count)
        index = this.comboEquivalences[e.Index];
      else
        index = e.Index;

      DocumentValueTypeT document;

      if (index < this.Documents.Count)
        document = this.Documents[index];
      else
        document = default(DocumentValueTypeT);

      // Draw the text
      this.DrawItem(e.Graphics, document, e.Bounds, e.State);
    }

    internal void DrawItem(Graphics inGraphics, DocumentValueTypeT inDocument, Rectangle inBounds, DrawItemState inState)
    {
      string text;
      Image image = null;

      if (!IsNullOrEmpty(inDocument))
      {
        image = this.GetItemImage(inDocument);

        int index = this.Documents.IndexOf(inDocument);

        if (!this.documentsCache.IsEmpty)
          index = this.comboEquivalences.IndexOf(index);

        if (index >= 0 && index < this.comboBox.Items.Count)
          text = this.comboBox.Items[index] as string;
        else
          text = GetDocumentName(inDocument);
      }
      else
      {
        text = this.unspecifiedString;
      }

      if (string.IsNullOrEmpty(text))
        return;

      // The entry for the most recently used document is underlined only while the list is open.
      DocumentEditBase<DocumentValueTypeT>.DrawItem(inGraphics, image, text, inBounds, inState, this.ContainsFocus, Application.Font,
        this.comboBox.DroppedDown && this.lastDocumentUsing != null && inDocument != null && inDocument.Equals(this.lastDocumentUsing));
    }

    internal static void DrawItem(Graphics inGraphics, Image inImage, string inText, Rectangle inBounds, DrawItemState inState, bool inContainsFocus, Font inFont, bool inDrawUnderline)
    {
      if (inText == null)
        throw new ArgumentNullException("inText");

      // The edit portion of the combo is never painted as selected, only the items in the
      // drop-down list.
      bool selected = (inState & DrawItemState.Selected) != 0 && (inState & DrawItemState.ComboBoxEdit) == 0;
      bool disabled = (inState & DrawItemState.Disabled) != 0;

      using (SolidBrush brush = new SolidBrush(selected ? Colors.ActiveTopColor : Colors.DialogBackColor))
        inGraphics.FillRectangle(brush, inBounds);

      if (inContainsFocus && (inState & DrawItemState.ComboBoxEdit) != 0)
      {
        Rectangle rectangle = new Rectangle(inBounds.Left, inBounds.Top, inBounds.Width - 1, inBounds.Height - 1);

        using (Pen blackPen = new Pen(SX.Drawing.Color.Gray))
        {
          blackPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
          inGraphics.DrawRectangle(blackPen, rectangle);
        }
      }

      if (inDrawUnderline)
        inGraphics.DrawLine(Renderer.DialogTextPen, inBounds.Left + (inImage != null ? inImage.Width : 0) + (DpiHelper.MultiplyByScaleFactor(10)), inBounds.Bottom - 1, inBounds.Right - (inImage != null ? inImage.Width : 0) - (DpiHelper.MultiplyByScaleFactor(10)), inBounds.Bottom - 1);

      // Draw icon
      if (inImage != null)
      {
        int iconLeft = inBounds.Left + (DpiHelper.MultiplyByScaleFactor(2));
        int iconTop = inBounds.Top + ((inBounds.Height - inImage.Height) / 2);

        if (!disabled)
          inGraphics.DrawImageUnscaled(inImage, iconLeft, iconTop);
        else
          ControlPaint.DrawImageDisabled(inGraphics, inImage, iconLeft, iconTop, ZalsaNia.Kernel.SX.Drawing.Color.Empty);
      }

      // Draw text
      TextRenderer.DrawText(inGraphics, inText, inFont, new Point(inBounds.Left + (DpiHelper.MultiplyByScaleFactor(20)), (inBounds.Top + (inBounds.Height / 2) - (inFont.Height / 2))),
        disabled ? Colors.DialogDisabledTextColor : selected ? Colors.DialogTextColor : Colors.DialogTextColor);
    }

    private void comboBox_BitmapToolTipShowing(object sender, BitmapToolTipShowingEventArgs e)
    {
      int index;

      if (!this.documentsCache.IsEmpty && e.Index > -1 && e.Index < this.comboEquivalences.Count)
        index = this.comboEquivalences[e.Index];
      else
        index = e.Index;

      // The event index is replaced with the Documents index, so handlers of
      // OnBitmapToolTipShowing see a document position, not a combo position.
      e.Index = index;

      if (index > -1 && index < this.Documents.Count)
      {
        DocumentValueTypeT document = this.Documents[index];
        e.TextTop = string.Format("{0} ({1})", GetDocumentName(document), GetDocumentProjectName(document));
        e.TextBottom = GetDocumentPath(this.Documents[index]);
      }

      this.OnBitmapToolTipShowing(e);
    }

    private void comboBox_SizeChanged(object sender, EventArgs e)
    {
      this.Height = this.comboBox.Height;
    }

    private void ComboBox_PrepareToolTipText(object sender, IndexToolTipShowingEventArgs e)
    {
      int index;

      if (!this.documentsCache.IsEmpty && e.Index > -1 && e.Index < this.comboEquivalences.Count)
        index = this.comboEquivalences[e.Index];
      else
        index = e.Index;

      if (index > -1 && index < this.Documents.Count)
      {
        e.TextTop = string.Format("{0} ({1})", GetDocumentName(this.Documents[index]), GetDocumentProjectName(this.Documents[index]));
        e.TextTop = GetDocumentName(this.Documents[index]);
        e.TextBottom = GetDocumentPath(this.Documents[index]);
      }

      string text = string.Empty;

      if (!string.IsNullOrEmpty(this.TopTextToolTip))
        text = this.TopTextToolTip;

      if (!string.IsNullOrEmpty(this.BottomTextToolTip))
        text += this.BottomTextToolTip;

      if (string.IsNullOrEmpty(text))
        return;

      this.ToolTipText = text;
    }

    /// <summary>
    /// Increments the count of use of a document.
    /// </summary>
    /// <param name="inValue"></param>
    public void IncrementDocumentUse(DocumentValueTypeT inValue)
    {
      if (!this.enableSortingDocumentsByUsingCount)
        return;

      MinorRevisionId minorRevisionId = null;

      // A null value is still recorded, with a null revision id, but a non-null document with no
      // revision id is skipped.
      if (inValue != null)
      {
        minorRevisionId = this.GetMinorRevisionId(inValue);

        if (minorRevisionId == null)
          return;
      }

      if (Application.CurrentDocument == null)
        return;

      // The increment is queued against the store per control and per type of the current
      // document, and sorting later reads the counts by the same type.
      DocumentEditBaseDocumentsUsingStore.Store.AddPendingIncrement(this, Application.CurrentDocument.GetType(), minorRevisionId);
    }

    private void WriteTrace(string inText)
    {
      if (!this.isTraceActive)
        return;

      Trace.WriteTimeAndLine("DocumentEditBase: " + inText);
    }
  }
}
