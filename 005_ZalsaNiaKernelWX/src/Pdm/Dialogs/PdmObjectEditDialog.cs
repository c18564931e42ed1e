/*
 * Dialog for choosing one Pdm object in a project tree, wrapping a PdmObjectEdit control. The
 * constructor applies the default project and explorer option and keeps the default container. On
 * load, the tree is rebuilt, the container's project fills in a missing project and the container
 * is selected. A double-click on a node accepts unless the selection is a project. CanAccept
 * refuses a null selection, a folder under the DocumentsAndFolders option, and any selection while
 * a label is being edited.
 */
namespace ZalsaNia.Kernel.WX.Pdm.Dialogs
{
	using System;
	using System.ComponentModel;
	using System.Reflection;
	using System.Windows.Forms;

	using ZalsaNia.Kernel.SX.Collections.Generic;
	using ZalsaNia.Kernel.TX.Pdm;
	using ZalsaNia.Kernel.WX.Dialogs;
	using ZalsaNia.Kernel.WX.Commands;
	using ZalsaNia.Kernel.WX.Pdm.Controls;

	[ToolboxItem(false)]
	[Obfuscation(Exclude = true)]
	public class PdmObjectEditDialog : DialogBox
	{
		private INodeObject defaultContainer = null;

		private PdmObjectEdit pdmObjectEdit;

		public PdmObjectEditDialog(Command inCommand, IProject inDefaultProject, INodeObject inDefaultContainer,
			ProjectExplorerOption inProjectExplorerOptions)
			: base(inCommand)
		{
			this.InitializeComponent();

			this.pdmObjectEdit.SelectedProject = inDefaultProject;
			this.pdmObjectEdit.ProjectExplorerOption = inProjectExplorerOptions;
			this.defaultContainer = inDefaultContainer;

			this.pdmObjectEdit.TreeView.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(this.TreeView_NodeMouseDoubleClick);
		}

		public IProject SelectedProject
		{
			get
			{
				return this.pdmObjectEdit.SelectedProject;
			}
			set
			{
				this.pdmObjectEdit.SelectedProject = value;
			}
		}


		public IPdmObject SelectedObject
		{
			get
			{
				return this.pdmObjectEdit.SelectedObject;
			}
		}

		public List<IPdmObject> SelectedObjects
		{
			get
			{
				return this.pdmObjectEdit.SelectedObjects;
			}
		}

		public INodeObject DefaultContainer
		{
			get
			{
				return this.defaultContainer;
			}
			set
			{
				this.defaultContainer = value;
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			this.pdmObjectEdit.TreeView.UpdateNodes();

			// The container supplies the project only when none was given; a project passed to the
			// constructor is kept.
			if (this.SelectedProject == null && this.DefaultContainer != null)
			{
				this.SelectedProject = this.DefaultContainer.Project;
			}

			if (this.DefaultContainer != null)
			{
				this.pdmObjectEdit.TreeView.SelectPdmObject(this.DefaultContainer, true, false);
			}
		}


		public override bool CanAccept(out String outError)
		{
			if (!base.CanAccept(out outError))
				return false;

			if (this.SelectedObject == null)
			{
				return false;
			}
			else if (this.pdmObjectEdit.ProjectExplorerOption == ProjectExplorerOption.DocumentsAndFolders && this.SelectedObject is IFolder)
			{
				return false;
			}
			else if (this.pdmObjectEdit.TreeView.IsEditingLabel)
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		#region Private

		private void TreeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			// Double-clicking while a project is selected does nothing; any other selection calls
			// NotifyAccept directly.
			if (this.SelectedObject is IProject)
				return;

			this.NotifyAccept();
		}
		#endregion

		#region Designer generated code
		/// <summary>
		/// Unlike the project-and-object dialog, this control gets no anchor here; its layout comes
		/// from resources, and the dialog is sizable.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources =
					new System.ComponentModel.ComponentResourceManager(typeof(PdmObjectEditDialog));

			this.pdmObjectEdit = new ZalsaNia.Kernel.WX.Pdm.Controls.PdmObjectEdit();
			this.SuspendLayout();

			resources.ApplyResources(this.pdmObjectEdit, "pdmObjectEdit");
			this.pdmObjectEdit.Name = "pdmObjectEdit";
			this.pdmObjectEdit.ProjectExplorerOption = ZalsaNia.Kernel.TX.Pdm.ProjectExplorerOption.None;
			this.pdmObjectEdit.SelectedProject = null;

			this.Controls.Add(this.pdmObjectEdit);

			this.IsSizable = true;
			this.Name = "PdmObjectEditDialog";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);
		}
		#endregion

	}
}
