/*
 * Lets the user pick a project from the search resource manager and then a document within it. On
 * acceptance it exposes that document's last valid minor revision as an identifying string plus a
 * localized name. The project combo box drives the PDM object editor through its selection
 * handler. Callers read MinorRevisionId and DocumentName after the dialog is accepted.
 */
using System;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.TX;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.WX.Pdm;
using ZalsaNia.Kernel.WX.Pdm.Controls;
using ZalsaNia.Kernel.WX.Dialogs;


namespace ZalsaNia.Kernel.WX.Commands
{
	internal sealed class SearchDocumentEditDialog : DialogBox
	{
		public SearchDocumentEditDialog(Command inCommand) : base(inCommand)
		{
			InitializeComponent();

			IPdmClient inPdmClient = PdmClientStore.CurrentPdmClient;
			// With no PDM client, or only the dummy client, the dialog stays empty: no projects
			// are listed and the selection handler is never attached.
			if (null == inPdmClient || inPdmClient is PdmDummyClient)
				return;

			IPdmResourceManager searchResourceManager = PdmResourceManagerStore.SearchResourceManager(Session.SearchStandardsId);
			foreach (IProject p in searchResourceManager.Projects)
				comboBoxProject.Items.Add(new ComboBoxItem(p));

			comboBoxProject.SelectedIndexChanged += ComboBoxProject_SelectedIndexChanged;
			// The handler is attached before this, so selecting the first entry loads that project
			// into the object editor.
			comboBoxProject.SelectedIndex = 0;
			pdmObjectEdit.ShowsPreview = false;
			pdmObjectEdit.TreeView.AllowsMultipleSelections = false;
			pdmObjectEdit.TreeView.DocumentExtensionsToFilterOrKeep = new SX.Collections.Generic.Set<string>();
			pdmObjectEdit.TreeView.DocumentExtensionsToFilterOrKeep.Add(".TopFdCfg");
			pdmObjectEdit.TreeView.AreDocumentExtensionsFiltered = false;
			pdmObjectEdit.TreeView.ExpandsRootNode = true;
		}

		#region Private Classes

		/// <summary>
		/// A combobox item that contains an IProject
		/// </summary>
		private class ComboBoxItem
		{
			public ComboBoxItem(IProject inProject)
			{
				project = inProject;
			}
			public IProject Project
			{ get { return project; } }

			/// <summary>
			/// This text is what the combo box displays for the item.
			/// </summary>
			public override string ToString()
			{
				return Project.GetTextToDisplay(false);
			}

			private IProject project;
		}

		#endregion

		#region Custom Properties

		public string MinorRevisionId
		{
			get { return minorRevisionId; }
		}

		public string DocumentName
		{
			get { return documentName; }
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Update the project explorer when the selected project changed
		/// </summary>
		private void ComboBoxProject_SelectedIndexChanged(object sender, EventArgs e)
		{
			ComboBoxItem item = comboBoxProject.SelectedItem as ComboBoxItem;
			if (null == item)
				return;

			IProject p = item.Project;
			if (null == p)
				return;

			pdmObjectEdit.SelectedProject = p;
		}
		#endregion

		protected override void OnAccepted(EventArgs e)
		{
			base.OnAccepted(e);

			IDocumentItem docItem = pdmObjectEdit.SelectedObject as IDocumentItem;
			// If no document is selected, or it has no valid minor revision or no id, both results
			// are left as they were, which is null on a first acceptance.
			if (docItem == null)
				return;

			IDocumentMinorRevision documentMinorRevision = docItem.GetLastValidMinorRevision();
			if (null == documentMinorRevision)
				return;

			MinorRevisionId id = documentMinorRevision.MinorRevisionId;
			if (null == id)
				return;

			minorRevisionId = id.GetIdentifyingString();
			documentName = documentMinorRevision.GetLocalizedName();
		}

		#region IDisposable Members

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region InitializeComponent

		/// <summary>
		/// Creates the project label and combo box, the document label and the PDM object editor,
		/// then applies their localized layout from the form's resources.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchDocumentEditDialog));
			labelProject = new Label();
			comboBoxProject = new ComboBox();
			labelSearchDocument = new Label();
			pdmObjectEdit = new PdmObjectEdit();
			this.SuspendLayout();
			// 
			// labelProject
			// 
			labelProject.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(labelProject, "labelProject");
			labelProject.Name = "labelProject";
			labelProject.TabIndex = 0;
			// 
			// comboBoxProject
			// 
			comboBoxProject.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			comboBoxProject.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(comboBoxProject, "comboBoxProject");
			comboBoxProject.Name = "comboBoxProject";
			comboBoxProject.TabIndex = 1;
			// 
			// labelSearchDocument
			// 
			labelSearchDocument.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(labelSearchDocument, "labelSearchDocument");
			labelSearchDocument.Name = "labelSearchDocument";
			labelSearchDocument.TabIndex = 2;
			// 
			// pdmObjectEdit
			// 
			resources.ApplyResources(pdmObjectEdit, "pdmObjectEdit");
			pdmObjectEdit.Name = "pdmObjectEdit";
			pdmObjectEdit.ProjectExplorerOption = ProjectExplorerOption.AllDocumentsInitiallyExpanded;
			pdmObjectEdit.SelectedProject = null;
			// 
			// SearchDocumentEditDialog
			// 
			this.AcceptButtonState = ZalsaNia.Kernel.WX.Dialogs.DialogAcceptButtonState.OK;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(pdmObjectEdit);
			this.Controls.Add(labelSearchDocument);
			this.Controls.Add(comboBoxProject);
			this.Controls.Add(labelProject);
			this.IsPreviousButtonVisible = ZalsaNia.Kernel.WX.Dialogs.DialogPreviousButtonVisibility.IfRequired;
			this.Name = "SearchDocumentEditDialog";
			this.PinButtonState = ZalsaNia.Kernel.WX.Dialogs.DialogPinButtonState.None;
			this.PreviewButtonState = ZalsaNia.Kernel.WX.Dialogs.DialogPreviewButtonState.None;
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);
		}

		#endregion

		private string minorRevisionId;
		private string documentName;

		#region ---- Form Controls ----

		private System.ComponentModel.IContainer components;
		private Label labelProject;
		private ComboBox comboBoxProject;
		private Label labelSearchDocument;
		private PdmObjectEdit pdmObjectEdit;

		#endregion
	}
}
