/*
 * Runs the project tree's edit commands: deleting, purging and restoring PDM objects, turning
 * projects into templates and back, and copy and paste. It also builds the header menus of the
 * property columns, reads project property values for display and checks license properties. Most
 * commands work in the same order: collect the PDM objects behind the selected nodes, resolving
 * shortcuts to their targets, ask for the modification password, then run the client operation.
 * Only when that operation succeeds are the nodes detached from both the hierarchical model and
 * the visible tree. Every database call goes through PdmClientStore.CurrentPdmClient, and the
 * copiedNodes field carries the selection from copy to paste.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Resources;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Protection;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Cursors;
using ZalsaNia.Kernel.WX.ToolStrips;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Undo;
using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.TX.Properties.Conditions;
using Environment=System.Environment;
using WaitCursor = ZalsaNia.Kernel.WX.Cursors.WaitCursor;
using LicenseManager = ZalsaNia.Kernel.SX.Protection.LicenseManager;

namespace ZalsaNia.Kernel.WX.Pdm.ProjectsManager
{
	/// <summary>
	/// Project Manager control.
	/// </summary>
	public partial class ProjectsManager : UserControl
	{
		/// <summary>
		/// inDelete true marks the objects deleted and refreshes the recycle bin; false purges
		/// them. The selection is sorted first: shortcuts with a target and empty folders can be
		/// removed. Standard template resource projects can be removed only when their tree node
		/// has no children. A folder with child nodes shown in the tree, or with projects found
		/// beneath it, is refused. Any other node, such as a plain project or a shortcut without a
		/// target, is ignored.
		/// </summary>
		private void DeleteOrPurgeSelectedObjects(bool inDelete)
		{
			List<IFolder> lFoldersWithProjects = new List<IFolder>();
			System.Collections.Generic.Dictionary<IFolder, List<IProject>> lFoldersParentOfNonTransientFolders = new System.Collections.Generic.Dictionary<IFolder, List<IProject>>();
			List<IProject> lstandardProjectTemplatesResourceProjects = new List<IProject>();
			List<IPdmObject> lObjectsToDelete = new List<IPdmObject>();
			List<IPdmObject> lEmptyFoldersToPurge = new List<IPdmObject>();
			HierarchicalNodeList lTreeNodesToDelete = new HierarchicalNodeList();
			foreach (HierarchicalNode lTreeNode in SelectedNodes)
			{
				IPdmObject lPdmObject = null;
				IShortcut lShortcut = lTreeNode.Key as IShortcut;
				IFolder lFolder = lTreeNode.Key as IFolder;
				IProject lProject = lTreeNode.Key as IProject;
				if (lShortcut != null && lShortcut.Target != null)
				{
					lPdmObject = lShortcut.Target;
					lTreeNodesToDelete.Add(lTreeNode);
					lObjectsToDelete.Add(lPdmObject);
				}
				else if (lFolder != null)
				{
					lPdmObject = lFolder;
					if (lFolder.HasChildNodes)
					{
						// A folder whose tree node has no children but whose object has child
						// nodes needs a deep search to find the projects that block it.
						if (!lTreeNode.TreeNode.HasNodes)//Careful for transient folders
						{
							List<IProject> lChildProjects = new List<IProject>();
							GetDeepChildProjects(lFolder, lChildProjects, true);
							// When the deep search finds no project, the folder lands in no list
							// at all, so it is neither deleted nor reported.
							if (!lChildProjects.IsEmpty)
							{
								lFoldersParentOfNonTransientFolders.Add(lFolder, lChildProjects);
							}
						}
						else
						{
							lFoldersWithProjects.Add(lFolder);
						}
					}
					else
					{
						lEmptyFoldersToPurge.Add(lFolder);
						lObjectsToDelete.Add(lPdmObject);
						lTreeNodesToDelete.Add(lTreeNode);
					}
				}
				else if (lProject != null && lProject.IsStandardProjectTemplatesResourceProject)
				{
					lPdmObject = lProject;
					if (!lTreeNode.TreeNode.HasNodes)
					{
						lObjectsToDelete.Add(lPdmObject);
						lTreeNodesToDelete.Add(lTreeNode);
					}
					else
					{
						lstandardProjectTemplatesResourceProjects.Add(lProject);
					}
				}
			}

			// The refusal checks are chained, so only the first non-empty category is reported and
			// the whole command aborts. For example, selecting a non-empty folder and a non-empty
			// template resource project shows only the folder warning and removes nothing, not
			// even the valid items.
			if (!lFoldersWithProjects.IsEmpty)
			{
				string lMessage = Resources.Manager.GetString("Following folder(s) are not empty.");
				foreach (IFolder lFolder in lFoldersWithProjects)
				{
					lMessage += Environment.NewLine + "- " + lFolder.GetTreeText();
				}

				Reporting.ReportWarning(lMessage);
				return;
			}
			else if (lFoldersParentOfNonTransientFolders.Count != 0)
			{
				string lmessage = Resources.Manager.GetString("Following folder(s) cannot be deleted.");

				foreach (IFolder lfolder in lFoldersParentOfNonTransientFolders.Keys)
				{
					lmessage += Environment.NewLine + "- " + lfolder.GetTreeText();
				}
				lmessage += Environment.NewLine;

				lmessage += Environment.NewLine + Resources.Manager.GetString("Please purge the following project(s).");
				foreach (List<IProject> lProjectList in lFoldersParentOfNonTransientFolders.Values)
				{
					foreach (IProject lProject in lProjectList)
					{
						lmessage += Environment.NewLine + "- " + lProject.GetTreeText();
					}
				}
				Reporting.ReportWarning(lmessage);
				return;
			}
			else if (!lstandardProjectTemplatesResourceProjects.IsEmpty)
			{
				string lMessage = Resources.Manager.GetString("Following standard project templates resource project(s) are not empty.");
				foreach (IProject lProject in lstandardProjectTemplatesResourceProjects)
				{
					lMessage += Environment.NewLine + "- " + lProject.GetTreeText();
				}

				Reporting.ReportWarning(lMessage);
				return;
			}
			else if (lObjectsToDelete.Count==0)
			{
				return;
			}
			else if (!PdmClientStore.CurrentPdmClient.AskModificationPassword(lObjectsToDelete, true))
			{
				return;
			}

			using (new WaitCursor())
			{
				if (inDelete)
				{
					// If the delete fails, the method returns before touching the tree, so the
					// view stays in step with the database.
					if (!PdmClientStore.CurrentPdmClient.Delete(lObjectsToDelete, true))
					{
						return;
					}
					// Only objects that Delete left flagged IsToDelete are checked in. The empty
					// folders are then purged. Neither result is tested, so the tree nodes are
					// removed afterwards either way.
					List<IPdmObject> lMarkedDeletedFolders = new List<IPdmObject>();
					foreach (IPdmObject lObject in lObjectsToDelete)
					{
						if (lObject.IsToDelete)
						{
							lMarkedDeletedFolders.Add(lObject);
						}
					}
					// Marked deleted project need to be cin
					PdmClientStore.CurrentPdmClient.CheckIn(lMarkedDeletedFolders, true, false, true);
					PdmClientStore.CurrentPdmClient.Purge(lEmptyFoldersToPurge, false, false);
				}
				else
				{
					// Purge mode sends everything in one call, including the empty folders that
					// delete mode purges separately.
					if (!PdmClientStore.CurrentPdmClient.Purge(lObjectsToDelete, true, true))
					{
						return;
					}
				}
			}
			// Each node is removed from its parent's Nodes in the model and from the control's
			// TreeNode; both removals are needed to keep model and view consistent.
			foreach (HierarchicalNode lNode in lTreeNodesToDelete)
			{
				lNode.Parent.Nodes.Remove(lNode);
				lNode.TreeNode.Remove();
			}
			if (inDelete)
			{
				// we have to update the recycle bin in all cases
				recycleBinNode.Nodes.Clear();
				// The recycle bin is cleared and rebuilt from its children, and only that node is
				// pushed to the control.
				MakeNodes(recycleBinNode, GetChildren("recycleBinNode"), false);
				hierarchicalControl.UpdateContent(new HierarchicalNodeList() { recycleBinNode }, true, false);
			}

		}

		/// <summary>
		/// Purges the whole selection without the folder and template checks that
		/// DeleteOrPurgeSelectedObjects applies.
		/// </summary>
		private void PurgeSelectedObjects()
		{
			List<IPdmObject> lObjects = GetSelectedObjects();

			if (!PdmClientStore.CurrentPdmClient.AskModificationPassword(lObjects, true))
			{
				return;
			}

			if (!PdmClientStore.CurrentPdmClient.Purge(GetSelectedObjects(), false, true))
			{
				return;
			}
			// SelectedNodes is copied first so that removing nodes does not disturb the collection
			// being looped over.
			HierarchicalNodeList lSelectedTreeNodes = new HierarchicalNodeList();
			lSelectedTreeNodes.AddRange(SelectedNodes);
			foreach (HierarchicalNode lNode in lSelectedTreeNodes)
			{
				lNode.Parent.Nodes.Remove(lNode);
				lNode.TreeNode.Remove();
			}
		}

		/// <summary>
		/// Purges everything in the recycle bin. Shortcuts contribute their targets and standard
		/// template resource projects contribute themselves.
		/// </summary>
		private void PurgeDeletedProjects()
		{
			HierarchicalNodeList lNodes = new HierarchicalNodeList();
			lNodes.AddRange(recycleBinNode.Nodes);//To preserve recycleBinNode.Nodes through the Purge
			List<IPdmObject> lobjects = new List<IPdmObject>(lNodes.Count);
			foreach (HierarchicalNode lNode in lNodes)
			{
				IShortcut lShortcut = lNode.Key as IShortcut;
				if (lShortcut != null && lShortcut.Target != null)
				{
					lobjects.Add(lShortcut.Target);
				}
				IProject lProject = lNode.Key as IProject;
				if (lProject != null && lProject.IsStandardProjectTemplatesResourceProject)
				{
					lobjects.Add(lProject);
				}
			}
			if (!PdmClientStore.CurrentPdmClient.AskModificationPassword(lobjects, true))
			{
				return;
			}
			if (!PdmClientStore.CurrentPdmClient.Purge(lobjects, false, true))
			{
				return;
			}
			// After a successful purge, every node in the snapshot taken at the start is removed,
			// whether or not its object was passed to Purge.
			HierarchicalNodeList lSelectedTreeNodes = new HierarchicalNodeList();
			lSelectedTreeNodes.AddRange(lNodes);
			foreach (HierarchicalNode lNode in lSelectedTreeNodes)
			{
				lNode.Parent.Nodes.Remove(lNode);
				lNode.TreeNode.Remove();
			}
		}

		private void DefineSelectedProjectAsTemplate()
		{
			// The selected nodes are captured before the client call so they can be moved
			// afterwards.
			HierarchicalNodeList lSelectedTreeNodes = new HierarchicalNodeList();
			lSelectedTreeNodes.AddRange(SelectedNodes);

			List<IProject> lProjects = GetSelectedProjects();

			if (!PdmClientStore.CurrentPdmClient.AskModificationPassword(lProjects, false))
			{
				return;
			}

			// The client returns the templates folder that received the projects, or null when
			// nothing was done, which ends the command.
			INodeObject lTemplatesFolder = PdmClientStore.CurrentPdmClient.DefineAsTemplateProjects(lProjects, null);

			if (lTemplatesFolder == null)
			{
				return;
			}

			HierarchicalNodeList lChangedFolders = new HierarchicalNodeList();

			// update tree view
			foreach (HierarchicalNode lSelectedTreeNode in lSelectedTreeNodes)
			{
				lSelectedTreeNode.Parent.Nodes.Remove(lSelectedTreeNode);
				lSelectedTreeNode.TreeNode.Remove();
				// When templates are shown, each moved node is put first under the templates
				// folder node and the tree is sorted again. Otherwise the node simply disappears
				// from view.
				if (iconsBarItemShowTemplates.Checked)
				{
					HierarchicalNode lNode = FindOrCreateNode(lTemplatesFolder);
					if (lNode != null && lNode.Nodes != null)
					{
						lNode.Nodes.Insert(0, lSelectedTreeNode);
						lChangedFolders.Add(lNode);
					}
					Sort();
				}
			}
			// Only the folders that received nodes are refreshed. The same folder is listed once
			// for each moved node.
			hierarchicalControl.UpdateContent(lChangedFolders, true, false);
		}

		private void ExtractSelectedProjectsFromProjectTemplates()
		{
			List<IProject> lProjects = new List<IProject>();
			
			foreach (HierarchicalNode lSelectedTreeNode in SelectedNodes)
			{
				IShortcut lShortcut = lSelectedTreeNode.Key as IShortcut;
				// A shortcut is resolved to its target; a target that is not a project is skipped.
				IProject lProject = (lShortcut == null)
				                   ? lSelectedTreeNode.Key as IProject
				                   : lShortcut.Target as IProject;
				if (lProject != null)
				{
					lProjects.Add(lProject);
				}
			}

			if (!PdmClientStore.CurrentPdmClient.AskModificationPassword(lProjects, false))
			{
				return;
			}
			
			foreach (IProject lProject in lProjects)
			{
				try
				{
					// The first UndoableException reports its message and stops the command.
					// Projects already extracted stay extracted, but the tree is not updated.
					lProject.ExtractFromTemplates();
				}
				catch (UndoableException exception)
				{
					Reporting.ReportError(exception.Message);
					return;
				}
			}

			// Extracted projects are moved to the top of the root node.
			foreach (HierarchicalNode lSelectedTreeNode in SelectedNodes)
			{
				lSelectedTreeNode.Parent.Nodes.Remove(lSelectedTreeNode);
				lSelectedTreeNode.TreeNode.Remove();
				rootNode.Nodes.Insert(0, lSelectedTreeNode);
			}

			hierarchicalControl.UpdateContent(true, false);
		}

		private void RestoreSelectedObjects()
		{
			List<IPdmObject> lDeletedObjects = GetSelectedObjects();

			// Restore runs without a modification password prompt.
			if (!PdmClientStore.CurrentPdmClient.Restore(lDeletedObjects, true))
			{
				return;
			}

			// The whole tree is rebuilt, then each restored object's node is found or created so
			// that it can be reselected.
			MakeNodes();

			hierarchicalControl.UpdateContent(true, false);

			SelectedNodes.Clear();
			foreach (IPdmObject lPdmObject in lDeletedObjects)
			{
				HierarchicalNode lNode = FindOrCreateNode(lPdmObject);
				SelectedNodes.Add(lNode);
			}
		}

		private void CopySelectedObjects()
		{
			// copy list of Nodes selected
			copiedNodes = new HierarchicalNodeList();
			// Copy only records the nodes; nothing changes in the database until paste.
			copiedNodes.AddRange(SelectedNodes);
		}

		private void PasteInSelectedObject()
		{
			HierarchicalNode lNode = SelectedNode;

			List<IPdmObject> lCopiedObjects = new List<IPdmObject>();
			INodeObject lDestination = lNode.Key as INodeObject;
			if (lDestination == null)
			{
				return;
			}

			// Shortcuts contribute their targets and projects contribute themselves; other copied
			// nodes are skipped.
			foreach (HierarchicalNode lCopiedNode in copiedNodes)
			{
				IShortcut lCopiedShortcut = lCopiedNode.Key as IShortcut;
				if (lCopiedShortcut != null)
				{
					lCopiedObjects.Add(lCopiedShortcut.Target);
				}
				else
				{
					IProject lCopiedProject = lCopiedNode.Key as IProject;
					if (lCopiedProject != null)
					{
						lCopiedObjects.Add(lCopiedProject);
					}
				}
			}

			// Pasting onto a shortcut pastes into the object of the shortcut's parent node.
			if (lDestination is IShortcut)
			{
				lNode = lNode.Parent;
				lDestination = lNode.Key as INodeObject;
			}

			// copy in database
			List<IPdmObject> lObjectsToDelete;
			List<IPdmObject> lCopiedObjectsInDestination;
			// The client reports which objects ended up in the destination, and only those get new
			// nodes below.
			PdmClientStore.CurrentPdmClient.Copy(lCopiedObjects, lDestination, out lObjectsToDelete, out lCopiedObjectsInDestination);
			// The definition filter is switched off so the pasted items are not hidden.
			hierarchicalControl.FilterDefinitionChecked = false;

			HierarchicalNode lDestinationNode = FindOrCreateNode(lDestination);

			foreach (IPdmObject lCopiedObjectInDestination in lCopiedObjectsInDestination)
			{
				MakeNode(lDestinationNode, lCopiedObjectInDestination);
			}
		}

		public void SaveInConfig()
		{
			IProject lProject = GetSelectedProject();
			if (lProject != null)
			{
				// The key joins the root project's ObjectId with "_SelectedProject", so each root
				// keeps its own selection. With no project selected, nothing is written and the
				// earlier value stays.
				Config.SetStringValue(typeof(ProjectsManager), rootProject.ObjectId + "_SelectedProject",
				                      lProject.ObjectId.ToString());
			}
		}

		/// <summary>
		/// Builds the header menu of a column once. It offers Delete, plus one entry for each
		/// column property definition that is not already displayed.
		/// </summary>
		public void BuildColumnContextMenu(int inColumnIndex)
		{
			DataGridViewColumn lColumn = DataGridTreeView.GetColumn(inColumnIndex);
			if (lColumn == null)
			{
				return;
			}
			// An existing menu means the work is done; ResetColumnHeadersContexMenuStrip clears
			// these menus to force a rebuild.
			if (lColumn.HeaderCell.ContextMenuStrip != null)
			{
				// already done
				return;
			}

			PdmPropertyDefinitionList lDefinitionsToAdd = new PdmPropertyDefinitionList();
			lDefinitionsToAdd.AddRange(ColumnPropertyDefinitions);
			foreach (IPdmPropertyDefinition lDefToRemove in displayedProperties)
			{
				// Walking backwards keeps RemoveAt from skipping the next item, and every
				// definition with a matching Id is removed.
				for (int i = lDefinitionsToAdd.Count - 1; i >= 0; i--)
				{
					if (lDefinitionsToAdd[i].Id == lDefToRemove.Id)
					{
						lDefinitionsToAdd.RemoveAt(i);
					}
				}
			}

			ContextMenuStrip lHeaderContexMenu = new ContextMenuStrip();
			// Delete appears only when more than one column exists, so the last column cannot be
			// removed.
			if (DataGridTreeView.ColumnCount > 1)
			{
				ToolStripMenuItem lDeleteColumnItem = new ToolStripMenuItem();
				lDeleteColumnItem.Text = Resources.Manager.GetString("Delete");
				lHeaderContexMenu.Items.Add(lDeleteColumnItem);
				lDeleteColumnItem.Click += deleteColumnItem_Click;
			}
			if (DataGridTreeView.ColumnCount > 1 && lDefinitionsToAdd.Count > 0)
			{
				ToolStripSeparator lSeparator = new ToolStripSeparator();
				lHeaderContexMenu.Items.Add(lSeparator);
			}
			foreach (IPdmPropertyDefinition lDefinition in lDefinitionsToAdd)
			{
				ToolStripMenuItem lItemSubMenu = new ToolStripMenuItem();
				lItemSubMenu.Text = lDefinition.LocalizedName;
				// The definition is kept in Tag so the click handler can tell which property to
				// add.
				lItemSubMenu.Tag = lDefinition;
				lItemSubMenu.Checked = false;
				lHeaderContexMenu.Items.Add(lItemSubMenu);
				lItemSubMenu.Click += subItem_Click;
			}
			// The column is stored on the menu so the menu's handlers can find the column it
			// belongs to.
			lHeaderContexMenu.Tag = lColumn;
			lColumn.HeaderCell.ContextMenuStrip = lHeaderContexMenu;
		}

		// We have to reinitialize all menuItem because for some reason menu item do not move to the good position and keep with the good object (the property, tag)
		public void ResetColumnHeadersContexMenuStrip()
		{
			System.Windows.Forms.DataGridViewColumn lColumn = null;
			// Clearing every header menu lets the next BuildColumnContextMenu call build a new
			// one.
			for (int lIndex = 0; lIndex < DataGridTreeView.ColumnCount; lIndex++)
			{
				lColumn = DataGridTreeView.GetColumn(lIndex);
				lColumn.HeaderCell.ContextMenuStrip = null;
			}
		}

		/// <summary>
		/// Returns one value per displayed property in display order, with string.Empty standing in
		/// for missing values so the cells stay aligned.
		/// </summary>
		private List<object> GetProjectProperties(IProject inProject)
		{
			IDocumentItem lProjectAsDocument = inProject;
			IDocumentMinorRevision lLastRevision = lProjectAsDocument.GetLastValidMinorRevision();
			List<object> lProperties = new List<object>();
			// A dirty project is read one property at a time through GetDocumentProperty;
			// otherwise a single batch call returns all values for the last valid minor revision.
			if (inProject.IsDirty)
			{
				foreach (IPdmPropertyDefinition lPdmPropertyDefinition in displayedProperties)
				{
					Property lProperty = PdmClientStore.CurrentPdmClient.GetDocumentProperty(lLastRevision.MinorRevisionId, lPdmPropertyDefinition);
					if (lProperty != null)
					{
						DateTimeProperty lDateTimeProperty = lProperty as DateTimeProperty;
						if (lDateTimeProperty != null)
						{
							//Converting the UTC date time in local time
							lDateTimeProperty.Value = lDateTimeProperty.Value.ToLocalTime();
						}
						lProperties.Add(lProperty);
					}
					else
					{
						lProperties.Add(string.Empty);
					}
				}
			}
			else
			{
				IData lData = PdmClientStore.CurrentPdmClient.GetMinorRevisionProperties(lLastRevision.MinorRevisionId, displayedProperties);
				// The loop follows the count of values the batch returns.
				for (int lIndex = 0; lIndex < lData.Values.Count; lIndex++)
				{
					Property lProperty = lData.Values[lIndex];
					if (lProperty != null)
					{
						DateTimeProperty lDateTimeProperty = lProperty as DateTimeProperty;
						if (lDateTimeProperty != null)
						{
							//Converting the UTC date time in local time
							lDateTimeProperty.Value = lDateTimeProperty.Value.ToLocalTime();
						}
						lProperties.Add(lProperty);
					}
					else
					{
						lProperties.Add(string.Empty);
					}
				}
			}

			return lProperties;
		}

		/// <summary>
		/// Checks run in order, and the first that passes returns true. A project with no provider
		/// is valid, as is one whose stored database signature matches the client's. Next comes the
		/// contributor module, where a failure or exception moves on to the full check. Without a
		/// user module identifier the result is true; otherwise it is the LicenseManager answer for
		/// that module, and false on an exception.
		/// </summary>
		private bool IsLicenseValid(TextProperty inLicenseProvider,
		                            IntegerProperty inUserLicenseModuleIdentifier,
		                            IntegerProperty inContributorModuleIdentifier,
		                            TextProperty inPublicKey,
		                            TextProperty inProjectVersion,
		                            TextProperty inLicenseDatabaseSignature)
		{
			// No licence
			if (inLicenseProvider == null)
			{
				return true;
			}
			// Same database have been licenced
			if (inLicenseDatabaseSignature != null && inLicenseDatabaseSignature.Value == PdmClientStore.CurrentPdmClient.Signature)
			{
				return true;
			}
			// Contributor project licence validity checking
			if (inContributorModuleIdentifier != null)
			{
				try
				{
					if (inPublicKey != null)
					{
						// The provider's public key is registered before validation whenever one
						// is stored.
						LicenseManager.AddLicenseProvider(inLicenseProvider.Value, inPublicKey.Value);
					}
					if (LicenseManager.IsValid(inLicenseProvider.Value, (uint)inContributorModuleIdentifier.Value, inPublicKey?.Value, inProjectVersion?.Value, true))
					{
						return true;
					}
				}
				catch
				{
				}
			}

			// Complete licence validity checking
			if (inUserLicenseModuleIdentifier == null)
			{
				return true;
			}
			try
			{
				if (inPublicKey != null)
				{
					LicenseManager.AddLicenseProvider(inLicenseProvider.Value, inPublicKey.Value);
				}
				// For example, a provider with a different signature, no contributor identifier
				// and a user module identifier gets its result from this call alone.
				return LicenseManager.IsValid(inLicenseProvider.Value, (uint)inUserLicenseModuleIdentifier.Value, inPublicKey?.Value, inProjectVersion?.Value, true);
			}
			catch
			{
				return false;
			}
		}
	}
}
