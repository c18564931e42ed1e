/*
 * Edits a PDM search in a Windows Forms user control and runs it. A condition grid, a document
 * type list, a parent scope combo box, classification criteria and toolbar toggles all feed one
 * SearchDefinition, and the Refresh button or F5 runs it through the current PDM client into the
 * shared docked search result control. UpdateWithSearchDefinition loads a definition into the
 * controls, and GetCurrentSearchDefinition reads them back into a fresh one. Most user edits first
 * raise the cancelable ContentModifying event, calling view.InvalidateData instead when a listener
 * cancels; they then mark the search stale with a warning refresh icon and raise ContentModified,
 * with CurrentActionName naming the change. Shared flags keep a loading pass from reporting edits
 * and block reentrant reloads while listeners react.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.TX.Classifications;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Pdm.Finder;
using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Documents;
using ZalsaNia.Kernel.WX.DragDrop;
using ZalsaNia.Kernel.WX.Drawing;
using ZalsaNia.Kernel.WX.Pdm.Classifications;
using ZalsaNia.Kernel.WX.Pdm.Dialogs;
using ZalsaNia.Kernel.WX.Pdm.Search.Result;
using ZalsaNia.Kernel.WX.ToolStrips;

using ClassificationCriterionHandle = ZalsaNia.Kernel.WX.Pdm.Classifications.ClassificationCriteriaDialog.ClassificationCriterionHandle;
using ComboBox = ZalsaNia.Kernel.WX.Controls.ComboBox;
using Reporting = ZalsaNia.Kernel.SX.UI.Reporting;
using ResourceDictionary = ZalsaNia.Kernel.SX.ResourceDictionary;
using ToolStrip = ZalsaNia.Kernel.WX.ToolStrips.ToolStrip;
using ToolStripButton = ZalsaNia.Kernel.WX.ToolStrips.ToolStripButton;

namespace ZalsaNia.Kernel.WX.Pdm.Search.Definition
{
	/// <summary>
	/// The control shows up in the designer toolbox; its layout comes from InitializeComponent, and
	/// the constructor adds the toolbar buttons and event wiring.
	/// </summary>
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(System.Windows.Forms.DataGridView))]
	public class SearchDefinitionControl : ZalsaNia.Kernel.WX.Controls.UserControl
	{
	    #region ClickSaveOrSaveAsButtonEventHandler

		public delegate void ClickSaveOrSaveAsButtonEventHandler(object sender, System.EventArgs e);
		#endregion
		#region ContentModifyingEventHandler

		/// <summary>
		/// Raised with a CancelEventArgs before a user change is applied. When a listener sets
		/// Cancel, the handler drops the change and calls view.InvalidateData instead.
		/// </summary>
		public event System.ComponentModel.CancelEventHandler ContentModifying;
		#endregion
		#region ContentModifiedEventHandler

	    /// <summary>
	    /// Raised with null event args after a change is applied. Listeners can read
	    /// CurrentActionName to label it. OnContentModified raises it only after the first
	    /// UpdateWithSearchDefinition and never while that method is running.
	    /// </summary>
	    public event System.EventHandler ContentModified;
		#endregion
	    
	    #region Properties

	    public string windowTitle = "";
		#endregion
		#region Properties

		/// <summary>
		/// True while the refresh button shows the warning bitmap. UpdateRefreshImage uses it so
		/// that the bitmap is reloaded only when the state flips.
		/// </summary>
		bool isWarningImageOnRefresh;
		#endregion
		#region Properties

		/// <summary>
		/// Set in the constructor and each time UpdateRefreshImage switches to the warning image;
		/// no code here resets it to false.
		/// </summary>
		public bool isNewSearch;
		#endregion
		#region Properties
		/// <summary>
		/// True when the shown results no longer match the controls. Edits and
		/// InvalidRefreshStripButton set it; RefreshDatas and the refresh click clear it.
		/// </summary>
		public bool isSearchToUpdate;
		#endregion
		#region Properties

		/// <summary>
		/// Holds the last definition loaded by UpdateWithSearchDefinition or built by
		/// GetCurrentSearchDefinition, which overwrites it on every call. RefreshDatas runs this
		/// one when the host document is not dirty.
		/// </summary>
		private ZalsaNia.Kernel.TX.Pdm.Finder.SearchDefinition currentSearchDefinition;
 		#endregion
 	    #region Fields
 
 		/// <summary>
 		/// Its image alternates between the normal and the warning bitmap to show whether a refresh
 		/// is pending.
 		/// </summary>
 		private ZalsaNia.Kernel.WX.ToolStrips.ToolStripButton refreshStripButton;
 	
 		private ZalsaNia.Kernel.WX.ToolStrips.ToolStripButton quickSearchUpperLowerSensitivityStripButton;
 	
 		private ZalsaNia.Kernel.WX.ToolStrips.ToolStripButton thumbStripButton;
 	
 		private ZalsaNia.Kernel.WX.ToolStrips.ToolStripButton projectReferencesStripButton;
 	
 		private ZalsaNia.Kernel.WX.ToolStrips.ToolStripButton previewStripButton;
 		#endregion
 		#region Properties
 
 		/// <summary>
 		/// Sent with the definition to ExecuteSearch, and compared with the result grid's last
 		/// applied id to decide whether column layout is saved.
 		/// </summary>
 		private string searchDefinitionId;
 		#endregion
 		#region Properties
 
 		/// <summary>
 		/// Only seeds the checked state of the case toggle when the constructor builds it. The
 		/// toggle's handler stores its state in caseSensitiveModeEnabled instead.
 		/// </summary>
 		private bool isQuickSearchUpperLowerSensitive;
 		#endregion
 		#region Properties
 
 		private ZalsaNia.Kernel.TX.Properties.PropertyList documentTypes;
 		#endregion
 		#region Properties
 
 		/// <summary>
 		/// The private MakeClassificationCriteria and the deletion handler pass null rather than an
 		/// empty list when nothing is left.
 		/// </summary>
 		private List<ZalsaNia.Kernel.WX.Pdm.Classifications.ClassificationCriteriaDialog.ClassificationCriterionHandle> classificationCriteria;
 		#endregion
 		#region Properties
 
 		private bool takesAllRevisions;
 		#endregion
 		#region Properties
 
 		/// <summary>
 		/// Node objects whose content the search covers; null stands for the All scope entry. The
 		/// combo handler compares new lists with HasSameContent, so choosing an equivalent scope
 		/// again does not mark the search stale.
 		/// </summary>
 		private List<ZalsaNia.Kernel.TX.Pdm.INodeObject> parentsToScan;
 		#endregion
 		#region Properties
 
 		private bool searchInReferencedProjects;
 		#endregion
 		#region Properties
 
 		private bool showFirstResultInProjectTree;
 		#endregion
 		#region Properties
 
 		/// <summary>
 		/// Host view. Its InvalidateData is called whenever a ContentModifying listener cancels,
 		/// and its Document.IsDirty picks which definition RefreshDatas executes.
 		/// </summary>
 		private ZalsaNia.Kernel.WX.Views.View view;
 		#endregion
 		#region Fields
 
 		/// <summary>
 		/// Set at the end of every UpdateWithSearchDefinition call. Until the first one,
 		/// OnContentModified raises nothing, so filling the controls at startup produces no change
 		/// events.
 		/// </summary>
 		private bool isInitialized;
 		#endregion
 		#region Fields
 		
 		/// <summary>
 		/// Written by the case toggle handler and copied into each definition that
 		/// GetCurrentSearchDefinition builds.
 		/// </summary>
 		private bool caseSensitiveModeEnabled;
 		#endregion
 		#region Fields
 
 		/// <summary>
 		/// Cleared for the whole of UpdateWithSearchDefinition and restored in its finally block,
 		/// so control changes made while loading a definition do not reach ContentModified
 		/// listeners.
 		/// </summary>
 		private bool notifyContentModified;
 		#endregion
 		#region Fields
 		
 		/// <summary>
 		/// True only while ContentModified listeners run. A listener that pushes a definition back
 		/// through UpdateWithSearchDefinition is ignored, so the controls being edited are not
 		/// rebuilt in the middle of the edit.
 		/// </summary>
 		private bool updateWithSearchDefinitionDisabled;
 		#endregion
 		#region Fields
 
		/// <summary>
		/// Extensions preselected by SelectInitialDocumentTypes. List.Contains compares them with
		/// ordinal string equality against IDocumentType.FileExtension, so letter case must match
		/// exactly.
		/// </summary>
		private static List<string> initialSelectedDocuments = new List<string>()
		{
			".TopPrt",
			".TopFam",
			".TopAsm",
			".TopDft"
		};
		#endregion
		#region Fields
 		
		/// <summary>
		/// Short label for the last change, set just before OnContentModified so listeners can read
		/// it through CurrentActionName.
		/// </summary>
		private string currentActionName;
		#endregion
		#region Properties
		
		/// <summary>
		/// Built in OnLoad with a single Delete entry. comboBoxProjects_MouseDown attaches it only
		/// while a node entry is selected.
		/// </summary>
		private ContextMenu contextMenu;
		#endregion
		#region Properties

		/// <summary>
		/// Combo index in effect after the previous selection change. The browse branch restores it
		/// when the dialog returns no object, so the "..." entry does not stay selected.
		/// </summary>
		private int selectedParentIndex;
		#endregion
		#region Fields

		/// <summary>
		/// Windows key-down message id; ProcessKeyPreview checks for it to catch F5.
		/// </summary>
		private const int WmKeyDown = 0x0100;
		#endregion
		#region Fields

		private System.ComponentModel.IContainer components = null;
		private ZalsaNia.Kernel.WX.Controls.SplitContainer splitContainer1;
		private ZalsaNia.Kernel.WX.Controls.Label pdmProjectslabel;
		private ZalsaNia.Kernel.WX.Controls.ComboBox comboBoxProjects;
		private ZalsaNia.Kernel.WX.Controls.Label pdmClassificationlabel;
		private ZalsaNia.Kernel.WX.Controls.Button pdmClassificationButton;
		private ZalsaNia.Kernel.WX.Controls.Label documentTypesLabel;
		private ZalsaNia.Kernel.WX.Documents.PdmDocumentTypeListEdit documentTypeListEdit;
		private ZalsaNia.Kernel.WX.ToolStrips.ToolStrip toolStripTemplate;
		private ZalsaNia.Kernel.WX.ToolStrips.ToolStrip toolStripRight;
		private PdmConditionDataGridView conditionDataGridView;
		private ZalsaNia.Kernel.WX.Controls.CheckBox checkBoxShowFirstResult;
		#endregion

		#region class ComboBoxItem

		/// <summary>
		/// Combo box entry that wraps either a localized label string for a fixed scope choice or
		/// an IPdmObject node picked by the user.
		/// </summary>
		private class ComboBoxItem
		{
			private object itemValue;

			public ComboBoxItem(object inValue)
			{
				this.itemValue = inValue;
			}

			public object ItemValue
			{
				get
				{
					return itemValue;
				}
			}

			/// <summary>
			/// Returns null for node entries, so comparisons against label strings fail for them.
			/// </summary>
			public string ItemValueAsString
			{
				get
				{
					return itemValue as string;
				}
			}

			/// <summary>
			/// Supplies the displayed text. A string is shown as is, a PDM object shows its full
			/// object path, and anything else shows "&lt;not set&gt;".
			/// </summary>
			public override string ToString()
			{
				string item = itemValue as string;
				if (item == null)
				{
					IPdmObject pdmObject = itemValue as IPdmObject;
					if (pdmObject == null)
					{
						return "<not set>";
					}
					return pdmObject.GetFullObjectPath();
				}
				return item;
			}

			/// <summary>
			/// Both values are typed object, so == is reference equality even for strings. Two
			/// items match only when they wrap the same instance, and combo Contains, IndexOf and
			/// SelectedItem lookups depend on this.
			/// </summary>
			public override bool Equals(object obj)
			{
				ComboBoxItem comboBoxItem = obj as ComboBoxItem;
				if (comboBoxItem == null)
				{
					return false;
				}
				return this.itemValue == comboBoxItem.itemValue;
			}

			public override int GetHashCode()
			{
				return base.GetHashCode();
			}
		}
		#endregion

	    #region Constructors

	    /// <summary>
	    /// Order matters here. InitializeComponent creates the child controls, Initialize wires the
	    /// grid events, and the buttons are then added in sequence, so the left strip reads
	    /// refresh, thumbnails, case toggle. On the right strip, help and preview are right-aligned
	    /// after the references toggle.
	    /// </summary>
	    public SearchDefinitionControl(ZalsaNia.Kernel.WX.Views.View inView)
	    {
	        InitializeComponent();
	        this.toolStripTemplate.ImageScalingSize = ToolStrip.DefaultImageSize;
	        this.toolStripRight.ImageScalingSize = ToolStrip.DefaultImageSize;
	        System.Resources.ResourceManager resources = Resources.Manager;

	        isNewSearch = true;
	        currentSearchDefinition = new ZalsaNia.Kernel.TX.Pdm.Finder.SearchDefinition();

	        Initialize();

	        view = inView;

            toolStripTemplate.Style = ToolStripStyle.Filled;
            toolStripTemplate.BackColor = (Color)Colors.DialogBackColor;
			// Refresh button
			this.toolStripTemplate.Location = new System.Drawing.Point(0, 2);

            refreshStripButton = new ToolStripButton(ResourceDictionary.GetResourceBitmap(typeof(SearchDefinitionControl), "Refresh"), resources.GetString("refreshStripButton.ToolTipText"), ToolStrip.DefaultImageSize);
	        refreshStripButton.Click += new EventHandler(refreshStripButton_Click);
	        this.toolStripTemplate.Items.Add(refreshStripButton);

            thumbStripButton = new ToolStripButton(ResourceDictionary.GetResourceBitmap(typeof(SearchDefinitionControl), "Thumbs"), resources.GetString("Show Thumbs"), ToolStrip.DefaultImageSize);
	        thumbStripButton.Checked = false;
	        thumbStripButton.CheckedChanged += new System.EventHandler(thumbStripButton_CheckedChanged);
	        thumbStripButton.CheckOnClick = true;
	        this.toolStripTemplate.Items.Add(thumbStripButton);

            quickSearchUpperLowerSensitivityStripButton = new ToolStripButton(ResourceDictionary.GetResourceBitmap(typeof(SearchDefinitionControl), "UpperLower"), resources.GetString("quickSearchUpperLowerSensitivityStripButton.ToolTipText"), ToolStrip.DefaultImageSize);
		    // The backing field still holds its default false at this point, so the toggle starts
		    // unchecked.
		    quickSearchUpperLowerSensitivityStripButton.Checked = IsQuickSearchUpperLowerSensitive;
		    quickSearchUpperLowerSensitivityStripButton.CheckedChanged += new System.EventHandler(quickSearchUpperLowerSensitivityStripButton_CheckedChanged);
		    quickSearchUpperLowerSensitivityStripButton.CheckOnClick = true;
            this.toolStripTemplate.Items.Add(quickSearchUpperLowerSensitivityStripButton);

		    this.documentTypeListEdit.SelectedItemsModified += new System.EventHandler(documentTypeListEdit_ValuesModified);
		    this.comboBoxProjects.ReadOnly = true;
		    // Read-only list; this handler is detached around every programmatic selection change
		    // elsewhere so that loading does not count as a user choice.
		    this.comboBoxProjects.SelectedIndexChanged += new System.EventHandler(pdmProjectscomboBox_SelectedIndexChanged);

			this.toolStripRight.Style = ToolStripStyle.Filled;
            this.toolStripRight.BackColor = (Color)Colors.DialogBackColor;
			// The right strip starts at the combo box's right edge; SetRightButtonsLocation later
			// stretches it to the control's right side.
			this.toolStripRight.Location = new System.Drawing.Point(comboBoxProjects.Right, 2);

            projectReferencesStripButton = new ToolStripButton(ResourceDictionary.GetResourceBitmap(typeof(SearchDefinitionControl), "References"), resources.GetString("projectReferencesStripButton.ToolTipText"), ToolStrip.DefaultImageSize);
	        projectReferencesStripButton.Checked = false;
	        projectReferencesStripButton.CheckedChanged += new System.EventHandler(projectReferencesStripButton_CheckedChanged);
	        projectReferencesStripButton.CheckOnClick = true;
	        this.toolStripRight.Items.Add(projectReferencesStripButton);

            checkBoxShowFirstResult.CheckedChanged += new System.EventHandler(CheckBoxShowFirstResult_CheckedChanged);

			ToolStripButton helpStripButton = new ToolStripButton(ZalsaNia.Kernel.WX.Dialogs.Tools.GetHelpBitmap(new Size(24,24)), resources.GetString("helpStripButton.ToolTipText"));
			helpStripButton.Click += new EventHandler(helpStripButton_Click);
			helpStripButton.Alignment = ToolStripItemAlignment.Right;
			this.toolStripRight.Items.Add(helpStripButton);

			previewStripButton = new ToolStripButton(ResourceDictionary.GetResourceBitmap(typeof(ZalsaNia.Kernel.WX.Pdm.Controls.PreviewWindow), ""), resources.GetString("Show Preview"), ToolStrip.DefaultImageSize);
			previewStripButton.Checked = false;
			previewStripButton.CheckedChanged += new System.EventHandler(previewStripButton_CheckedChanged);
			previewStripButton.CheckOnClick = true;
			previewStripButton.Alignment = ToolStripItemAlignment.Right;
			this.toolStripRight.Items.Add(previewStripButton);

            conditionDataGridView.CellValueChanged += new DataGridViewCellEventHandler(ConditionDataGridView_CellValueChanged);

			//search result
		    this.SizeChanged += new EventHandler(PdmFinder_SizeChanged);
            // Static event from the client store; when the current client stops, the combo
            // selection handler is detached.
            PdmClientStore.CurrentPdmClientStopped += new EventHandler(PdmServerStore_CurrentPdmServerStopped);

            // Without a current client the lists stay empty; with one, columns, document types and
            // the scope list are filled now.
            if (PdmClientStore.CurrentPdmClient != null)
            {
                InitializeControlsContent();
            }
        }

        /// <summary>
        /// Turns on drop support for the condition grid and attaches its row handlers through
        /// RegisterEvents.
        /// </summary>
        public void Initialize()
        {
            conditionDataGridView.AllowDrop = true;
            RegisterEvents(true);
        }

	    /// <summary>
	    /// Grid columns are built at load time rather than in the constructor; the Delete menu item
	    /// removes the selected node entry from the combo.
	    /// </summary>
	    protected override void OnLoad(System.EventArgs e)
	    {
		    base.OnLoad(e);
		    conditionDataGridView.InitializeColumns();

			contextMenu = new ContextMenu();
            contextMenu.MenuItems.Add(Resources.Manager.GetString("Delete"), new EventHandler(Delete_Click));
	    }

	    #endregion

	    #region Interface

        /// <summary>
        /// Adds or removes the same three grid handlers. Removing with new delegate instances works
        /// because delegates compare equal when target and method match.
        /// </summary>
        private void RegisterEvents(bool inRegister)
        {
            if (inRegister)
            {
                conditionDataGridView.RowsRemoved += new DataGridViewRowsRemovedEventHandler(ConditionDataGridView_RowsRemoved);
                conditionDataGridView.RowsGrouped += new EventHandler(ConditionDataGridView_RowsGrouped);
                conditionDataGridView.RowsUnGrouped += new EventHandler(ConditionDataGridView_RowsUnGrouped);
            }
            else
            {
                conditionDataGridView.RowsRemoved -= new DataGridViewRowsRemovedEventHandler(ConditionDataGridView_RowsRemoved);
                conditionDataGridView.RowsGrouped -= new EventHandler(ConditionDataGridView_RowsGrouped);
                conditionDataGridView.RowsUnGrouped -= new EventHandler(ConditionDataGridView_RowsUnGrouped);
            }
        }

        private void ConditionDataGridView_RowsRemoved(Object sender, DataGridViewRowsRemovedEventArgs e)
        {
            // Once only one row is left, any selection in the grid is cleared.
            if (conditionDataGridView.Rows.Count == 1)
            {
                conditionDataGridView.ClearSelection();
            }

            CancelEventArgs myEventArg = new CancelEventArgs();
            OnContentModifying(myEventArg);

            if (myEventArg.Cancel)
            {
                view.InvalidateData();
                return;
            }

            isSearchToUpdate = true;
            UpdateRefreshImage();
            // Rows removed while the grid is clearing or adding template rows belong to a
            // programmatic reload. They still mark the search stale but are not reported as an
            // edit.
            if (!conditionDataGridView.IsClearingRows && !conditionDataGridView.AddingTemplateRows)
            {
                currentActionName = ZalsaNia.Kernel.WX.Pdm.Search.Definition.Resources.Manager.GetString("Delete condition");
                OnContentModified();
            }
        }

        /// <summary>
        /// Grouping changes raise ContentModified without asking ContentModifying first and without
        /// marking the search stale.
        /// </summary>
        private void ConditionDataGridView_RowsUnGrouped(Object sender, EventArgs e)
        {
            if (!conditionDataGridView.IsClearingRows && !conditionDataGridView.AddingTemplateRows)
            {
                currentActionName = ZalsaNia.Kernel.WX.Pdm.Search.Definition.Resources.Manager.GetString("Ungroup conditions");
                OnContentModified();
            }
        }

        private void ConditionDataGridView_RowsGrouped(Object sender, EventArgs e)
        {
            if (!conditionDataGridView.IsClearingRows && !conditionDataGridView.AddingTemplateRows)
            {
                currentActionName = ZalsaNia.Kernel.WX.Pdm.Search.Definition.Resources.Manager.GetString("Group conditions");
                OnContentModified();
            }
        }

	    #endregion

		#region Properties

        /// <summary>
        /// Hidden from the property grid and from designer serialization; the value simply passes
        /// through to the base control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color BackColor
	    {
		    get
		    {
			    return base.BackColor;
		    }
		    set
		    {
			    base.BackColor = value;
		    }
	    }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color ForeColor
	    {
		    get
		    {
			    return base.ForeColor;
		    }
		    set
		    {
			    base.ForeColor = value;
		    }
	    }
		#endregion

		#region Properties

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal List<INodeObject> ParentsToScan
        {
            get
            {
                return this.parentsToScan;
            }
            set
            {
                this.parentsToScan = value;
            }
        }
        #endregion
        #region Properties
        
        /// <summary>
        /// Plain stored flag with no side effects.
        /// </summary>
        public bool TakesAllRevisions
        {
            get
            {
                return this.takesAllRevisions;
            }
            set
            {
                this.takesAllRevisions = value;
            }
        }
		#endregion
		#region Properties
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsQuickSearchUpperLowerSensitive
		{
            get
            {
                return this.isQuickSearchUpperLowerSensitive;
            }
            set
            {
                this.isQuickSearchUpperLowerSensitive = value;
            }
        }
		#endregion
		#region Properties

        /// <summary>
        /// The setter re-syncs the document type list edit through UpdateSelectedDocuments and
        /// raises neither change event itself.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ZalsaNia.Kernel.TX.Properties.PropertyList DocumentTypes
        {
            get
            {
                return this.documentTypes;
            }
            set
            {
                documentTypes = value;
                UpdateSelectedDocuments();
            }
        }
		#endregion
		#region Properties
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal bool SearchInReferencedProjects
        {
            get
            {
                return this.searchInReferencedProjects;
            }
            set
            {
                this.searchInReferencedProjects = value;
            }
        }
		#endregion
		#region Properties

        /// <summary>
        /// The setter first asks ContentModifying and stops if a listener cancels. It then stores
        /// the list and writes the first criterion's description on the button, adding " ..." when
        /// there are more; criteria "Steel" and "Cast" give "Steel ...". ContentModified is raised
        /// only when that text changes. A null or empty list restores the button's resource text,
        /// and the search is always marked stale.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal List<ClassificationCriterionHandle> ClassificationCriteria
        {
            get
            {
                return this.classificationCriteria;
            }
            set
            {
                CancelEventArgs myEventArg = new CancelEventArgs();
                OnContentModifying(myEventArg);

                if (myEventArg.Cancel)
                {
                    view.InvalidateData();
                    return;
                }

                this.classificationCriteria = value;
                if (value != null && value.Count > 0)
                {
                    ClassificationCriterionHandle criterion = value[0];
                    string descriptionToPut = criterion.Description;
                    if (value.Count > 1)
                    {
                        descriptionToPut += " ...";
                    }

                    bool isSameDescription = pdmClassificationButton.Text == descriptionToPut;
                    if (!isSameDescription)
                    {
                        OnContentModified();
                    }
                    this.pdmClassificationButton.Text = descriptionToPut;
                }
                else
                {
                    ComponentResourceManager resources = new ComponentResourceManager(typeof(SearchDefinitionControl));
                    this.pdmClassificationButton.Text = resources.GetString("pdmClassificationButton.Text");
                }
                InvalidRefreshStripButton();
            }
        }

        /// <summary>
        /// Flattens the handles into a criterion list in the same order, with capacity preset to
        /// the count; returns null when there are no handles.
        /// </summary>
        public ZalsaNia.Kernel.TX.Classifications.ClassificationCriterionList MakeClassificationCriteria()
        {
            if (classificationCriteria == null || classificationCriteria.Count == 0)
            {
                return null;
            }
            else
            {
                ClassificationCriterionList retValue = new ClassificationCriterionList(classificationCriteria.Count);
                foreach (ClassificationCriterionHandle handle in classificationCriteria)
                {
                    retValue.Add(handle.Criterion);
                }
                return retValue;
            }
        }
		#endregion
		#region Properties
        public string SearchDefinitionId
        {
            get
            {
                return this.searchDefinitionId;
            }
            set
            {
                this.searchDefinitionId = value;
            }
        }
		#endregion
		#region Properties
        
        /// <summary>
        /// Label of the last change; handlers overwrite it before raising ContentModified.
        /// </summary>
        public string CurrentActionName
        {
            get
            {
                return currentActionName;
            }
            set
            {
                currentActionName = value;
            }
        }
		#endregion

		#region Methods

		/// <summary>
		/// With no listener attached, Cancel stays false and the change goes ahead.
		/// </summary>
		private void OnContentModifying(CancelEventArgs e)
		{
			if (this.ContentModifying != null)
			{
				this.ContentModifying(this, e);
			}
		}
		#endregion
        #region Methods

        /// <summary>
        /// Does nothing before initialization. The disable flag is reset in finally, so an
        /// exception in a listener does not leave UpdateWithSearchDefinition blocked.
        /// </summary>
        private void OnContentModified()
        {
            if (isInitialized)
            {
                try
                {
                    updateWithSearchDefinitionDisabled = true;
                    if (notifyContentModified)
                    {
                        if (this.ContentModified != null)
                        {
                            this.ContentModified(this, null);
                        }
                    }
                }
                finally
                {
                    updateWithSearchDefinitionDisabled = false;
                }
            }
        }
        #endregion
		#region Methods

		/// <summary>
		/// At design time no search runs; only the header menu and refresh state are reset.
		/// Afterwards the preview follows the first selected result row. The argument is not read
		/// in this method.
		/// </summary>
		public void RefreshDatas(bool inShowFirstResultInProjectTree)
		{
            if ((!IsDesigned))
            {
                // When the column count equals the first visible column index, the result grid is
                // initialized instead of searching.
                if (SearchResultControl.DockedControl.ColumnCount == SearchResultControl.DockedControl.DataGridView.FirstVisibleColumnIx)
                {
                    SearchResultControl.DockedControl.InitializeDatas();
                }
                else if (view.Document.IsDirty)
                {
                    PdmClientStore.CurrentPdmClient.ExecuteSearch(GetCurrentSearchDefinition(false), searchDefinitionId);
                }
                else
                {
                    PdmClientStore.CurrentPdmClient.ExecuteSearch(currentSearchDefinition, searchDefinitionId);
                }
                // Cleared before the selection check, so the preview stays empty when no cell is
                // selected.
                SearchResultControl.DockedControl.PreviewWindowRevision.MinorRevisionId = null;
            }
			SearchResultControl.DockedControl.ResetColumnHeadersContexMenuStrip();
			isSearchToUpdate = false;
			UpdateRefreshImage();

			if (SearchResultControl.DockedControl.SelectedCells.Count != 0)
			{
				
            	// Uses the row of the first selected cell; its minor revision is copied to the
            	// matching large icon item and to the preview window, which is then repainted.
            	int minRow = SearchResultControl.DockedControl.SelectedCells[0].RowIndex;
                SearchResultDataGridView.HierachicalListView hierachicalListView = SearchResultControl.DockedControl.LargeIconListView as SearchResultDataGridView.HierachicalListView;
                SearchResultDataGridView.HierachicalListViewItem item = hierachicalListView.GetItemFromRow(SearchResultControl.DockedControl.Rows[minRow]);
				if (item != null)
				{
		            item.MinorRevisionId = SearchResultControl.DockedControl.GetItemMinorRevisionId(minRow);
					SearchResultControl.DockedControl.PreviewWindowRevision.MinorRevisionId = item.MinorRevisionId;
					SearchResultControl.DockedControl.PreviewWindowRevision.Invalidate(true);
				}
			}
		}

		/// <summary>
		/// Stretches the right strip from its left edge to this control's right edge, less its
		/// right margin, and matches the left strip's height. With Right 600, Left 250 and margin
		/// 3, the width is 347.
		/// </summary>
		private void SetRightButtonsLocation()
		{
			this.toolStripRight.AutoSize = false;
			this.toolStripRight.Size = new Size(this.Right - this.toolStripRight.Left - this.toolStripRight.Margin.Right, this.toolStripTemplate.Height);
		}
		#endregion
		#region Methods

		/// <summary>
		/// Keeps the right strip sized to the control and repaints the docked result control.
		/// </summary>
		private void PdmFinder_SizeChanged(object sender, EventArgs e)
		{
			SetRightButtonsLocation();
		    SearchResultControl.DockedControl.Invalidate(true);
		}
		#endregion

		#region Methods

        /// <summary>
        /// Loads a definition into every control and records its id. A null definition still
        /// refreshes the icon and marks the control initialized. Calls made while ContentModified
        /// listeners run return at once. Setters used here may still raise ContentModifying, but
        /// ContentModified stays silent until the finally block.
        /// </summary>
        public void UpdateWithSearchDefinition(SearchDefinition inSearchDefinition, String inSearchDefinitionIdentifier)
        {
            try
            {
                if (updateWithSearchDefinitionDisabled)
                {
                    return;
                }
                notifyContentModified = false;
                if (inSearchDefinition != null)
                {
                    searchDefinitionId = inSearchDefinitionIdentifier;
                    currentSearchDefinition = inSearchDefinition;
                    conditionDataGridView.InitializeFromConditions(inSearchDefinition.Conditions);
                    SearchResultControl.DockedControl.ApplySearchDefinition(inSearchDefinition, inSearchDefinitionIdentifier);
                    // Goes through the property so that the list edit selection is re-synced.
                    DocumentTypes = inSearchDefinition.DocumentTypes;
                    // Criteria whose classification object cannot be resolved are dropped, and the
                    // button text follows the remaining ones.
                    ClassificationCriteria = MakeClassificationCriteria(inSearchDefinition.ClassificationCriteria);

                    if (inSearchDefinition.ShowsLargeIconListView)
                    {
                        thumbStripButton.Checked = true;
                    }
                    else
                    {
                        thumbStripButton.Checked = false;
                    }

                    if (inSearchDefinition.ShowsPreview)
                    {
                        previewStripButton.Checked = true;
                    }
                    else
                    {
                        previewStripButton.Checked = false;
                    }

                    // Detached so that selecting the stored scope does not run the scope handler
                    // or rebuild parentsToScan.
                    this.comboBoxProjects.SelectedIndexChanged -= new System.EventHandler(pdmProjectscomboBox_SelectedIndexChanged);
                    // With no stored parent ids, parentsToScan is cleared and the current combo
                    // selection is left as it is.
                    if (inSearchDefinition.ParentIds.IsEmpty)
                    {
                        this.parentsToScan = null;
                    }
                    else
                    {
                        foreach (String id in inSearchDefinition.ParentIds)
                        {
                            // Ids starting with "$" are the fixed scope tokens that
                            // GetCurrentSearchDefinition writes; only the other ids are resolved
                            // in the vault as nodes.
                            if (!id.StartsWith("$"))
                            {
                                INodeObject parentNode = PdmClientStore.CurrentPdmClient.SearchObjectInVault(id) as INodeObject;
                                if (parentNode != null)
                                {
                                    ComboBoxItem item = new ComboBoxItem(parentNode);
                                    if (!this.comboBoxProjects.Items.Contains(item))
                                    {
                                        // Inserting at Count-1 keeps "..." last. With the six
                                        // fixed entries, the node lands at index 5 and "..." moves
                                        // to 6.
                                        this.comboBoxProjects.Items.Insert(this.comboBoxProjects.Items.Count - 1, item);
                                    }
                                }
                            }
                        }

                        // Each token maps to its localized fixed label; any other id is resolved
                        // in the vault, and nothing is selected if that fails.
                        String selectedObjectId = inSearchDefinition.SelectedParentId;

                        if (selectedObjectId == "$All")
                        {
                            this.comboBoxProjects.SelectedItem = new ComboBoxItem(Resources.Manager.GetString("All"));
                        }
                        else if (selectedObjectId == "$CurrentProject")
                        {
                            this.comboBoxProjects.SelectedItem = new ComboBoxItem(Resources.Manager.GetString("CurrentProject"));
                        }
                        else if (selectedObjectId == "$AllLibraries")
                        {
                            this.comboBoxProjects.SelectedItem = new ComboBoxItem(Resources.Manager.GetString("AllLibraries"));
                        }
                        else if (selectedObjectId == "$AllProjects")
                        {
                            this.comboBoxProjects.SelectedItem = new ComboBoxItem(Resources.Manager.GetString("AllProjects"));
                        }
                        else if (selectedObjectId == "$AllOpenProjects")
                        {
                            this.comboBoxProjects.SelectedItem = new ComboBoxItem(Resources.Manager.GetString("AllOpenProjects"));
                        }
                        else
                        {
                            INodeObject parentNode = PdmClientStore.CurrentPdmClient.SearchObjectInVault(selectedObjectId) as INodeObject;
                            if (parentNode != null)
                            {
                                ComboBoxItem item = new ComboBoxItem(parentNode);
                                this.comboBoxProjects.SelectedItem = item;
                            }
                        }
                    }
                    this.comboBoxProjects.SelectedIndexChanged += new System.EventHandler(pdmProjectscomboBox_SelectedIndexChanged);

                    this.SearchInReferencedProjects = inSearchDefinition.SearchInReferencedProjects;
                    this.projectReferencesStripButton.Checked = inSearchDefinition.SearchInReferencedProjects;

                    // The field is cleared before the checkbox is set; the checkbox handler copies
                    // Checked into it when the two differ.
                    this.showFirstResultInProjectTree = false;
                    this.checkBoxShowFirstResult.Checked = inSearchDefinition.ShowFirstResultInProjectTree;

                    this.quickSearchUpperLowerSensitivityStripButton.Checked = inSearchDefinition.CaseSensitiveModeEnabled;
                }

                UpdateRefreshImage();
                isInitialized = true;
            }
            finally
            {
                notifyContentModified = true;
            }
        }
		#endregion

		#region Methods

        /// <summary>
        /// Builds a fresh definition from the controls and stores it in currentSearchDefinition.
        /// Result grid layout (columns, minimum count, grouping, non-draggable columns, sort) is
        /// captured only when saving and the grid last applied this same definition id.
        /// </summary>
        public SearchDefinition GetCurrentSearchDefinition(bool inForSaving)
        {
            currentSearchDefinition = new SearchDefinition();
            if (inForSaving && this.searchDefinitionId == SearchResultControl.DockedControl.LastAppliedSearchDefinitionId)
            {
                // initialize columns passses
                currentSearchDefinition.Columns = SearchResultControl.DockedControl.DataGridView.CreateColumnTemplates();

                // set the column count to the first visible columns count
                currentSearchDefinition.ColumnMinimumCount = SearchResultControl.DockedControl.DataGridView.FirstVisibleColumnIx;

                // initialize group passes
                if (SearchResultControl.DockedControl.DataGridView.GroupingColumns != null)
                {
                    currentSearchDefinition.GroupingColumns.Clear();
                    foreach (DataGridViewColumn col in SearchResultControl.DockedControl.DataGridView.GroupingColumns)
                    {
                        currentSearchDefinition.GroupingColumns.Add(col.Index);
                    }
                }
                // initialize none dragable column
                currentSearchDefinition.UnDragableColumns.Clear();
                foreach (DataGridViewColumn col in SearchResultControl.DockedControl.DataGridView.UnDragableColumns)
                {
                    currentSearchDefinition.UnDragableColumns.Add(col.Index);
                }

                // initialize sort order parameter
                currentSearchDefinition.SortedColumnIndex = SearchResultControl.DockedControl.DataGridView.SortedColumnIndex;
                currentSearchDefinition.SortedColumnSortOrder = SearchResultControl.DockedControl.DataGridView.SortedColumnSortOrder;

            }

            // When every type is selected, DocumentTypes is left unset on the new definition.
            if (!documentTypeListEdit.IsAllSelected)
            {
                currentSearchDefinition.DocumentTypes = this.DocumentTypes;
            }
            currentSearchDefinition.Conditions = conditionDataGridView.Conditions;
            currentSearchDefinition.ClassificationCriteria = MakeClassificationCriteria();

            // always set parentIds
            currentSearchDefinition.ParentIds = new List<string>();
            currentSearchDefinition.ParentIds.Add("$All");
            currentSearchDefinition.ParentIds.Add("$AllProjects");
            currentSearchDefinition.ParentIds.Add("$AllLibraries");
            currentSearchDefinition.ParentIds.Add("$AllOpenProjects");
            currentSearchDefinition.ParentIds.Add("$CurrentProject");
            foreach (ComboBoxItem item in comboBoxProjects.Items)
            {
                INodeObject parentNode = item.ItemValue as INodeObject;
                if (parentNode != null)
                {
                    currentSearchDefinition.ParentIds.Add(parentNode.ObjectId.GetIdentifyingString());
                }
            }

            // The selected label is matched against each localized fixed label in turn; a node
            // entry replaces the result with its object id. A selection matching none of these
            // leaves SelectedParentId unset.
            if (comboBoxProjects.SelectedItem != null)
            {
                ComboBoxItem item = comboBoxProjects.SelectedItem as ComboBoxItem;
                if (item.ItemValueAsString == Resources.Manager.GetString("All"))
                {
                    currentSearchDefinition.SelectedParentId = "$All";
                }
                if (item.ItemValueAsString == Resources.Manager.GetString("AllProjects"))
                {
                    currentSearchDefinition.SelectedParentId = "$AllProjects";
                }
                if (item.ItemValueAsString == Resources.Manager.GetString("AllLibraries"))
                {
                    currentSearchDefinition.SelectedParentId = "$AllLibraries";
                }
                if (item.ItemValueAsString == Resources.Manager.GetString("AllOpenProjects"))
                {
                    currentSearchDefinition.SelectedParentId = "$AllOpenProjects";
                }
                if (item.ItemValueAsString == Resources.Manager.GetString("CurrentProject"))
                {
                    currentSearchDefinition.SelectedParentId = "$CurrentProject";
                }
                IPdmObject parentNode = ((ComboBoxItem)comboBoxProjects.SelectedItem).ItemValue as IPdmObject;
                if (parentNode != null)
                {
                    currentSearchDefinition.SelectedParentId = parentNode.ObjectId.GetIdentifyingString();
                }
			}

			currentSearchDefinition.SearchInReferencedProjects = this.SearchInReferencedProjects;
			// Always written as false, whatever the checkbox shows.
			currentSearchDefinition.ShowFirstResultInProjectTree = false;
			currentSearchDefinition.CaseSensitiveModeEnabled = caseSensitiveModeEnabled;
			currentSearchDefinition.ShowsPreview = previewStripButton.Checked;
			currentSearchDefinition.ShowsLargeIconListView = SearchResultControl.DockedControl.DataGridView.ShowsLargeIconListView;
			return currentSearchDefinition;
		}
		#endregion

        /// <summary>
        /// Delegates to the docked result control.
        /// </summary>
        public System.Drawing.Bitmap GetFirstItemBitmap()
        {
            return SearchResultControl.DockedControl.GetFirstItemBitmap();
        }
		#region Methods

        /// <summary>
        /// Resolves each stored criterion's classification object in the vault and builds a handle
        /// from its last valid minor revision. Criteria whose object or revision cannot be found
        /// are skipped. Returns null for null input or when nothing resolves, so callers never get
        /// an empty list.
        /// </summary>
        private List<ClassificationCriterionHandle> MakeClassificationCriteria(ZalsaNia.Kernel.TX.Classifications.ClassificationCriterionList inCriteria)
        {
            List<ClassificationCriterionHandle> retValue = null;

            if (inCriteria != null)
            {
                IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;

                retValue = new List<ClassificationCriterionHandle>();
                foreach (ZalsaNia.Kernel.TX.Classifications.ClassificationCriterion criterion in inCriteria)
                {
                    IDocumentItem classDocument = pdmClient.SearchObjectInVault(criterion.ClassificationObjectId) as IDocumentItem;
                    if (classDocument != null)
                    {
                        IDocumentMinorRevision minorRevision = classDocument.GetLastValidMinorRevision();
                        if (minorRevision != null)
                        {
                            ClassificationCriterionHandle handle = new ClassificationCriterionHandle(minorRevision.MinorRevisionId,
                                criterion.ClassId, criterion.DocRefId);
                            retValue.Add(handle);
                        }
                    }
                }
                if (retValue.Count == 0)
                {
                    retValue = null;
                }
            }

            return retValue;
        }
		#endregion

		#region Methods

		/// <summary>
		/// ValidateChildren commits pending cell edits before the search is built. NeedsRefresh is
		/// cleared first, so the UpdateRefreshImage call inside RefreshDatas can restore the normal
		/// icon.
		/// </summary>
		private void refreshStripButton_Click(Object sender, EventArgs e)
		{
			this.isSearchToUpdate = false;
            this.ValidateChildren();
            conditionDataGridView.NeedsRefresh = false;
            this.RefreshDatas(checkBoxShowFirstResult.Checked);
		}
        #endregion
        #region Methods
        /// <summary>
        /// A display-only toggle: it switches the result grid between rows and large icons without
        /// marking the search stale. Turning icons on also carries the selection over and repaints
        /// the icon view.
        /// </summary>
        private void thumbStripButton_CheckedChanged(Object sender, EventArgs e)
        {
			CancelEventArgs myEventArg = new CancelEventArgs();
			OnContentModifying(myEventArg);

			if (myEventArg.Cancel)
			{
				view.InvalidateData();
				return;
			}

			SearchResultDataGridView searchResultDataGridView = SearchResultControl.DockedControl.DataGridView;
			if (thumbStripButton.Checked)
            {
                searchResultDataGridView.ShowsLargeIconListView = true;
                searchResultDataGridView.SelectLargeIconListViewItems();
                searchResultDataGridView.LargeIconListView.Invalidate(true);
            }
            else
            {
                searchResultDataGridView.ShowsLargeIconListView = false;
            }

			ToolStripButton clickedButton = sender as ToolStripButton;
			// The sender is expected to be the thumbnail button; its tooltip becomes the change
			// label.
			currentActionName = clickedButton.ToolTipText;

			this.OnContentModified();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Marks the search stale on every accepted edit. The change is reported only outside bulk
        /// row operations, labelled with the edited cell's formatted value when it has one.
        /// </summary>
        private void ConditionDataGridView_CellValueChanged(Object sender, DataGridViewCellEventArgs e)
		{
			CancelEventArgs myEventArg = new CancelEventArgs();
			OnContentModifying(myEventArg);

			if (myEventArg.Cancel)
			{
				view.InvalidateData();
				return;
			}

			isSearchToUpdate = true;
			UpdateRefreshImage();
			if (!conditionDataGridView.IsClearingRows && !conditionDataGridView.AddingTemplateRows)
			{
				if (conditionDataGridView.CurrentCell.EditedFormattedValue != null)
				{
					currentActionName = conditionDataGridView.CurrentCell.EditedFormattedValue.ToString();
				}
				OnContentModified();
			}
		}
		#endregion
		#region Methods

		/// <summary>
		/// Stores the toggle state for the next built definition and marks the search stale.
		/// </summary>
		private void quickSearchUpperLowerSensitivityStripButton_CheckedChanged(Object sender, EventArgs e)
		{
			CancelEventArgs myEventArg = new CancelEventArgs();
			OnContentModifying(myEventArg);

			if (myEventArg.Cancel)
			{
				view.InvalidateData();
				return;
			}

			isSearchToUpdate = true;
			UpdateRefreshImage();
            caseSensitiveModeEnabled = quickSearchUpperLowerSensitivityStripButton.Checked;

			ToolStripButton clickedButton = sender as ToolStripButton;
			currentActionName = clickedButton.ToolTipText;
			OnContentModified();
		}
		#endregion
		#region Methods

		/// <summary>
		/// Builds the new type list from every item when all are selected, or from the selected
		/// ones otherwise. The list is applied and marked stale only when its content differs.
		/// ContentModified is raised even when nothing changed.
		/// </summary>
		private void documentTypeListEdit_ValuesModified(object sender, EventArgs e)
		{
			CancelEventArgs myEventArg = new CancelEventArgs();
			OnContentModifying(myEventArg);

			if (myEventArg.Cancel)
			{
				view.InvalidateData();
				return;
			}

            PropertyList newDocumentTypes = new PropertyList();
            ResourceManager resources = Resources.Manager;
            if (this.documentTypeListEdit.IsAllSelected)
            {
                foreach (IDocumentType documentType in documentTypeListEdit.Items)
                {
                    Property documentTypeProperty = PdmClientStore.CurrentPdmClient.GetDocumentTypeProperty(documentType);
                    newDocumentTypes.Add(documentTypeProperty);
                }
                if (!List<Property>.HaveSameContent(this.DocumentTypes, newDocumentTypes))
                {
                    DocumentTypes = newDocumentTypes;
                    InvalidRefreshStripButton();
                }
            }
            else
            {
                foreach (IDocumentType documentType in documentTypeListEdit.SelectedItems)
                {
                    Property documentTypeProperty = PdmClientStore.CurrentPdmClient.GetDocumentTypeProperty(documentType);
                    newDocumentTypes.Add(documentTypeProperty);
                }
                if (!List<Property>.HaveSameContent(this.DocumentTypes, newDocumentTypes))
                {
                    DocumentTypes = newDocumentTypes;
                    InvalidRefreshStripButton();
                }
            }

			PdmDocumentTypeListEdit clickedButton = sender as PdmDocumentTypeListEdit;
			currentActionName = clickedButton.ToolTipText;
			OnContentModified();

		}
		#endregion
		#region Methods

		/// <summary>
		/// Collects the document type properties of every list item whose extension is in
		/// initialSelectedDocuments and applies them through DocumentTypes.
		/// </summary>
		private void SelectInitialDocumentTypes()
		{
            PropertyList types = new PropertyList();
			foreach (IDocumentType type in documentTypeListEdit.Items)
			{
				if (initialSelectedDocuments.Contains(type.FileExtension))
				{
                    Property documentTypeProperty = PdmClientStore.CurrentPdmClient.GetDocumentTypeProperty(type);
                    types.Add(documentTypeProperty);
				}
			}
			this.DocumentTypes = types;
		}
		#endregion
		#region Methods

		/// <summary>
		/// Copies DocumentTypes into the list edit with its change handler detached, so the sync is
		/// not taken for a user edit. With 10 items, a list of 10 or of 0 types switches to all
		/// selected; a list of 3 clears the selection and selects each item whose property IndexOf
		/// finds.
		/// </summary>
		private void UpdateSelectedDocuments()
		{
			documentTypeListEdit.SelectedItemsModified -= new System.EventHandler(documentTypeListEdit_ValuesModified);
			if (DocumentTypes != null && (DocumentTypes.Count == documentTypeListEdit.ItemCount || DocumentTypes.Count == 0))
			{
                documentTypeListEdit.IsAllSelected = true;
		    }
		    else
		    {
		        documentTypeListEdit.SelectedItems.Clear();

		        foreach (IDocumentType type in documentTypeListEdit.Items)
		        {
                    Property documentTypeProperty = PdmClientStore.CurrentPdmClient.GetDocumentTypeProperty(type);
                    if (DocumentTypes.IndexOf(documentTypeProperty) != -1)
		            {
		                documentTypeListEdit.SelectedItems.Add(type);
		            }
		        }
		    }
			documentTypeListEdit.SelectedItemsModified += new System.EventHandler(documentTypeListEdit_ValuesModified);
		}

        /// <summary>
        /// Sets the warning icon and the stale flag unconditionally, unlike UpdateRefreshImage,
        /// which reloads the bitmap only on a state change; isNewSearch is not touched here.
        /// </summary>
        private void InvalidRefreshStripButton()
        {
            refreshStripButton.Image = ResourceDictionary.GetResourceBitmap(typeof(SearchDefinitionControl), "RefreshWarning", ToolStrip.DefaultImageSize);
            isWarningImageOnRefresh = true;
			this.isSearchToUpdate = true;
        }
		#endregion
		#region Methods

        /// <summary>
        /// Maps the chosen entry to a parent list. All clears it, AllProjects and AllLibraries use
        /// the client's lists, CurrentProject wraps one project, and AllOpenProjects uses the open
        /// ones. Each branch updates and reports only when the content differs. "..." opens a
        /// browse dialog. The new index is always recorded for later reverting.
        /// </summary>
        private void pdmProjectscomboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            CancelEventArgs myEventArg = new CancelEventArgs();
            OnContentModifying(myEventArg);

            if (myEventArg.Cancel)
            {
                view.InvalidateData();
                return;
            }

            ResourceManager resources = Resources.Manager;

            ComboBoxItem item = comboBoxProjects.SelectedItem as ComboBoxItem;
            // Only acts when a scope was set, so choosing All again raises nothing.
            if ((item.ItemValueAsString == resources.GetString("All")) && (this.ParentsToScan != null))
            {
                this.ParentsToScan = null;
                InvalidRefreshStripButton();
                OnContentModified();
            }

            if (item.ItemValueAsString == resources.GetString("AllProjects"))
            {
                List<IProject> projects = PdmClientStore.CurrentPdmClient.GetAllProjects();
                List<INodeObject> parentsToScan = new List<INodeObject>();
                foreach (IProject project in projects)
                {
                    parentsToScan.Add(project);
                }

                if ((this.ParentsToScan == null) || !(this.ParentsToScan.HasSameContent(parentsToScan)))
                {
                    this.ParentsToScan = parentsToScan;
                    InvalidRefreshStripButton();
                    OnContentModified();
                }
            }

            if (item.ItemValueAsString == resources.GetString("AllLibraries"))
            {
                List<IProject> libraries = PdmClientStore.CurrentPdmClient.GetAllLibraries();
                List<INodeObject> parentsToScan = new List<INodeObject>();
                foreach (IProject library in libraries)
                {
                    parentsToScan.Add(library);
                }

                if ((this.ParentsToScan == null) || !(this.ParentsToScan.HasSameContent(parentsToScan)))
                {
                    this.ParentsToScan = parentsToScan;
                    InvalidRefreshStripButton();
                    OnContentModified();
                }
            }

            if (item.ItemValueAsString == resources.GetString("CurrentProject"))
            {
                IProject currentProject = PdmClientStore.CurrentPdmClient.GetCurrentProject();
                List<INodeObject> parentsToScan = new List<INodeObject>();
                parentsToScan.Add(currentProject);

                if ((this.ParentsToScan == null) || !(this.ParentsToScan.HasSameContent(parentsToScan)))
                {
                    this.ParentsToScan = parentsToScan;
                    InvalidRefreshStripButton();
                    OnContentModified();
                }
            }

            if (item.ItemValueAsString == resources.GetString("AllOpenProjects"))
            {
                List<IProject> currentOpenProjects = PdmClientStore.CurrentPdmClient.GetOpenProjects();
                List<INodeObject> parentsToScan = new List<INodeObject>();
                foreach (IProject currentOpenProject in currentOpenProjects)
                {
                    parentsToScan.Add(currentOpenProject);
                }

                if (ParentsToScan == null || !ParentsToScan.HasSameContent(parentsToScan))
                {
                    this.ParentsToScan = parentsToScan;
                    InvalidRefreshStripButton();
                    OnContentModified();
                }
            }

            // With the handler detached, a picked object is inserted just before "..." and
            // selected at Count-2; from six entries it lands at index 5, which is Count-2 of the
            // new seven. If nothing is picked, the previous index is restored.
            if (item.ItemValueAsString == resources.GetString("..."))
            {
                ShowPdmObjectAndProjectEditDialogCommand command = new ShowPdmObjectAndProjectEditDialogCommand();
                command.DoInvoke();

				try
				{
					comboBoxProjects.SelectedIndexChanged -= new EventHandler(this.pdmProjectscomboBox_SelectedIndexChanged);
					if (command.SelectedObject != null)
					{
						this.comboBoxProjects.Items.Insert(this.comboBoxProjects.Items.Count - 1, new ComboBoxItem(command.SelectedObject));
						this.comboBoxProjects.SelectedIndex = this.comboBoxProjects.Items.Count - 2;

						this.InvalidRefreshStripButton();
						OnContentModified();
					}
					else
					{
						// --- No change ---
						this.comboBoxProjects.SelectedIndex = this.selectedParentIndex;
					}
				}
				finally
				{
                	comboBoxProjects.SelectedIndexChanged += new EventHandler(this.pdmProjectscomboBox_SelectedIndexChanged);
				}
            }

			this.selectedParentIndex = this.comboBoxProjects.SelectedIndex;

			// The sender is expected to be the project combo; its tooltip becomes the change
			// label.
			ComboBox clickedComboBox = sender as ComboBox;
			currentActionName = clickedComboBox.ToolTipText;
        }
		#endregion

		#region Methods

        /// <summary>
        /// Rebuilds the list as the six fixed entries, dropping any node entries. The previous
        /// selection is kept only if IndexOf still finds it, else All is chosen. The handler is
        /// detached throughout and reattached in finally, so it is attached exactly once
        /// afterwards.
        /// </summary>
        public void UpdatePdmProjectList()
        {
            try
            {
                comboBoxProjects.SelectedIndexChanged -= new System.EventHandler(pdmProjectscomboBox_SelectedIndexChanged);

                object selectedItem = comboBoxProjects.SelectedItem;
                comboBoxProjects.Items.Clear();

                ResourceManager resources = Resources.Manager;
                comboBoxProjects.Items.Add(new ComboBoxItem(resources.GetString("All")));
                comboBoxProjects.Items.Add(new ComboBoxItem(resources.GetString("AllProjects")));
                comboBoxProjects.Items.Add(new ComboBoxItem(resources.GetString("AllLibraries")));
                comboBoxProjects.Items.Add(new ComboBoxItem(resources.GetString("CurrentProject")));
                comboBoxProjects.Items.Add(new ComboBoxItem(resources.GetString("AllOpenProjects")));
                comboBoxProjects.Items.Add(new ComboBoxItem(resources.GetString("...")));

                if (selectedItem != null && comboBoxProjects.Items.IndexOf(selectedItem) != -1)
                {
                    comboBoxProjects.SelectedItem = selectedItem;
                }
                else
                {
                    comboBoxProjects.SelectedItem = new ComboBoxItem(resources.GetString("All"));
                }
            }
            finally
            {
                comboBoxProjects.SelectedIndexChanged += new System.EventHandler(pdmProjectscomboBox_SelectedIndexChanged);
            }
        }
		#endregion
		#region Methods

		/// <summary>
		/// Updates the field and marks the search stale only when the toggle state actually
		/// differs; the change is reported either way.
		/// </summary>
		private void projectReferencesStripButton_CheckedChanged(object sender, EventArgs e)
		{
			CancelEventArgs myEventArg = new CancelEventArgs();
			OnContentModifying(myEventArg);

			if (myEventArg.Cancel)
			{
				view.InvalidateData();
				return;
			}

			if (this.SearchInReferencedProjects != projectReferencesStripButton.Checked)
			{
				this.searchInReferencedProjects = projectReferencesStripButton.Checked;
                InvalidRefreshStripButton();
			}

			ToolStripButton clickedButton = sender as ToolStripButton;
			currentActionName = clickedButton.ToolTipText;
			OnContentModified();
		}
		#endregion
		#region Methods
		/// <summary>
		/// No stale marking here; the field only mirrors the checkbox.
		/// </summary>
		private void CheckBoxShowFirstResult_CheckedChanged(object sender, EventArgs e)
		{
			CancelEventArgs myEventArg = new CancelEventArgs();
			OnContentModifying(myEventArg);

			if (myEventArg.Cancel)
			{
				view.InvalidateData();
				return;
			}

			if (this.showFirstResultInProjectTree != checkBoxShowFirstResult.Checked)
			{
				this.showFirstResultInProjectTree = checkBoxShowFirstResult.Checked;
			}
            this.OnContentModified();
		}
		#endregion

		#region Methods

		/// <summary>
		/// The command receives this control and may set ClassificationCriteria, whose setter asks
		/// ContentModifying. ContentModified is raised after the command whatever it did.
		/// </summary>
		private void pdmClassificationButton_Click(Object sender, EventArgs e)
		{
			ClassificationCriteriaCommand command = new ClassificationCriteriaCommand(this);
			command.DoInvoke();
			OnContentModified();
		}
		#endregion

		#region Methods

		/// <summary>
		/// Shows or hides the docked preview window without marking the search stale.
		/// </summary>
		private void previewStripButton_CheckedChanged(object sender, EventArgs e)
		{
			CancelEventArgs myEventArg = new CancelEventArgs();
			OnContentModifying(myEventArg);

			if (myEventArg.Cancel)
			{
				view.InvalidateData();
				return;
			}

			ToolStripButton clickedPreviewButton = sender as ToolStripButton;
			if (clickedPreviewButton.Checked)
            {
				SearchResultControl.DockedControl.ShowPreviewWindow();
            }
            else
            {
				SearchResultControl.DockedControl.HidePreviewWindow();
            }

			ToolStripButton clickedButton = sender as ToolStripButton;
			currentActionName = clickedButton.ToolTipText;

			this.OnContentModified();
		}
		#endregion

		#region Methods

		/// <summary>
		/// Opens help keyed on this control's runtime type.
		/// </summary>
		private void helpStripButton_Click(object sender, EventArgs e)
		{
			HelpCommand command = new HelpCommand(this.GetType());
			command.DoInvoke();
		}
		#endregion
		#region Methods

		/// <summary>
		/// The warning icon is wanted when the controls changed or the condition grid needs a
		/// refresh. The bitmap is reloaded only on a state flip, and switching to warning also sets
		/// isNewSearch.
		/// </summary>
		private void UpdateRefreshImage()
		{
			if (isSearchToUpdate || conditionDataGridView.NeedsRefresh)
			{
				if (isWarningImageOnRefresh == false)
				{
					refreshStripButton.Image = ResourceDictionary.GetResourceBitmap(typeof(SearchDefinitionControl), "RefreshWarning", ToolStrip.DefaultImageSize);
					isWarningImageOnRefresh = true;
                    isNewSearch = true;
				}
			}
			else
			{
				if (isWarningImageOnRefresh == true)
				{
					refreshStripButton.Image = ResourceDictionary.GetResourceBitmap(typeof(SearchDefinitionControl), "Refresh", ToolStrip.DefaultImageSize);
					isWarningImageOnRefresh = false;
				}
			}
		}
		#endregion

        #region Methods

        /// <summary>
        /// Detaches only the combo selection handler; it is also called from Dispose and when the
        /// client stops.
        /// </summary>
        public void UnSubscribePdmEvents()
        {
            this.comboBoxProjects.SelectedIndexChanged -= new System.EventHandler(pdmProjectscomboBox_SelectedIndexChanged);
        }

        private void PdmServerStore_CurrentPdmServerStopped(Object sender, EventArgs e)
        {
            UnSubscribePdmEvents();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Lays out the result columns, preselects the initial document types and resets the result
        /// tree. The selected types are pushed to both the result grid and this control. The scope
        /// list is cleared with its handler detached and rebuilt by UpdatePdmProjectList, which
        /// reattaches the handler. Any exception is reported by message and not rethrown.
        /// </summary>
        private void InitializeControlsContent()
        {
            try
            {
                SearchResultControl.DockedControl.DataGridView.InitializeColumns();

                this.SelectInitialDocumentTypes();

                SearchResultControl.DockedControl.DataGridView.ResetTreeView();

                PropertyList documentTypes = new PropertyList();
                foreach (IDocumentType type in documentTypeListEdit.SelectedItems)
                {
                    Property documentTypeProperty = PdmClientStore.CurrentPdmClient.GetDocumentTypeProperty(type);
                    documentTypes.Add(documentTypeProperty);
                }
                SearchResultControl.DockedControl.DataGridView.DocumentTypes = documentTypes;
                this.DocumentTypes = documentTypes;
			
                comboBoxProjects.SelectedIndexChanged -= new EventHandler(pdmProjectscomboBox_SelectedIndexChanged);
				comboBoxProjects.SelectedItem = null;
                comboBoxProjects.Items.Clear();
                UpdatePdmProjectList();
            }
            catch (Exception e)
            {
                Reporting.ReportError(e.Message);
            }
        }

        /// <summary>
        /// When a document with the ".TopCla" extension is deleted, drops every criterion whose
        /// classification revision belongs to it. If none remain, null is assigned, so the button
        /// falls back to its default text.
        /// </summary>
        private void project_ObjectActionDone(object sender, PdmObjectActionEventArgs e)
        {
            if (e.action == PdmAction.Delete)
            {
                IDocumentItem document = e.PdmObject as IDocumentItem;
                if (document != null)
                {
                    if (document.FileExtension == ".TopCla")
                    {
                        if (ClassificationCriteria != null)
                        {
                            List<ClassificationCriterionHandle> newCriteria = null;
                            foreach (ClassificationCriterionHandle criterion in ClassificationCriteria)
                            {
                                if (!criterion.ClassificationMinorRevisionId.ObjectId.Equals(document.ObjectId))
                                {
                                    if (newCriteria == null)
                                    {
                                        newCriteria = new List<ClassificationCriterionHandle>();
                                    }
                                    newCriteria.Add(criterion);
                                }
                            }
                            this.ClassificationCriteria = newCriteria;
                        }
                    }
                }
            }
        }
		#endregion

		#region Methods

		/// <summary>
		/// Each drag override runs the base handling first and then forwards the same event to
		/// DragManager.
		/// </summary>
		protected override void OnDragLeave(System.EventArgs e)
		{
			base.OnDragLeave(e);
			DragManager.NotifyDragLeave(this, e);
		}
		#endregion
		#region Methods

		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			base.OnDragEnter(drgevent);
			DragManager.NotifyDragEnter(this, drgevent);
		}
		#endregion
		#region Methods

		protected override void OnDragOver(DragEventArgs drgevent)
		{
			base.OnDragOver(drgevent);
			DragManager.NotifyDragOver(this, drgevent);
		}
		#endregion
		#region Methods

		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			base.OnDragDrop(drgevent);
			DragManager.NotifyDragDrop(this, drgevent);
		}
		#endregion
		#region Methods

		protected override void OnQueryContinueDrag(QueryContinueDragEventArgs qcdevent)
		{
			base.OnQueryContinueDrag(qcdevent);
			DragManager.NotifyQueryContinueDrag(this, qcdevent);
		}
		#endregion
		#region Methods

	    /// <summary>
	    /// F5 refreshes the results; the message still goes to the base handler, so the key is not
	    /// consumed here.
	    /// </summary>
	    protected override bool ProcessKeyPreview(ref Message m)
	    {
	        if (m.Msg == WmKeyDown && ((int)m.WParam) == (int)Keys.F5)
	        {
	            RefreshDatas(checkBoxShowFirstResult.Checked);
	        }
	        return base.ProcessKeyPreview(ref m);
	    }
		#endregion
		#region Methods

		/// <summary>
		/// Detaches the combo handler before the child components are disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
            UnSubscribePdmEvents();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
		#endregion
        #region Methods

        /// <summary>
        /// Delete removes only node entries and selects index 0, the All entry; the attached
        /// selection handler then runs for it. Down opens the list when it is closed.
        /// </summary>
        private void pdmProjectscomboBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                ComboBoxItem item = comboBoxProjects.SelectedItem as ComboBoxItem;
                INodeObject parentNode = item.ItemValue as INodeObject;
                if (parentNode != null)
                {
                    comboBoxProjects.Items.Remove(item);
                    comboBoxProjects.SelectedIndex = 0;
                }
            }
            else if (e.KeyCode == Keys.Down)
            {
                if (!comboBoxProjects.DroppedDown)
                {
                    comboBoxProjects.DroppedDown = true;
                }
            }
        }

        /// <summary>
        /// A right click attaches the Delete menu only while a node entry is selected and removes
        /// it otherwise, so fixed scope entries show no menu.
        /// </summary>
        private void comboBoxProjects_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                ComboBoxItem item = comboBoxProjects.SelectedItem as ComboBoxItem;
                INodeObject parentNode = item.ItemValue as INodeObject;
                if (parentNode != null)
                {
                    if (comboBoxProjects.ContextMenu == null)
                    {
                        comboBoxProjects.ContextMenu = contextMenu;
                    }
                }
                else
                {
                    comboBoxProjects.ContextMenu = null;
                }
            }
        }

        /// <summary>
        /// Same removal as the Delete key: node entries only, followed by selecting the All entry.
        /// </summary>
        private void Delete_Click(object sender, EventArgs e)
        {
            ComboBoxItem item = comboBoxProjects.SelectedItem as ComboBoxItem;
            INodeObject parentNode = item.ItemValue as INodeObject;
            if (parentNode != null)
            {
                comboBoxProjects.Items.Remove(item);
                comboBoxProjects.SelectedIndex = 0;
            }
		}
        #endregion

		#region Component Designer generated code

		/// <summary>
		/// Creates the child controls. The fixed top panel holds the toolbars, scope,
		/// classification and type selectors, and the bottom panel holds the condition grid. The
		/// combo key and mouse handlers and the classification click are wired here rather than in
		/// the constructor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchDefinitionControl));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			this.splitContainer1 = new ZalsaNia.Kernel.WX.Controls.SplitContainer();
			this.checkBoxShowFirstResult = new ZalsaNia.Kernel.WX.Controls.CheckBox();
			this.documentTypeListEdit = new ZalsaNia.Kernel.WX.Documents.PdmDocumentTypeListEdit();
			this.toolStripTemplate = new ZalsaNia.Kernel.WX.ToolStrips.ToolStrip();
			this.toolStripRight = new ZalsaNia.Kernel.WX.ToolStrips.ToolStrip();
			this.documentTypesLabel = new ZalsaNia.Kernel.WX.Controls.Label();
			this.comboBoxProjects = new ZalsaNia.Kernel.WX.Controls.ComboBox();
			this.pdmProjectslabel = new ZalsaNia.Kernel.WX.Controls.Label();
			this.pdmClassificationButton = new ZalsaNia.Kernel.WX.Controls.Button();
			this.pdmClassificationlabel = new ZalsaNia.Kernel.WX.Controls.Label();
			this.conditionDataGridView = new PdmConditionDataGridView();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.conditionDataGridView)).BeginInit();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			resources.ApplyResources(this.splitContainer1, "splitContainer1");
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Panel1.Controls.Add(this.checkBoxShowFirstResult);
			this.splitContainer1.Panel1.Controls.Add(this.documentTypeListEdit);
			this.splitContainer1.Panel1.Controls.Add(this.toolStripTemplate);
			this.splitContainer1.Panel1.Controls.Add(this.toolStripRight);
			this.splitContainer1.Panel1.Controls.Add(this.documentTypesLabel);
			this.splitContainer1.Panel1.Controls.Add(this.comboBoxProjects);
			this.splitContainer1.Panel1.Controls.Add(this.pdmProjectslabel);
			this.splitContainer1.Panel1.Controls.Add(this.pdmClassificationButton);
			this.splitContainer1.Panel1.Controls.Add(this.pdmClassificationlabel);
			this.splitContainer1.Panel2.Controls.Add(this.conditionDataGridView);
			this.splitContainer1.TabIndex = 0;
			// 
			// checkBoxShowFirstResult
			// 
			this.checkBoxShowFirstResult.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.checkBoxShowFirstResult, "checkBoxShowFirstResult");
			this.checkBoxShowFirstResult.Name = "checkBoxShowFirstResult";
			this.checkBoxShowFirstResult.TabIndex = 27;
			// 
			// documentTypeListEdit
			// 
			this.documentTypeListEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left)));
			resources.ApplyResources(this.documentTypeListEdit, "documentTypeListEdit");
			this.documentTypeListEdit.Name = "documentTypeListEdit";
			this.documentTypeListEdit.RequiresValue = false;
			this.documentTypeListEdit.ShowsProjectAndExternalDocuments = true;
			this.documentTypeListEdit.TabIndex = 12;
			// 
			// toolStripTemplate
			// 
			this.toolStripTemplate.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStripTemplate.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripTemplate.ImageScalingSize = new System.Drawing.Size(24, 24);
			resources.ApplyResources(this.toolStripTemplate, "toolStripTemplate");
			this.toolStripTemplate.Name = "toolStripTemplate";
			this.toolStripTemplate.Padding = new System.Windows.Forms.Padding(0);
			this.toolStripTemplate.TabIndex = 0;
			// 
			// toolStripRight
			// 
			this.toolStripRight.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStripRight.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripRight.ImageScalingSize = new System.Drawing.Size(24, 24);
			resources.ApplyResources(this.toolStripRight, "toolStripRight");
			this.toolStripRight.Name = "toolStripRight";
			this.toolStripRight.Padding = new System.Windows.Forms.Padding(0);
			this.toolStripRight.TabIndex = 20;
			// 
			// documentTypesLabel
			// 
			resources.ApplyResources(this.documentTypesLabel, "documentTypesLabel");
			this.documentTypesLabel.Name = "documentTypesLabel";
			this.documentTypesLabel.TabIndex = 13;
			// 
			// comboBoxProjects
			// 
			this.comboBoxProjects.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left)));
			this.comboBoxProjects.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.comboBoxProjects, "comboBoxProjects");
			this.comboBoxProjects.Name = "comboBoxProjects";
			this.comboBoxProjects.PresetsValue = false;
			this.comboBoxProjects.TabIndex = 10;
			this.comboBoxProjects.KeyDown += new System.Windows.Forms.KeyEventHandler(this.pdmProjectscomboBox_KeyDown);
			this.comboBoxProjects.MouseDown += new System.Windows.Forms.MouseEventHandler(this.comboBoxProjects_MouseDown);
			// 
			// pdmProjectslabel
			// 
			this.pdmProjectslabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left)));
			resources.ApplyResources(this.pdmProjectslabel, "pdmProjectslabel");
			this.pdmProjectslabel.Name = "pdmProjectslabel";
			this.pdmProjectslabel.TabIndex = 9;
			// 
			// pdmClassificationButton
			// 
			this.pdmClassificationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left)));
			resources.ApplyResources(this.pdmClassificationButton, "pdmClassificationButton");
			this.pdmClassificationButton.Name = "pdmClassificationButton";
			this.pdmClassificationButton.TabIndex = 3;
			this.pdmClassificationButton.Click += new System.EventHandler(this.pdmClassificationButton_Click);
			// 
			// pdmClassificationlabel
			// 
			resources.ApplyResources(this.pdmClassificationlabel, "pdmClassificationlabel");
			this.pdmClassificationlabel.Name = "pdmClassificationlabel";
			this.pdmClassificationlabel.TabIndex = 9;
			// 
			// conditionDataGridView
			// 
			this.conditionDataGridView.AllowUserToResizeRows = false;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle1.BackColor = (System.Drawing.Color)ZalsaNia.Kernel.WX.Drawing.Colors.DialogBackColor;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle1.ForeColor = (System.Drawing.Color)ZalsaNia.Kernel.WX.Drawing.Colors.DialogTextColor;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.conditionDataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.conditionDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.conditionDataGridView.EnableHeadersVisualStyles = false;
			this.conditionDataGridView.GridColor = (System.Drawing.Color)ZalsaNia.Kernel.WX.Drawing.Colors.DialogBackColor;
			resources.ApplyResources(this.conditionDataGridView, "conditionDataGridView");
			this.conditionDataGridView.ManagesCurrentError = false;
			this.conditionDataGridView.Name = "conditionDataGridView";
			this.conditionDataGridView.RequiresValue = false;
			this.conditionDataGridView.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = (System.Drawing.Color)ZalsaNia.Kernel.WX.Drawing.Colors.DialogBackColor;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle2.ForeColor = (System.Drawing.Color)ZalsaNia.Kernel.WX.Drawing.Colors.DialogBackColor;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.conditionDataGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
			this.conditionDataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.conditionDataGridView.TabIndex = 2;
			// 
			// SearchDefinitionControl
			// 
			this.Controls.Add(this.splitContainer1);
			this.Name = "SearchDefinitionControl";
			this.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
			resources.ApplyResources(this, "$this");
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel1.PerformLayout();
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.conditionDataGridView)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
