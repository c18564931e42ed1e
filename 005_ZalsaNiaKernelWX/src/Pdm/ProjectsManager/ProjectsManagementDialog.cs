/*
 * A dialog that shows a project list beside a preview pane and returns the projects the user
 * selects. The constructor passes the settings and events on to the list control. Loading fills
 * the list, and closing saves the list's state to config. Each selection change shows either the
 * selected project's preview image or a text label in its place. When projects may be opened, a
 * double-click opens the selected projects, which are looked up again in the vault by their keys,
 * and then accepts the dialog.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.WX.Pdm.Controls;

namespace ZalsaNia.Kernel.WX.Pdm.ProjectsManager
{
	[ToolboxItem(false)]
	[Obfuscation(Exclude=true)]
  internal class ProjectsManagementDialog : DialogBox
  {
    public ProjectsManagementDialog(Command inCommand, ProjectType inProjectType, bool inAllowsOnlyProjectsSelection, bool inShowsPreviewIcon):base(inCommand)
    {
      // This must be stored before InitializeComponent runs, because that method passes it to the
      // ProjectsManager constructor.
      projectType = inProjectType;

			// InitializeComponent resets AllowsOnlyProjectsSelection and ShowsPreviewIcon to
			// false, so the caller's values are applied after it.
			InitializeComponent();

      // Set properties.
      projectsManager.AllowsOnlyProjectsSelection = inAllowsOnlyProjectsSelection;
      projectsManager.ShowsPreviewIcon = inShowsPreviewIcon;

      // Connect to events.
      projectsManager.SelectedNodeChanged += new EventHandler(projectsManager_SelectedNodeChanged);
      projectsManager.DataGridViewCellMouseDoubleClick += new DataGridViewCellMouseEventHandler(projectsManager_DataGridViewCellMouseDoubleClick);
			// Tree view double-clicks share the grid handler, so the same left-button and RowIndex
			// checks apply to them.
			projectsManager.TreeViewMouseDoubleClick += new DataGridViewCellMouseEventHandler(projectsManager_DataGridViewCellMouseDoubleClick);

      projectsManager.ProjectOpen += new EventHandler(projectsManager_ProjectOpen);
      projectsManager.ProjectPropertiesShown += new EventHandler(projectsManager_ProjectPropertiesShown);
      projectsManager.ProjectMainDocumentOpened += new EventHandler(projectsManager_ProjectMainDocumentOpened);
      previewWindow.DoubleClick += new EventHandler(previewWindow_DoubleClick);

      // Cancel button is hidden if projects can be opened.
      if ( !projectsManager.AllowsOnlyProjectsSelection)
      {
        IsCancelButtonVisible = false;
      }
    }

    public bool AllowsOnlyProjectsSelection
    {
      set
      {
        projectsManager.AllowsOnlyProjectsSelection = value;
      }

      get
      {
        return projectsManager.AllowsOnlyProjectsSelection;
      }
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      // The preview is refreshed after filling so that it matches the initial selection.
      projectsManager.Fill();
      UpdatePreviewArea();
    }

    protected override void OnClosed(EventArgs e)
    {
      base.OnClosed(e);

      projectsManager.SaveInConfig();
    }

    private void UpdatePreviewArea()
    {
      IProject project = projectsManager.GetSelectedProject();

      // With no selected project, both the image and the label are hidden and the pane stays
      // blank.
      if (project == null)
      {
        previewWindow.IsShown = false;
        labelPreview.IsShown = false;
        return;
      }

      if (project.PreviewBitmap != null)
      {
        // Set the previewed revision only if a main document is present.
        IDocumentItem documentItem = project.MainDocument;

        if (documentItem != null)
        {
          IDocumentMinorRevision lastValidMinorRevision = documentItem.GetLastValidMinorRevision();

          if (lastValidMinorRevision != null)
          {
            previewWindow.MinorRevisionId = lastValidMinorRevision.MinorRevisionId;
          }
          else
          {
            // A main document with no valid minor revision makes the preview use the empty id.
            previewWindow.MinorRevisionId = MinorRevisionId.Empty;
          }
        }

        previewWindow.IsShown = true;
        labelPreview.IsShown = false;
      }
      else
      {
        // The label takes the image's place whenever the project has no preview bitmap.
        previewWindow.IsShown = false;
        labelPreview.IsShown = true;
      }
    }

    /// <summary>
    /// Returns each selected project's ObjectId in the order the manager gives them, or an empty
    /// list if nothing is selected.
    /// </summary>
    public List<PdmObjectId> GetSelectedProjectKeys()
    {
      List<PdmObjectId> result = new List<PdmObjectId>();

      foreach (IProject project in projectsManager.GetSelectedProjects())
      {
        result.Add(project.ObjectId);
      }

      return result;
    }

		/// <summary>
		/// Builds a new list, so callers can change it without changing the manager's collection.
		/// </summary>
		public List<IProject> GetSelectedProjects()
		{
			List<IProject> result = new List<IProject>();

			foreach (IProject project in projectsManager.GetSelectedProjects())
			{
				result.Add(project);
			}

			return result;
		}

    /// <summary>
    /// Does nothing in selection-only mode. Any key that no longer resolves to an IProject in the
    /// vault is skipped.
    /// </summary>
    private void OpenSelectedProjects()
    {
      if ( !AllowsOnlyProjectsSelection)
      {
        foreach (PdmObjectId key in GetSelectedProjectKeys())
        {
          IProject project = PdmClientStore.CurrentPdmClient.SearchObjectInVault(key) as IProject;

          if (project != null)
          {
            project.Open();
          }
        }
      }
    }

    private void projectsManager_SelectedNodeChanged(object sender, EventArgs e)
    {
      UpdatePreviewArea();
    }

    private void projectsManager_DataGridViewCellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
    {
      if (e.Button == MouseButtons.Left)
      {
				// A RowIndex of -1 is the header row, so double-clicking a header neither opens
				// projects nor closes the dialog.
				if (e.RowIndex != -1)
				{
					OpenSelectedProjects();
					NotifyAccept();
				}
      }
    }

    private void projectsManager_ProjectOpen(object sender, EventArgs e)
    {
      // Opening a project, showing its properties or opening its main document all close the
      // dialog as accepted.
      NotifyAccept();
    }

    private void projectsManager_ProjectPropertiesShown(object sender, EventArgs e)
    {
      NotifyAccept();
    }

    private void projectsManager_ProjectMainDocumentOpened(object sender, EventArgs e)
    {
      NotifyAccept();
    }

    private void previewWindow_DoubleClick(object sender, EventArgs e)
    {
      // Open the selected projects as well as their main document.
      if ( !AllowsOnlyProjectsSelection)
      {
        // Open main document.
        Cursor previousCursor = Cursor.Current;
        
        // On an exception the cursor is restored, the exception is swallowed and the dialog stays
        // open, because NotifyAccept is never reached.
        try
        {
          Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
          IProject project = projectsManager.GetSelectedProject();
          if (project == null)
            return;

          project.OpenMainDocument();
          Cursor.Current = previousCursor;

          // Open the selected projects.
          OpenSelectedProjects();
          NotifyAccept();
        }
        catch
        {
          Cursor.Current = previousCursor;
        }
      }
    }

    private void projectsManager_ShowPreviewIconUnchecked(object sender, EventArgs e)
    {
      // Collapsing Panel2 hides the preview area and gives the project list the full width.
      splitContainer.Panel2Collapsed = true;
    }

    private void projectsManager_ShowPreviewIconChecked(object sender, EventArgs e)
    {
      splitContainer.Panel2Collapsed = false;
    }

    /// <summary>
    /// The label and the preview window both fill the right panel, and UpdatePreviewArea makes only
    /// one of them visible at a time.
    /// </summary>
    private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectsManagementDialog));
			this.splitContainer = new ZalsaNia.Kernel.WX.Controls.SplitContainer();
			this.projectsManager = new ProjectsManager(projectType);
			this.labelPreview = new ZalsaNia.Kernel.WX.Controls.Label();
			this.previewWindow = new ZalsaNia.Kernel.WX.Pdm.Controls.PreviewWindow();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer
			// 
			this.splitContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			resources.ApplyResources(this.splitContainer, "splitContainer");
			this.splitContainer.Name = "splitContainer";
			// 
			// splitContainer.Panel1
			// 
			this.splitContainer.Panel1.Controls.Add(this.projectsManager);
			// 
			// splitContainer.Panel2
			// 
			this.splitContainer.Panel2.Controls.Add(this.labelPreview);
			this.splitContainer.Panel2.Controls.Add(this.previewWindow);
			this.splitContainer.TabIndex = 0;
			// 
			// projectsManager
			// 
			this.projectsManager.AllowsOnlyProjectsSelection = false;
			this.projectsManager.Dock = System.Windows.Forms.DockStyle.Fill;
			resources.ApplyResources(this.projectsManager, "projectsManager");
			this.projectsManager.Name = "projectsManager";
			this.projectsManager.ShowsPreviewIcon = false;
			this.projectsManager.ShowsTemplateProjectsIcon = false;
			this.projectsManager.ShowsArchivedProjectsIcon = false;
			this.projectsManager.ShowsProjectsIcon = false;
			this.projectsManager.TabIndex = 1;
			// 
			// labelPreview
			// 
			this.labelPreview.Dock = System.Windows.Forms.DockStyle.Fill;
			resources.ApplyResources(this.labelPreview, "labelPreview");
			this.labelPreview.MinimumSize = new System.Drawing.Size(0, 16);
			this.labelPreview.Name = "labelPreview";
			this.labelPreview.TabIndex = 3;
			// 
			// previewWindow
			// 
			this.previewWindow.Dock = System.Windows.Forms.DockStyle.Fill;
			resources.ApplyResources(this.previewWindow, "previewWindow");
			this.previewWindow.Name = "previewWindow";
			this.previewWindow.TabIndex = 2;
			this.previewWindow.TabStop = false;
			// 
			// ProjectsManagementDialog
			// 
			this.Controls.Add(this.splitContainer);
			this.IsSizable = true;
			this.Name = "PdmProjectsManagementDialog";
			resources.ApplyResources(this, "$this");
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel2.ResumeLayout(false);
			this.splitContainer.ResumeLayout(false);
			this.ResumeLayout(false);

    }
  
    private ProjectType projectType;
    private ZalsaNia.Kernel.WX.Controls.SplitContainer splitContainer;
    private ProjectsManager projectsManager;
    private PreviewWindow previewWindow;
    private ZalsaNia.Kernel.WX.Controls.Label labelPreview;
  }
}
