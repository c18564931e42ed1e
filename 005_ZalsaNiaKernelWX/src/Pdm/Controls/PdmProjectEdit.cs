/*
 * Lets the user pick one project, shown as its full path in a read-only text box under a label
 * that reads Project: or Library:. Two icons-bar items open ProjectsManagementDialog, one for
 * working projects and one for libraries. A dialog that returns exactly one project assigns
 * SelectedProject, which updates the text and label and raises SelectedProjectChanged. Child
 * positions are worked out in code on load and on every resize.
 */
using System;
using System.Windows.Forms;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Pdm.ProjectsManager;
using ZalsaNia.Kernel.SX.Drawing;

namespace ZalsaNia.Kernel.WX.Pdm.Controls
{
	/// <summary>
	/// User control to select a project.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true)]
	internal class PdmProjectEdit : ZalsaNia.Kernel.WX.Controls.UserControl
	{
		public PdmProjectEdit()
		{
			InitializeComponent();
			// Makes the icons match the default tool strip image size.
			iconsBar.BitmapSize = Bitmap.GetBitmapSize(ZalsaNia.Kernel.WX.ToolStrips.ToolStrip.DefaultImageSize);
			iconsBarItemBrowsneProjects = new IconsBarItem();
			iconsBarItemBrowsneProjects.Text = WX.Resources.Manager.GetString("Projects...");
			iconsBarItemBrowsneProjects.ImageResource = new IconsBarItem.ImageResourceInfo("ZalsaNia.Kernel.WX.Pdm.Controls.PdmProjectEdit", "PdmBrowsneProjects");
			iconsBarItemBrowsneProjects.Click += new EventHandler(iconsBarItemBrowsneProjects_Click);
			iconsBar.Items.Add(iconsBarItemBrowsneProjects);

			iconsBarItemBrowsneLibraries = new IconsBarItem();
			iconsBarItemBrowsneLibraries.Text = WX.Resources.Manager.GetString("Libraries...");
			iconsBarItemBrowsneLibraries.ImageResource = new IconsBarItem.ImageResourceInfo("ZalsaNia.Kernel.WX.Pdm.Controls.PdmProjectEdit", "PdmBrowsneLibraries");
			iconsBarItemBrowsneLibraries.Click += new EventHandler(iconsBarItemBrowsneLibraries_Click);
			iconsBar.Items.Add(iconsBarItemBrowsneLibraries);
		}

		/// <summary>
		/// Occurs when the project selected is changed.
		/// </summary>
		public event EventHandler SelectedProjectChanged;

		/// <summary>
		/// Set or get the selected project.
		/// </summary>
		/// <value>The current project.</value>
		public IProject SelectedProject
		{
			get
			{
				return selectedProject;
			}
			set
			{
				// Assigning the same reference raises no event. Assigning null raises the event
				// but keeps the previous text and label.
				if (selectedProject == value)
					return;

				selectedProject = value;
				if (selectedProject != null)
				{
					this.textBoxProject.Text = selectedProject.GetFullObjectPath();
					UpdateLabelText();
				}
				OnSelectedProjectChanged();
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Runs here as well so that a project assigned before loading still gets the right
			// label.
			UpdateLabelText();
			UpdatePositions();
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			UpdatePositions();
		}

		private void UpdatePositions()
		{
			// Positions come from the control's own Top and fixed pixel offsets. The text box
			// reaches to 5 px left of the icons bar, and its width is clamped at 0.
			labelProject.Top = this.Top - 5;
			iconsBar.Left = this.Right - iconsBar.Width - 5;
			iconsBar.Top = labelProject.Height + this.Top - 15;
			textBoxProject.Width = System.Math.Max(0, iconsBar.Left - 5 - textBoxProject.Left);
			textBoxProject.Top = labelProject.Top + labelProject.Height - 10;
		}

		private void ShowProjectExplorer(ProjectsManager.ProjectType inProjectType)
		{
			ProjectsManagementDialog projectsManagementDialog =
				   new ProjectsManagementDialog(
					   Application.ActiveCommand,
					   inProjectType,
					   true,
					   true);

			// Limits the selection to projects, so only a project list can come back.
			projectsManagementDialog.AllowsOnlyProjectsSelection = true;
			projectsManagementDialog.Text = Dialog.Text;
			DialogResult result = projectsManagementDialog.ShowDialog();
			if (result == DialogResult.OK)
			{
				// Get the new selection.
				ZalsaNia.Kernel.SX.Collections.Generic.List<IProject> projects = projectsManagementDialog.GetSelectedProjects();
				// No selection or several selected projects leave the current project unchanged.
				if (projects != null && projects.Count == 1)
				{
					this.SelectedProject = projects.GetFirst();
				}
			}
		}

		private void UpdateLabelText()
		{
			// A null project leaves the label as it was.
			if (selectedProject != null)
			{
				if (selectedProject.IsWorkingProject)
				{
					labelProject.Text = WX.Resources.Manager.GetString("Project:");
				}
				else
					labelProject.Text = WX.Resources.Manager.GetString("Library:");
			}
		}

		private void OnSelectedProjectChanged()
		{
			// Subscribers receive null instead of an EventArgs instance.
			if (SelectedProjectChanged != null)
				SelectedProjectChanged(this, null);
		}

		private void iconsBarItemBrowsneProjects_Click(object sender, EventArgs e)
		{
			ShowProjectExplorer(ProjectsManager.ProjectType.WorkingProject);
		}

		private void iconsBarItemBrowsneLibraries_Click(object sender, EventArgs e)
		{
			ShowProjectExplorer(ProjectsManager.ProjectType.Library);
		}

		/// <summary>
		/// selectedProject is the only selection state. The text box and label are derived from it.
		/// </summary>
		private IProject selectedProject;
		private IconsBarItem iconsBarItemBrowsneProjects;
		private IconsBarItem iconsBarItemBrowsneLibraries;
		private ZalsaNia.Kernel.WX.Controls.Label labelProject;
		private ZalsaNia.Kernel.WX.Controls.TextBox textBoxProject;
		private IconsBar iconsBar;

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PdmProjectEdit));
			this.textBoxProject = new ZalsaNia.Kernel.WX.Controls.TextBox();
			this.labelProject = new ZalsaNia.Kernel.WX.Controls.Label();
			this.iconsBar = new IconsBar();
			this.SuspendLayout();
			// 
			// textBoxProject
			// 
			this.textBoxProject.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			resources.ApplyResources(this.textBoxProject, "textBoxProject");
			this.textBoxProject.Name = "textBoxProject";
			this.textBoxProject.ReadOnly = true;
			this.textBoxProject.TabIndex = 14;
			// 
			// labelProject
			// 
			resources.ApplyResources(this.labelProject, "labelProject");
			this.labelProject.Name = "labelProject";
			this.labelProject.TabIndex = 13;
			// 
			// iconsBar
			// 
			this.iconsBar.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			resources.ApplyResources(this.iconsBar, "iconsBar");
			this.iconsBar.Name = "iconsBar";
			this.iconsBar.PresetsValue = false;
			this.iconsBar.SelectionMode = System.Windows.Forms.SelectionMode.None;
			this.iconsBar.TabIndex = 17;
			// 
			// PdmProjectEdit
			// 
			this.Controls.Add(this.textBoxProject);
			this.Controls.Add(this.labelProject);
			this.Controls.Add(this.iconsBar);
			this.Name = "PdmProjectEdit";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
