/*
 * Handles the projects tree's menu, toolbar and column-header events. Most handlers read the
 * current selection, pass it to a helper or to the current PDM client from PdmClientStore, and
 * then refresh node text, rebuild the nodes with MakeNodes or report a result message. Exporting
 * first drops every selected node whose ancestor is also selected and counts the projects to
 * write, which sizes the progress bar. It then walks each remaining object recursively through
 * Export, which shares one set of already written projects and keeps name counters for each folder
 * level. The three view toggles never let the last checked filter be unchecked, and column edits
 * redeclare the columns before the nodes are rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.DataBinding;
using ZalsaNia.Kernel.SX.Reflection;
using ZalsaNia.Kernel.WX.Cursors;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.TX;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.SX.NetStandard.Threading.Tasks;
using ZalsaNia.Kernel.SX.WinForms;
using SconnInfo = ZalsaNia.Kernel.SX.UI.SconnInfo;
using DialogResult = ZalsaNia.Kernel.SX.UI.DialogResult;
using KeyboardListener = ZalsaNia.Kernel.SX.UI.KeyboardListener;
using ProgressDisplayer = ZalsaNia.Kernel.SX.UI.ProgressDisplayer;
using Reporting = ZalsaNia.Kernel.SX.UI.Reporting;
using MessageBoxIcon = ZalsaNia.Kernel.SX.UI.MessageBoxIcon;
using Path = ZalsaNia.Kernel.SX.IO.Path;
using ZalsaNia.Kernel.WX.Controls;
using System.ComponentModel;
using Controls = ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.ToolStrips;

namespace ZalsaNia.Kernel.WX.Pdm.ProjectsManager
{
    /// <summary>
    /// Displays a ZalsaNia'Pdm project containers in a tree.
    /// A project container can be a project or a folder.
    /// </summary>
    public partial class ProjectsManager : ZalsaNia.Kernel.WX.Controls.UserControl
    {
        #region Event handlers

        /// <summary>
        /// The context menu item and the toolbar button for a new folder do the same thing: both
        /// create the folder under the currently selected node.
        /// </summary>
        private void newFolderMenuItem_Click(object sender, EventArgs e)
        {
            CreateNewFolder(SelectedNode);
        }

        private void securityMenuItem_Click(object sender, EventArgs e)
        {
            ConfigureSecurity(SelectedNode);
        }

        private void importAsReplicationMenuItem_Click(object sender, EventArgs e)
        {
            ImportAsReplication(SelectedNode);
        }

        private void importAsCopyMenuItem_Click(object sender, EventArgs e)
        {
            ImportAsCopy(SelectedNode);
        }

        private void iconsBarItemNewFolder_Click(object sender, EventArgs e)
        {
            CreateNewFolder(SelectedNode);
        }

        private void iconsBarItemOpenProject_Click(object sender, EventArgs e)
        {
            OpenSelectedProjects();
        }

        private void deleteObjectMenuItem_Click(object sender, EventArgs e)
        {
            DeleteOrPurgeSelectedObjects(true);
        }

        private void purgeObjectMenuItem_Click(object sender, EventArgs e)
        {
            PurgeSelectedObjects();
        }

        private void restoreObjectMenuItem_Click(object sender, EventArgs e)
        {
            RestoreSelectedObjects();
        }

        private void defineAsTemplateProjectMenuItem_Click(object sender, EventArgs e)
        {
            DefineSelectedProjectAsTemplate();
        }

        private void extractFromProjectTemplatesMenuItem_Click(object sender, EventArgs e)
        {
            ExtractSelectedProjectsFromProjectTemplates();
        }

        private void showProjectPropertiesMenuItem_Click(object sender, EventArgs e)
        {
            // The recycle bin node has no PDM object of its own, so it shows the properties of the
            // root project, with the recycle-bin flag set.
            bool isPdmRecycleBin = SelectedNode == recycleBinNode;

            IPdmObject selectedPdmObject;

            if (isPdmRecycleBin)
            {
                selectedPdmObject = rootNode.Key as IProject;
            }
            else
            {
                // A selected project comes first; a folder is used only when no project is
                // selected, and the handler does nothing when the selection is neither.
                selectedPdmObject = GetSelectedProject();

                if (selectedPdmObject == null)
                    selectedPdmObject = SelectedNode?.Key as IFolder;

                if (selectedPdmObject == null)
                    return;
            }

            // The event is raised only after the properties have been shown, and never on the
            // early return above.
            PdmClientStore.CurrentPdmClient.ShowProperties(selectedPdmObject, isPdmRecycleBin, true);

            // Raise the associated event.

            OnProjectPropertiesShown(EventArgs.Empty);
        }

        private void exportDictionaryMenuItem_Click(object sender, EventArgs e)
        {
            //Export all the selected projects.

            var selectedProjects = GetSelectedProjects();
            // The returned list is read by index, so entry i is taken as the result for
            // selectedProjects[i]; a null result or a keyboard interruption stops the handler
            // before anything is reported.
            var exportedProjectDictionaries = PdmClientStore.CurrentPdmClient.ExportDictionaries(selectedProjects, null, null);

            if (exportedProjectDictionaries == null || KeyboardListener.IsInterrupted())
                return;

            //Create a list of the universal libraries which are not fully localized after exportation.

            var projectsWithMissingLocalizations = new Dictionary<IProject, StringList>();

            //Create a list of the universal libraries which are fully localized after exportation.

            var projectsWithFullLocalizations = new Dictionary<IProject, StringList>();

            //Create a list of the universal libraries which are fully localized after propagation.

            var projectsWithLocalizationsAfterPropagation = new Dictionary<IProject, StringList>();

            // Each project's dictionary maps a translation state to its cultures. The cultures are
            // gathered into one list per state, and the project goes into the matching dictionary
            // only when that list is not empty.
            for (int i = 0; i < selectedProjects.Count; i++)
            {
                var project = selectedProjects[i];

                //Each dictionary is a map between the translation states and the associated list of cultures.

                var dictionary = exportedProjectDictionaries[i];

                var cultures = new StringList();

                var cultures2 = new StringList();

                var cultures3 = new StringList();

                foreach (var entry in dictionary)
                {
                    TranslationState translationState = entry.Key;

                    // States other than the three handled here are ignored, so their cultures
                    // never appear in the report.
                    switch (translationState)
                    {
                        case TranslationState.Complete:
                            {
                                cultures.AddRange(entry.Value);

                                break;
                            }
                        case TranslationState.MissingGui:
                            {
                                cultures2.AddRange(entry.Value);

                                break;
                            }
                        case TranslationState.MissingFormula:
                            {
                                cultures3.AddRange(entry.Value);

                                break;
                            }
                    }
                }

                // A project can land in more than one dictionary, so it may be listed under more
                // than one heading.
                if (!cultures.IsEmpty)
                    projectsWithMissingLocalizations.Add(project, cultures);

                if (!cultures2.IsEmpty)
                    projectsWithFullLocalizations.Add(project, cultures2);

                if (!cultures3.IsEmpty)
                    projectsWithLocalizationsAfterPropagation.Add(project, cultures3);
            }

            //Create the final result.

            var result = string.Empty;

            //Generate the message to report.

            if (projectsWithMissingLocalizations.Count > 0)
            {
                // Each section has a localized heading, a blank line, and one line per project in
                // the form "- Name (French (France), German (Germany))".
                result += Resources.Manager.GetString("Despite the propagation of translations, following universal libraries are not fully localized:");

                result += "\n\n";

                foreach (var keyValuePair in projectsWithMissingLocalizations)
                {
                    result += "- " + keyValuePair.Key.GetTextToDisplay(false) + " (";

                    // Every stored culture name is turned into its display name with CultureInfo.
                    // The separator is left out after the last item, so two cultures give "A, B"
                    // and one gives just "A".
                    for (int i = 0; i < keyValuePair.Value.Count; i++)
                        result += new CultureInfo(keyValuePair.Value[i]).DisplayName + (i == keyValuePair.Value.Count - 1 ? "" : ", ");

                    result += ")\n";
                }
            }

            //Generate the message to report.

            if (projectsWithFullLocalizations.Count > 0)
            {
                result += Resources.Manager.GetString("Following universal libraries are fully localized:");

                result += "\n\n";

                foreach (var keyValuePair in projectsWithFullLocalizations)
                {
                    result += "- " + keyValuePair.Key.GetTextToDisplay(false) + " (";

                    for (int i = 0; i < keyValuePair.Value.Count; i++)
                        result += new CultureInfo(keyValuePair.Value[i]).DisplayName + (i == keyValuePair.Value.Count - 1 ? "" : ", ");

                    result += ")\n";
                }
            }

            //Generate the message to report.

            if (projectsWithLocalizationsAfterPropagation.Count > 0)
            {
                result += Resources.Manager.GetString("Translations have been propagated, following universal libraries are now fully localized:");

                result += "\n\n";

                foreach (var keyValuePair in projectsWithLocalizationsAfterPropagation)
                {
                    result += "- " + keyValuePair.Key.GetTextToDisplay(false) + " (";

                    for (int i = 0; i < keyValuePair.Value.Count; i++)
                        result += new CultureInfo(keyValuePair.Value[i]).DisplayName + (i == keyValuePair.Value.Count - 1 ? "" : ", ");

                    result += ")\n";
                }
            }

            // When all three dictionaries are empty the result string stays empty, and no
            // information message is shown.
            if (!string.IsNullOrEmpty(result))
                Reporting.ReportInformation(result);
        }

        private void importDictionariesMenuItem_Click(object sender, EventArgs e)
        {
            var allProjects = new PdmObjectIdList();
            
            // Collects the projects under the selected node object, going through the whole
            // subtree, into a list of ids.
            GetDeepChildProjects(GetSelectedObject() as INodeObject, allProjects, true);

            using (new WaitCursor())
            {
                Dictionary<string, string> errors = new Dictionary<string, string>();
                
                // The client fills the errors dictionary, keyed by dictionary document path, with
                // one message per file it could not import; only the file name of each key is
                // shown.
                PdmClientStore.CurrentPdmClient.ImportDictionaries(allProjects, null, errors);

                if (errors.Count > 0)
                {
                    string reportMessage = Resources.Manager.GetString("Following dictionary documents cannot be imported:");

                    reportMessage += "\n\n";

                    foreach (var error in errors)
                    reportMessage += System.IO.Path.GetFileName(error.Key) + ": " + error.Value + "\n";

                    Reporting.ReportError(reportMessage);
                }
            }
        }

        /// <summary>
        /// Writes one package file per project, following shortcuts to their target project, and
        /// recurses into folders by building a subfolder path. ioTreatedProjects is shared by the
        /// whole run, so a project reached twice, for example once directly and once through a
        /// shortcut, is exported only once.
        /// </summary>
        private void Export(IPdmObject inPdmObject, string inPath, bool inIsSilent, int inToExportProjectCount, Dictionary<string, int> ioCountByProjectName, Dictionary<string, int> ioCountByFolderName, Set<IProject> ioTreatedProjects, SX.Collections.Generic.List<string> ioNotExportedPackageFiles)
        {
            var shortcut = inPdmObject as IShortcut;
            var project = inPdmObject as IProject;

            if (shortcut != null || project != null)
            {
                if (shortcut != null)
                {
                    project = shortcut.Target as IProject;
                }

                if (project != null && !ioTreatedProjects.Contains(project))
                {
                    var projects = new SX.Collections.Generic.List<IPdmObject>();

                    // A standard project templates resource project is exported together with
                    // every project beneath it. Any other project is exported on its own.
                    if (project.IsStandardProjectTemplatesResourceProject)
                    {
                        var standardProjects = new SX.Collections.Generic.List<IProject>();

                        GetDeepChildProjects(project, standardProjects, true);

                        foreach (var standardProject in standardProjects)
                        {
                            projects.Add(standardProject);
                        }
                    }
                    else
                    {
                        projects.Add(project);
                    }

                    //Package name.

                    string extension;

                    var name = project.GetTextToDisplay(false);

                    name = Path.GetFileNameWithoutInvalidCharacter(name);

                    // Repeated names at the same level get a counter suffix. The first "Plan"
                    // gives "Plan.TopPkg", the second "Plan (2).TopPkg" and the third "Plan
                    // (3).TopPkg".
                    if (ioCountByProjectName.ContainsKey(name))
                    {
                        extension = $" ({++ioCountByProjectName[name]})";
                    }
                    else
                    {
                        ioCountByProjectName.Add(name, 1);

                        extension = "";
                    }

                    // With no folder chosen (the interactive case) the path is null, and the
                    // client receives no target file.
                    string path = inPath == null ? null : inPath + "\\" + name + extension + ".TopPkg";

                    if (inIsSilent)
                    {
                        // The counter shows the package that is about to be written. With 2
                        // already done out of 5 it reads "(3/5)".
                        ProgressDisplayer.Text = Resources.Manager.GetString("Writing package") + $" {System.IO.Path.GetFileName(path)} ({ioTreatedProjects.Count + 1}/{inToExportProjectCount})";
                    }

                    try
                    {
                        PdmClientStore.CurrentPdmClient.ExportPackage(project, projects, inIsSilent, false, false, false, true, path);
                    }
                    catch (ZalsaNia.Kernel.TX.Undo.UndoableException)
                    {
                        // In silent mode an undoable exception from one package is swallowed, so
                        // the batch goes on. In interactive mode it is rethrown to the caller.
                        if (!inIsSilent)
                            throw;
                    }

                    // The project is marked as treated even when its export failed, so it is never
                    // retried during the same run.
                    ioTreatedProjects.Add(project);

                    // Success is judged by whether the file now exists on disk; a missing file is
                    // collected for the final error report.
                    if (path != null && !System.IO.File.Exists(path))
                    {
                        ioNotExportedPackageFiles.Add(path);
                    }

                    if (inIsSilent)
                    {
                        // Each project is worth 10000 progress units, which matches the maximum of
                        // 10000 times the project count set when the progress bar is opened.
                        ProgressDisplayer.Value = ioTreatedProjects.Count * 10000;
                    }
                }
            }
            else
            {
                var folder = inPdmObject as IFolder;

                if (folder != null)
                {
                    var folderName = folder.GetTextToDisplay(false);

                    string folderExtension;

                    // Folder names are deduplicated the same way as packages, by adding " (n)" to
                    // the subfolder name.
                    if (ioCountByFolderName.ContainsKey(folderName))
                    {
                        folderExtension = $" ({++ioCountByFolderName[folderName]})";
                    }
                    else
                    {
                        ioCountByFolderName.Add(folderName, 1);

                        folderExtension = "";
                    }

                    //Package name.

                    var path2 = inPath + "\\" + folderName + folderExtension;

                    // New counters for each folder mean names only clash within the same folder
                    // level, so two folders can each hold a "Plan.TopPkg".
                    var countByProjectName = new Dictionary<string, int>();
                    var countByFolderName = new Dictionary<string, int>();

                    foreach (var pdmObject in folder.AllObjects)
                    {
                        Export(pdmObject, path2, inIsSilent, inToExportProjectCount, countByProjectName, countByFolderName, ioTreatedProjects, ioNotExportedPackageFiles);
                    }
                }
            }
        }

        private void exportMenuItem_Click(object sender, EventArgs e)
        {
            string path = null;
            bool isSilent = false;

            // A single selected project is exported interactively with a null path. A multiple
            // selection, or a selection without a project, asks for a target folder and switches
            // to silent batch mode.
            if (SelectedNodes.Count > 1 || GetSelectedProject() == null)
            {
                var folderDialog = new ZalsaNia.Kernel.WX.Dialogs.FolderBrowserDialog();

                if (folderDialog.ShowDialog() != DialogResult.OK)
                    return;

                path = folderDialog.SelectedPath;
                isSilent = true;
            }

            var treatedProjects = new Set<IProject>();
            var notExportedPackageFiles = new SX.Collections.Generic.List<string>();
            var projectCountByProjectName = new Dictionary<string, int>();
            var countByFolderName = new Dictionary<string, int>();

            var selectedNodes = new WX.Controls.HierarchicalNodeList();

            selectedNodes.AddRange(SelectedNodes);

            // Walking backwards keeps RemoveAt from shifting the nodes that are still to be
            // visited. A node whose ancestor is also selected is dropped, because exporting the
            // ancestor already reaches it.
            for (int i = selectedNodes.Count - 1; i >= 0; i--)
            {
                var selectedNode = selectedNodes[i];

                for (var parent = selectedNode.Parent; parent != null; parent = parent.Parent)
                {
                    if (selectedNodes.Contains(parent))
                    {
                        //An ancestor is already selected.

                        selectedNodes.RemoveAt(i);

                        break;
                    }
                }
            }

            // Only used to size the progress bar: projects, shortcut targets and the projects
            // found under node objects are all counted.
            var toExportProjects = new SX.Collections.Generic.List<IProject>();

            foreach (var selectedNode in selectedNodes)
            {
                var project = selectedNode.Key as IProject;

                if (project != null)
                {
                    toExportProjects.Add(project);
                }

                var shortcut = selectedNode.Key as IShortcut;

                if (shortcut != null)
                {
                    project = shortcut.Target as IProject;

                    if (project != null)
                    {
                        toExportProjects.Add(project);
                    }
                }

                var folder = selectedNode.Key as INodeObject;

                if (folder != null)
                {
                    GetDeepChildProjects(folder, toExportProjects, false);
                }
            }

            try
            {
                var toExportProjectCount = toExportProjects.Count;

                if (isSilent)
                {
                    ProgressDisplayer.Open("", 0, 10000 * toExportProjectCount, 0);
                }

                // The shared counters and set passed here make top-level names unique across the
                // whole selection.
                foreach (var selectedNode in selectedNodes)
                {
                    var pdmObject = selectedNode.Key as IPdmObject;

                    if (pdmObject != null)
                    {
                        Export(pdmObject, path, isSilent, toExportProjectCount, projectCountByProjectName, countByFolderName, treatedProjects, notExportedPackageFiles);
                    }
                }

                if (notExportedPackageFiles.Count > 0)
                {
                    string message = Resources.Manager.GetString("Following packages have not been created:");

                    message += "\n\n";

                    var fileNames = new SX.Collections.Generic.List<string>();

                    foreach (var notExportedPackageFile in notExportedPackageFiles)
                    {
                        fileNames.Add(System.IO.Path.GetFileName(notExportedPackageFile));
                    }

                    // File names are sorted so the list of failed packages comes out in
                    // alphabetical order rather than in export order.
                    fileNames.Sort();

                    foreach (var fileName in fileNames)
                    {
                        message += "\t-" + fileName + "\n";
                    }

                    Reporting.ReportError(message);
                }
            }
            finally
            {
                // Closing in finally makes sure the progress display goes away even when an
                // interactive export rethrows.
                ProgressDisplayer.Close();
            }
        }

        private void archiveProjectMenuItem_Click(object sender, EventArgs e)
        {
            // Only shortcuts that point at a project are used; their target ids are passed on with
            // the true flag, which asks for archiving.
            var projectIds = new PdmObjectIdList();

            foreach (var selectedNode in SelectedNodes)
            {
                var shortcut = selectedNode.Key as IShortcut;

                if (shortcut != null && shortcut.IsShortcutOnProject)
                {
                    projectIds.Add(shortcut.TargetId);
                }
            }

            ArchiveOrRestoreProjectsDelegate(projectIds, true);

            // Once the delegate has run, the text of each affected shortcut node is reloaded so
            // the tree shows the project's new state.
            foreach (var selectedNode in SelectedNodes)
            {
                var shortcut = selectedNode.Key as IShortcut;

                if (shortcut != null && shortcut.IsShortcutOnProject)
                {
                    selectedNode.TreeNode.Text = shortcut.GetTextToDisplay(true);
                }
            }
        }

        private void restoreProjectMenuItem_Click(object sender, EventArgs e)
        {
            // Same as archiving, but with the false flag, which asks for restoring the target
            // projects; the node texts are refreshed afterwards in the same way.
            var projectIds = new PdmObjectIdList();

            foreach (var selectedNode in SelectedNodes)
            {
                var shortcut = selectedNode.Key as IShortcut;

                if (shortcut != null && shortcut.IsShortcutOnProject)
                {
                    projectIds.Add(shortcut.TargetId);
                }
            }

            ArchiveOrRestoreProjectsDelegate(projectIds, false);

            foreach (var selectedNode in SelectedNodes)
            {
                var shortcut = selectedNode.Key as IShortcut;

                if (shortcut != null && shortcut.IsShortcutOnProject)
                {
                    selectedNode.TreeNode.Text = shortcut.GetTextToDisplay(true);
                }
            }
        }

        private void copyMenuItem_Click(object sender, EventArgs e)
        {
            CopySelectedObjects();
        }

        private void pasteMenuItem_Click(object sender, EventArgs e)
        {
            PasteInSelectedObject();
        }

        private void OpenDocumentMenuItem_Click(object sender, EventArgs e)
        {
            IProject selectedProject = GetSelectedProject();

            // Only a standard project templates resource project is opened as a document, through
            // its last valid minor revision; any other selection does nothing.
            if (selectedProject == null || !selectedProject.IsStandardProjectTemplatesResourceProject)
                return;

            IDocumentItem documentItem = selectedProject;
            PdmClientStore.CurrentPdmClient.ActivateDocument(documentItem.GetLastValidMinorRevision().MinorRevisionId, ReadMode.Normal, false);

            // Raise the associated event.

            OnProjectOpen(EventArgs.Empty);
        }

        /// <summary>
        /// The new-project and new-library buttons both create a project under the selected node.
        /// </summary>
        private void iconsBarItemNewProject_Click(object sender, EventArgs e)
        {
            CreateNewProject(SelectedNode);
        }

        private void iconsBarItemNewLibrary_Click(object sender, EventArgs e)
        {
            CreateNewProject(SelectedNode);
        }

        private void iconsBarItemShowTemplates_Click(object sender, EventArgs e)
        {
            // If this is the only view filter still checked, the click is ignored, so at least one
            // of projects, templates and archived stays visible.
            if (iconsBarItemShowTemplates.Checked && !iconsBarItemShowProjects.Checked && !iconsBarItemShowArchived.Checked)
                return;

            iconsBarItemShowTemplates.Checked = !iconsBarItemShowTemplates.Checked;

            if (iconsBarItemShowTemplates.Checked)
            {
                // Show template directories.

                if (myTemplatesNode != null)
                    rootNode.Nodes.Insert(0, myTemplatesNode);

                if (companyTemplatesNode != null)
                    rootNode.Nodes.Insert(0, companyTemplatesNode);

                if (standardTemplatesNode != null)
                    rootNode.Nodes.Insert(0, standardTemplatesNode);

                // Load templates.

                if (myTemplatesNode != null)
                {
                    // The my-templates and company-templates nodes are emptied and refilled from
                    // their template projects each time they are shown. The standard templates
                    // node is only re-inserted, not reloaded.
                    myTemplatesNode.Nodes.Clear();

                    // Selection moves to the my-templates node when it exists.
                    SelectedNode = myTemplatesNode;

                    IProject myTemplatesProject =
                        PdmClientStore.CurrentPdmClient.GetMyProjectTemplatesProject();

                    if (myTemplatesProject != null)
                        MakeNodes(myTemplatesNode, GetChildren(myTemplatesProject), false);
                }

                if (companyTemplatesNode != null)
                {
                    companyTemplatesNode.Nodes.Clear();

                    IProject companyTemplatesProject =
                        PdmClientStore.CurrentPdmClient.GetCompanyProjectTemplatesProject();

                    if (companyTemplatesProject != null)
                        MakeNodes(companyTemplatesNode, GetChildren(companyTemplatesProject), false);
                }
            }
            else
            {
                // Remove template directories.

                if (myTemplatesNode != null)
                    myTemplatesNode.Parent.Nodes.Remove(myTemplatesNode);

                if (companyTemplatesNode != null)
                    companyTemplatesNode.Parent.Nodes.Remove(companyTemplatesNode);

                if (standardTemplatesNode != null)
                    standardTemplatesNode.Parent.Nodes.Remove(standardTemplatesNode);
            }

            // The templates toggle changes the root's children directly instead of rebuilding the
            // whole tree with MakeNodes.
            hierarchicalControl.UpdateContent(true, false);
        }

        private void iconsBarItemShowArchived_Click(object sender, EventArgs e)
        {
            // Same guard as for templates, so the last checked filter can't be turned off; the
            // tree is then rebuilt to apply the new filter.
            if (iconsBarItemShowArchived.Checked && !iconsBarItemShowProjects.Checked && !iconsBarItemShowTemplates.Checked)
                return;

            iconsBarItemShowArchived.Checked = !iconsBarItemShowArchived.Checked;

            // Reload hierarchy maintaining the current selection.

            MakeNodes();

            hierarchicalControl.UpdateContent();
        }

        private void iconsBarItemShowProjects_Click(object sender, EventArgs e)
        {
            if (iconsBarItemShowProjects.Checked && !iconsBarItemShowArchived.Checked && !iconsBarItemShowTemplates.Checked)
                return;

            iconsBarItemShowProjects.Checked = !iconsBarItemShowProjects.Checked;

            // Reload hierarchy maintaining the current selection.

            MakeNodes();

            hierarchicalControl.UpdateContent();
        }

        private void IconsBarItemShowProjects_CheckedChanged(object sender, EventArgs e)
        {
            // The new-project button is enabled only while projects are shown.
            if (iconsBarItemNewProject != null)
                iconsBarItemNewProject.Enabled = iconsBarItemShowProjects.Checked;
        }

        /// <summary>
        /// Installing a new library opens the selected projects, in the same way as the
        /// open-project button.
        /// </summary>
        private void iconsBarItemInstallNewLibrary_Click(object sender, EventArgs e)
        {
            OpenSelectedProjects();
        }

        private void deleteColumnItem_Click(object sender, EventArgs e)
        {
            var subItem = (WX.ToolStrips.ToolStripMenuItem)sender;

            if (subItem == null)
                return;

            // The context menu that owns the item carries the clicked column in its Tag.
            var contextStrip = subItem.Owner as System.Windows.Forms.ContextMenuStrip;

            var selectedColumn = contextStrip.Tag as ZalsaNia.Kernel.WX.Controls.DataGridViewColumn;

            if (selectedColumn != null)
            {
                var definitions = new ZalsaNia.Kernel.WX.Controls.HierarchicalColumnDefinitionList();

                // The remaining definitions are every column except the one whose Tag matches the
                // clicked column's Tag. Its property is also taken out of displayedProperties, so
                // later column rebuilds leave it out.
                definitions.AddRange(hierarchicalControl.Columns.Where
                (c => c != selectedColumn.Tag));

                var columnDef = selectedColumn.Tag as ZalsaNia.Kernel.WX.Controls.HierarchicalColumnDefinition;

                if (columnDef != null)
                {
                    var keyPropertyDef = columnDef.Key as IPdmPropertyDefinition;

                    if (keyPropertyDef != null)
                        displayedProperties.Remove(keyPropertyDef);
                }

                hierarchicalControl.DeclareColumns(definitions, false);

                MakeNodes();

                hierarchicalControl.UpdateContent(true, true);
            }
        }

        private void subItem_Click(object sender, EventArgs e)
        {
            var subItem = (WX.ToolStrips.ToolStripMenuItem)sender;

            if (subItem == null)
                return;

            var contextStrip = subItem.Owner as System.Windows.Forms.ContextMenuStrip;

            // The menu item's Tag holds the property definition to add as a new column.
            var propertyDef = subItem.Tag as IPdmPropertyDefinition;

            if (propertyDef == null)
                return;

            // Find column index.

            int ii = 0;

            // Searches the columns from the last to the first for the one whose header owns this
            // context menu. If none matches, ii stays 0 and the property is inserted at the front.
            for (int i = DataGridTreeView.ColumnCount - 1; i >= 0; i--)
            {
                var header = DataGridTreeView.GetColumn(i);

                if (header.HeaderCell.ContextMenuStrip == contextStrip)
                {
                    ii = i;
                    break;
                }
            }

            // Insert new displayed property.

            displayedProperties.Insert(ii, propertyDef);

            ResetColumnHeadersContexMenuStrip();

            var definitions = new ZalsaNia.Kernel.WX.Controls.HierarchicalColumnDefinitionList();

            // The name column is always declared first, and every displayed property follows in
            // list order.
            var nameDef = PdmClientStore.CurrentPdmClient.FindPropertyDefinition(ZalsaNia.Kernel.TX.Properties.UniversalPropertyDefinitions.Name.Id);

            definitions.Add(new ZalsaNia.Kernel.WX.Controls.PdmHierarchicalColumnDefinition(nameDef));

            // Add the new displayed property.

            foreach (IPdmPropertyDefinition definition in displayedProperties)
                definitions.Add(new ZalsaNia.Kernel.WX.Controls.PdmHierarchicalColumnDefinition(definition));

            hierarchicalControl.DeclareColumns(definitions, false);

            // The nodes are rebuilt after the columns are redeclared, so every row has a cell for
            // the new column.
            MakeNodes();

            hierarchicalControl.UpdateContent();
        }

        #endregion Event handlers
    }
}
