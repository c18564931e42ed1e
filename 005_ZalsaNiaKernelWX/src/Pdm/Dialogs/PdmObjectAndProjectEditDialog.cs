/*
 * Dialog for picking Pdm objects in a project tree. It wraps a PdmObjectAndProjectEdit control and
 * exposes its project, selection, extension filter and instance-document settings as properties.
 * The constructor applies the default project and explorer option and stores the default
 * container. On load, the tree is rebuilt, the container's project fills in a missing project and
 * the container is selected. Acceptance depends on the selection and the extension filter.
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
	using ZalsaNia.Kernel.WX.Pdm.Controls;
	using ZalsaNia.Kernel.WX.Commands;

    [System.ComponentModel.ToolboxItem(false)]
	[System.Reflection.Obfuscation(Exclude = true)]
	public class PdmObjectAndProjectEditDialog : DialogBox
	{
		/// <summary>
		/// Container selected on load; when null, no node is preselected and the project comes only
		/// from the constructor or the SelectedProject setter.
		/// </summary>
		private INodeObject defaultContainer = null;

		protected internal PdmObjectAndProjectEdit pdmObjectAndProjectEdit;


		public PdmObjectAndProjectEditDialog(Command inCommand, IProject inDefaultProject, INodeObject inDefaultContainer,
									ProjectExplorerOption inProjectExplorerOptions)
			: base(inCommand)
		{
			this.InitializeComponent();

			this.pdmObjectAndProjectEdit.SelectedProject = inDefaultProject;
			this.pdmObjectAndProjectEdit.ProjectExplorerOption = inProjectExplorerOptions;
			this.defaultContainer = inDefaultContainer;

			// With the flag set false, the double-click handler attached next does nothing unless
			// other code sets the flag back to true.
			this.pdmObjectAndProjectEdit.TreeView.DoesDoubleClickActivateSelectedNode = false;
			this.pdmObjectAndProjectEdit.TreeView.MouseDoubleClick += new MouseEventHandler(this.TreeView_MouseDoubleClick);
			this.SizeChanged += new EventHandler(this.PdmObjectAndProjectEditDialog_SizeChanged);
		}

		public IProject SelectedProject
		{
			get
			{
				return this.pdmObjectAndProjectEdit.SelectedProject;
			}

			set
			{
				this.pdmObjectAndProjectEdit.SelectedProject = value;
			}
		}


		public IPdmObject SelectedObject
		{
			get
			{
				return this.pdmObjectAndProjectEdit.SelectedObject;
			}
		}

		public List<IPdmObject> SelectedObjects
		{
			get
			{
				return this.pdmObjectAndProjectEdit.SelectedObjects;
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


		public Set<String> DocumentExtensionsToFilterOrKeep
		{
			get
			{
				return this.pdmObjectAndProjectEdit.TreeView.DocumentExtensionsToFilterOrKeep;
			}
			set
			{
				this.pdmObjectAndProjectEdit.TreeView.DocumentExtensionsToFilterOrKeep = value;
			}
		}

		public Boolean AreDocumentExtensionsFiltered
		{
			get
			{
				return this.pdmObjectAndProjectEdit.TreeView.AreDocumentExtensionsFiltered;
			}
			set
			{
				this.pdmObjectAndProjectEdit.TreeView.AreDocumentExtensionsFiltered = value;
			}
		}

		public Boolean ShowsInstanceDocuments
		{
			get
			{
				return this.pdmObjectAndProjectEdit.TreeView.ShowsInstanceDocuments;
			}
			set
			{
				this.pdmObjectAndProjectEdit.TreeView.ShowsInstanceDocuments = value;
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Nodes are rebuilt before the project and container are applied, so the selection is
			// made in the refreshed tree.
			this.pdmObjectAndProjectEdit.TreeView.UpdateNodes();

			// The container supplies the project only when none was given; an explicit project is
			// kept even if the container belongs to another one.
			if (this.SelectedProject == null && this.DefaultContainer != null)
			{
				this.SelectedProject = this.DefaultContainer.Project;
			}

			if (this.DefaultContainer != null)
			{
				this.pdmObjectAndProjectEdit.TreeView.SelectPdmObject(this.DefaultContainer, true, false);
			}
		}

		/// <summary>
		/// Refuses when nothing is selected. Otherwise the first selected object decides: with a
		/// non-empty extension filter it must be a document item. For example, with a one-extension
		/// filter and a folder selected first, the dialog refuses; with no filter, any first object
		/// is accepted.
		/// </summary>
		public override bool CanAccept(out String outError)
		{
			if (!base.CanAccept(out outError))
				return false;

			if (this.SelectedObjects != null)
			{
				foreach (IPdmObject aPdmObject in this.SelectedObjects)
				{
					if ((this.DocumentExtensionsToFilterOrKeep != null) &&
						(this.DocumentExtensionsToFilterOrKeep.Count > 0) &&
						!(aPdmObject is IDocumentItem))
					{
						return false;
					}

					return true;
				}
			}

			return false;
		}

		#region Private

        private void TreeView_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			if (this.pdmObjectAndProjectEdit.TreeView.DoesDoubleClickActivateSelectedNode)
			{
				this.NotifyAccept();
			}
		}

		private void PdmObjectAndProjectEditDialog_SizeChanged(object sender, System.EventArgs e)
		{
			// Keeps the control's right edge 4 pixels inside the dialog's width; for example, a
			// width of 500 and a Left of 12 give a width of 484.
			this.pdmObjectAndProjectEdit.Width = this.Width - 4 - this.pdmObjectAndProjectEdit.Left;
		}
		#endregion

		#region Designer generated code
		/// <summary>
		/// The control is anchored on all sides, so it stretches with the dialog. Its explorer
		/// option and project are reset here, then replaced by the constructor.
		/// </summary>
		public virtual void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PdmObjectAndProjectEditDialog));

			this.pdmObjectAndProjectEdit = new ZalsaNia.Kernel.WX.Pdm.Controls.PdmObjectAndProjectEdit();
			this.SuspendLayout();
			//
			// pdmObjectAndProjectEdit
			//
			this.pdmObjectAndProjectEdit.Anchor = (System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			resources.ApplyResources(this.pdmObjectAndProjectEdit, "pdmObjectAndProjectEdit");
			this.pdmObjectAndProjectEdit.Name = "pdmObjectAndProjectEdit";
			this.pdmObjectAndProjectEdit.ProjectExplorerOption = ZalsaNia.Kernel.TX.Pdm.ProjectExplorerOption.None;
			this.pdmObjectAndProjectEdit.SelectedProject = null;
			this.pdmObjectAndProjectEdit.TabIndex = 0;
			//
			// PdmObjectAndProjectEditDialog
			//
			this.Controls.Add(this.pdmObjectAndProjectEdit);
			this.Name = "PdmObjectAndProjectEditDialog";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);
		}
		#endregion
	}
}
