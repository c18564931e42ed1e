/*
 * Builds and reads the project tree of the projects manager control. MakeNodes turns a batch of
 * PDM objects into rows under a parent node or the root. Folders and other node objects become
 * rows inside the loop, and a placeholder child lets their contents load later. Shortcuts to
 * projects are filtered, collected, and added after the loop in one batch, with their properties
 * fetched together. The selection helpers read SelectedNode and SelectedNodes and map each node's
 * Key back to a PDM object, resolving shortcuts to their targets.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Collections.Generic;

namespace ZalsaNia.Kernel.WX.Pdm.ProjectsManager
{
	/// <summary>
	/// Allows to manage the Projects
	/// </summary>
	public partial class ProjectsManager : ZalsaNia.Kernel.WX.Controls.UserControl
	{
		#region Nodes manipulation

		private void MakeNodes(HierarchicalNode inParentNode, System.Collections.Generic.IEnumerable<IPdmAbstractObject> inChildrenObjectsToAdd, bool inFilterTemplateFolders = false)
		{
			if (inChildrenObjectsToAdd == null)
			{
				return;
			}

			PdmObjectIdList ids = new PdmObjectIdList();
			// The distinct target ids of all shortcuts are searched in one vault call before the
			// loop reads each shortcut's Target.
			ids.AddRange(inChildrenObjectsToAdd.Where(c => c is IShortcut).Cast<IShortcut>().Select(s => s.TargetId).Distinct());
			PdmClientStore.CurrentPdmClient.SearchObjectsInVault(ids);

			List<IShortcut> shortcuts = new List<IShortcut>();
			List<IProject> projects = new List<IProject>();

			// Process project shortcuts
			foreach (IPdmObject objectToAdd in inChildrenObjectsToAdd)
			{
				IShortcut shortcut = objectToAdd as IShortcut;

				if (shortcut != null)
				{
					// A shortcut with an empty target id gets no row.
					if (shortcut.TargetId.IsEmpty)
					{
						continue;
					}

					IProject project = shortcut.Target as IProject;

					if (project != null)
					{
						// Analyzed-only and resource projects are dropped. When template folders
						// are filtered, template projects are dropped too, and so is the standard
						// templates resource project unless it is deleted. Shortcuts that fail
						// this test, or whose target is not a project, reach the continue below.
						if (!project.IsAnalyzedOnly && !project.IsResourceProject && (!inFilterTemplateFolders || !project.IsTemplateProject && (!project.IsStandardProjectTemplatesResourceProject || project.IsDeleted)))
						{
							if (project.IsTemplateProject)
							{
								// A template project must match projectType: Library needs a
								// library project and WorkingProject needs a working project. Any
								// other projectType accepts both.
								if (projectType == ProjectType.Library && !project.IsLibraryProject)
								{
									continue;
								}

								if (projectType == ProjectType.WorkingProject && !project.IsWorkingProject)
								{
									continue;
								}
							}
							else
							{
								// Archived projects are shown only when the archived toggle exists
								// and is checked. Without the toggle they are always hidden.
								if (iconsBarItemShowArchived != null)
								{
									if (!iconsBarItemShowArchived.Checked && project.IsArchived)
									{
										continue;
									}
								}
								else
								{
									if (project.IsArchived)
									{
										continue;
									}
								}

								// An unchecked projects toggle hides every non-archived project.
								if (iconsBarItemShowProjects != null && !project.IsArchived && !iconsBarItemShowProjects.Checked)
								{
									continue;
								}
							}

							// Both lists grow together, so one index gives a shortcut and its
							// target project.
							shortcuts.Add(shortcut);
							projects.Add(project);
							continue;
						}
					}

					continue;
				}

				INodeObject nodeObject = objectToAdd as INodeObject;

				if (nodeObject != null)
				{
					// A non-local client fetches the latest version before the tree text and
					// HasChildNodes are read.
					if (!PdmClientStore.CurrentPdmClient.IsLocal)
					{
						PdmClientStore.CurrentPdmClient.GetLatestVersion(nodeObject, false);
					}

					IFolder folder = nodeObject as IFolder;

					// Favorites, templates and recycle bin folders are not listed as ordinary
					// rows.
					if (folder != null && (folder.IsFavoritesFolder || folder.IsTemplatesFolder || folder.IsRecycleBinFolder))
					{
						continue;
					}

					if (folder != null && folder.ObjectState == PdmClientSideObjectState.InErrorBeingCreated)
					{
						continue;
					}

					IProject project;

					// Only at root level is the standard templates resource project hidden among
					// direct project objects.
					if (inParentNode == null)
					{
						project = nodeObject as IProject;

						if (project != null && project.IsStandardProjectTemplatesResourceProject)
						{
							continue;
						}
					}

					List<object> itemNodes = new List<object>();
					// A row holds the tree text first, then one cell per displayed property
					// column.
					itemNodes.Add(nodeObject.GetTreeText());

					if (!displayedProperties.IsEmpty)
					{
						List<object> props = new List<object>();
						// Placeholder cells, sized by displayedProperties.Count and holding
						// string.Empty, keep the row's cell count equal to the column count.
						props.AddRange(new List<object>(displayedProperties.Count, string.Empty));
						itemNodes.AddRange(props);
					}

					int iconIndex = (folder == null ? projectIconIndex : folderIconIndex);

					HierarchicalNode node = MakeNode(nodeObject, itemNodes, iconIndex);
					HierarchicalNodeList childrenNodes = (inParentNode != null ? inParentNode.Nodes : rootNode.Nodes);
					childrenNodes.Add(node);

					// The dummy child makes the node expandable. AreNodesUpToDate set to false
					// marks its real children as not yet loaded.
					if (nodeObject.HasChildNodes)
					{
						List<object> dummyTreeNodeItems = new List<object>();
						dummyTreeNodeItems.Add(DummyNodeString);

						if (!displayedProperties.IsEmpty)
						{
							List<object> props = new List<object>();
							props.AddRange(new List<object>(displayedProperties.Count, string.Empty));
							dummyTreeNodeItems.AddRange(props);
						}

						HierarchicalNode dummyTreeNode = MakeNode(DummyNodeString, dummyTreeNodeItems, 0);
						node.Nodes.Add(dummyTreeNode);

						node.AreNodesUpToDate = false;
					}
				}
			}

			if (!shortcuts.IsEmpty)
			{
				List<bool> canAccessProjects;
				// Properties and access flags come back in the same order as the projects list,
				// one entry per project.
				List<List<object>> projectsProperties = GetProjectsProperties(projects, out canAccessProjects);

				for (int index = 0; index < shortcuts.Count; index++)
				{
					IProject project = projects[index];
					IShortcut shortcut = shortcuts[index];
					// Deleted projects appear only when filling the recycle bin node.
					if (inParentNode != recycleBinNode && project.IsDeleted)
					{
						continue;
					}
					HierarchicalNodeList childrenNodes = (inParentNode == null ? rootNode.Nodes : inParentNode.Nodes);
					List<object> itemNodes = new List<object>();
					itemNodes.Add(GetProjectTreeText(project));
					itemNodes.AddRange(projectsProperties[index]);

					// The shortcut icon depends on whether the project is read-only with
					// modification not allowed.
					HierarchicalNode node = MakeNode(shortcut, itemNodes, GetShortcutIconIndex(project.IsInReadOnlyProjectAndModificationNotAllowed));
					childrenNodes.Add(node);

					if (!canAccessProjects[index])
					{
						// Projects the user cannot access are greyed but still listed.
						node.ForeColor = System.Drawing.Color.Gray;
					}
				}
			}
		}


		#endregion


		#region Others

		/// <summary>
		/// Joins the tree text and suffix with a space. For example, "Alpha" with suffix "(v2)"
		/// gives "Alpha (v2)". An empty or null suffix leaves the text alone.
		/// </summary>
		private string GetProjectTreeText(IProject inProject)
		{
			string nodeText = inProject.GetTreeText();
			string textSuffix = inProject.GetTreeTextSuffix(false);

			if (!string.IsNullOrEmpty(textSuffix))
			{
				nodeText += " " + textSuffix;
			}

			return nodeText;
		}


		#endregion

		/// <summary>
		/// Returns selected row index.
		/// </summary>
		/// <returns>Selected row index.</returns>
		public int GetSelectedRowIndex()
		{
			// Returns -1 when nothing is selected or the node has no row.
			HierarchicalNode node = SelectedNode;

			if (node == null)
				return -1;

			if (node.Row == null)
				return -1;

			return node.Row.Index;
		}


		/// <summary>
		/// Returns the selected object.
		/// </summary>
		/// <returns>Selected object.</returns>
		public IPdmObject GetSelectedObject()
		{
			HierarchicalNode node = SelectedNode;

			if (node == null)
				return null;

			// A shortcut node returns the shortcut itself, not its target. A key that is not an
			// IPdmObject gives null.
			return node.Key as IPdmObject;
		}


		/// <summary>
		/// Returns the selected objects.
		/// </summary>
		/// <returns>Selected objects.</returns>
		public List<IPdmObject> GetSelectedObjects()
		{
			// Returns null only when SelectedNodes is null. Otherwise the list may be empty.
			if (SelectedNodes == null)
				return null;

			List<IPdmObject> objects = new List<IPdmObject>();
			foreach (HierarchicalNode node in this.SelectedNodes)
			{
				if (node != null)
				{
					// A shortcut with a target contributes its target. Keys that are neither
					// shortcuts, projects nor folders are skipped.
					IShortcut shortcut = node.Key as IShortcut;
					if (shortcut != null && shortcut.Target != null)
						objects.Add(shortcut.Target);
					else
					{
						IProject project = node.Key as IProject;
						if (project != null)
							objects.Add(project);
						else
						{
							IFolder folder = node.Key as IFolder;
							if (folder != null)
								objects.Add(folder);
						}
					}
				}
			}

			return objects;
		}

		/// <summary>
		/// Returns the selected folder.
		/// </summary>
		/// <returns>Selected folder.</returns>
		public IFolder GetSelectedFolder()
		{
			IFolder folder = GetSelectedObject() as IFolder;

			if (folder == null)
				return null;

			return folder;
		}

		/// <summary>
		/// Returns the selected shortcut on a project.
		/// </summary>
		/// <returns>Selected shortcut.</returns>
		public IShortcut GetSelectedShortcutOnProject()
		{
			IShortcut shortcut = GetSelectedObject() as IShortcut;

			if (shortcut == null)
				return null;

			return shortcut;
		}


		/// <summary>
		/// Returns the selected project.
		/// </summary>
		/// <returns>Selected project.</returns>
		public IProject GetSelectedProject()
		{
			IShortcut shortcut = GetSelectedShortcutOnProject();

			if (shortcut == null)
			{
				// A project selected directly is returned only if it is the standard templates
				// resource project or the root project.
				IProject project = GetSelectedObject() as IProject;

				if (project != null)
				{
					if (project.IsStandardProjectTemplatesResourceProject || project.IsRootProject)
					{
						return project;
					}
				}

				return null;
			}
			// A shortcut whose target is not a project yields null.
			IProject proj = shortcut.Target as IProject;

			if (proj == null)
				return null;

			return proj;
		}

		/// <summary>
		/// Returns the selected projects.
		/// </summary>
		/// <returns>Selected projects.</returns>
		public List<IProject> GetSelectedProjects()
		{
			List<IProject> projects = new List<IProject>();
			List<IPdmObject> objects = GetSelectedObjects();

			foreach (IPdmObject o in objects)
			{
				// Folders among the selected objects are left out. Only projects are kept.
				IProject p = o as IProject;
				if (p != null)
				{
					projects.Add(p);
				}
			}

			return projects;
		}
	}
}
