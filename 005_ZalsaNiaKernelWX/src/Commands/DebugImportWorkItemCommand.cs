/*
 * Imports numbered work-item packages (*.TopPkg files) from disk into the PDM, steered by the
 * V7LOADWORKITEMS and V7LOADTOPTRACK environment variables. Invoke checks the variable, fills the
 * dialog's project list from its third field and shows the dialog, and DlgAccepted turns the
 * chosen tab and numbers into a call to ExecuteFiles or ImportOnePkg. ExecuteFiles locates the
 * package directory, picks or creates the target project or folder, and passes each package to
 * ImportOnePkg, which imports it and checks it in through CheckinAndActivate. CheckinAndActivate
 * uses GetMostImportantFile, GetFullPath and GetLocalizedName to offer opening the main document,
 * and GetProject resolves a project by name through GetAllProjects and RetrieveProjects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection.Emit;
using System.Reflection;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Security;
using System.Security.Principal;
using System.Globalization;
using System.Linq;
using ZalsaNia.Kernel.Automating;
using ZalsaNia.Kernel.MX.Subdivision;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.SX.Globalization;
using ZalsaNia.Kernel.TX;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.WX.Documents;
using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.WX.Controls;
using CultureInfo = System.Globalization.CultureInfo;

#pragma warning disable 1591
#pragma warning disable 1573
#pragma warning disable 0219
#pragma warning restore 618

namespace ZalsaNia.Kernel.WX.Commands
{
	[System.Reflection.Obfuscation(Exclude=true)]
	internal sealed class DebugImportWorkItemCommand : MenuCommand
	{
		#region Constructors

		public DebugImportWorkItemCommand()
		{
			this.DevelopmentState = ZalsaNia.Kernel.WX.Commands.CommandDevelopmentState.Release;
		}
		
		protected override bool NeedsCurrentDocument => false;
		
		#endregion Constructors

		#region Properties

		protected internal override ZalsaNia.Kernel.WX.Commands.CommandUndoType UndoType => ZalsaNia.Kernel.WX.Commands.CommandUndoType.None;

		/// <summary>
		/// Enabled only while V7LOADWORKITEMS holds a non-empty value; because IsHiddenWhenDisabled
		/// is true, the menu entry is not shown at all otherwise.
		/// </summary>
		protected internal override bool CanInvoke
		{
			get
			{
				if (!base.CanInvoke)
					return false;
				
				string bugs = System.Environment.GetEnvironmentVariable("V7LOADWORKITEMS");
				
				if (string.IsNullOrEmpty(bugs))
					return false;
				
				return true;
			}
		}
		
		protected override bool ModifiesCurrentDocument => false;
		
		protected override bool NeedsActiveDocumentWindow => false;
		
		protected override bool SupportsPdmExplorerMode => true;
		
		protected override System.Windows.Forms.Keys ShortcutKey => System.Windows.Forms.Keys.B | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control;

		protected internal override bool IsHiddenWhenDisabled => true;
		
		#endregion Properties

		#region Methods

		protected override void Invoke()
		{
			string bugs = System.Environment.GetEnvironmentVariable("V7LOADWORKITEMS");

			if (string.IsNullOrEmpty(bugs))
			{
				// The text documents the field layout string1|bool1|string2|bool2 that DlgAccepted
				// and ExecuteFiles later split and read.
				System.Windows.Forms.MessageBox.Show("The environment variable 'V7LOADWORKITEMS' is missing !\r\n\r\nIts syntax must be string1|bool1|string2|bool2" + 
				                                     "\r\n\tstring1 is the work items packages disk directory." + 
				                                     "\r\n\tbool1 is 1 if all work items go to the same project." + 
				                                     "\r\n\tstring2 is the bugs project names (only if bool1 is 1). string2 can be a mix of project names : 'bugs_rough&bugs_swarf' ." + 
				                                     "\r\n\tbool2 is 1 if thousand directories have to be used (21000, 22000...). (only if bool1 is 1)" + 
				                                     "\r\n\r\nEx: b:\\seven|1|Bugs|1  : packages from 'b:\\seven', to project 'Bugs' in thousand directories." + 
				                                     "\r\nEx: b:\\seven|1|Bugs&Bugs2|1  : packages from 'b:\\seven', to project 'Bugs' or Bugs2 in thousand directories." + 
				                                     "\r\nEx: b:\\seven|0  : packages from 'b:\\seven', to project with package number as project name.", 
				                                     "Error", 
				                                     System.Windows.Forms.MessageBoxButtons.OK, 
				                                     System.Windows.Forms.MessageBoxIcon.Error);
				return;
			}
			
			ZalsaNia.Kernel.WX.Dialogs.DebugImportWorkItemDialog dlg = new ZalsaNia.Kernel.WX.Dialogs.DebugImportWorkItemDialog(this);
			
			string directory = System.Environment.GetEnvironmentVariable("V7LOADWORKITEMS");
			
			if (string.IsNullOrEmpty(directory))
				return;
			
			// Fields are separated by '|'; the third field, when present, is a '&'-separated list
			// of project names, e.g. 'dir|1|Bugs&Bugs2|1' lists Bugs and Bugs2.
			string[] variables = directory.Split('|');
			
			if (variables.Length > 2)
			{
				string[] projects = variables[2].Split('&');
				
				foreach(string project in projects)
				{
					dlg.wiProject.Items.Add(project);
				}
				
				// Split always yields at least one entry, so index 0 exists; with a single project
				// there is nothing to choose, so the list and its label are hidden, and
				// DlgAccepted tests wiProject.IsShown to know whether to use the selection.
				dlg.wiProject.SelectedIndex = 0;
				
				if (projects.Length == 1)
				{
					dlg.wiProject.IsShown = false;
					dlg.labelProject.IsShown = false;
				}
			}
			
			// The import itself runs in DlgAccepted when the dialog raises Accepted, not here.
			dlg.Accepted += this.DlgAccepted;
			
			dlg.Show();
		}
		
		/// <summary>
		/// Handles acceptance of the dialog: the autotest tab imports the selected tree node's
		/// package directly, and the TT tab turns the work-item and TopTrack numbers into one
		/// ExecuteFiles call; any other tab imports nothing.
		/// </summary>
		private void DlgAccepted(object inSender, System.EventArgs inE)
		{			
			ZalsaNia.Kernel.WX.Dialogs.DebugImportWorkItemDialog dlg = inSender as ZalsaNia.Kernel.WX.Dialogs.DebugImportWorkItemDialog;
			
			if (dlg == null)
				return;
			
			if (dlg.tabs.SelectedTab == dlg.pageAutotest)
			{
				string pkgDirectory = dlg.autotestEdit.SelectedNode.Tag as string;
				
				// Tags 'dir' and tags starting with 'maindir ' mark nodes that are not packages;
				// any other tag is a package path, imported with a null container so ImportOnePkg
				// creates projects by replication.
				if (pkgDirectory == null || pkgDirectory == "dir" || pkgDirectory.StartsWith("maindir "))
					return;
				
				string[] fileNames = new string[1];
				fileNames[0] = (string)dlg.autotestEdit.SelectedNode.Tag;
				
				this.ImportOnePkg(null, fileNames);
				
				return;
			}

			string pkgVariable = System.Environment.GetEnvironmentVariable("V7LOADWORKITEMS");
			
			if (string.IsNullOrEmpty(pkgVariable))
				return;
			
			string[] pkgPathes = pkgVariable.Split('|');
			
			string pkgDir = pkgPathes[0];
			
			// When the dialog let the user pick one of several projects, the third field is
			// replaced by that choice and the fields are joined again, e.g. 'dir|1|Bugs&Bugs2|1'
			// with Bugs2 chosen becomes 'dir|1|Bugs2|1'. The loop puts '|' before every field, so
			// the Remove drops the leading one.
			if (pkgPathes.Length > 2)
			{
				if (dlg.wiProject.IsShown)
				{
					// Regeneration de la chaine des parametres avec la selection du dialogue de test work item
					pkgPathes[2] = dlg.wiProject.SelectedItem as string;
				}
				
				string r = string.Empty;
				
				foreach (string p in pkgPathes)
					r += ("|" + p);
				
				pkgVariable = r.Remove(0, 1);
			}

			// Optional second source; only its first field, a directory, is used as debugDir, and
			// whether the variable contains '|' sets the first digit of type below.
			string debugVariable = System.Environment.GetEnvironmentVariable("V7LOADTOPTRACK");
			string debugDir = string.Empty;
			
			if (!string.IsNullOrEmpty(debugVariable))
			{
				string[] debugPathes = debugVariable.Split('|');
				
				debugDir = debugPathes[0];
			}

			bool hasDone = false;
			string pkg = string.Empty;
			string pkgd = string.Empty;
			
			if (dlg.tabs.SelectedTab == dlg.pageTT)
			{
				// A null number counts as 0, and a hidden TopTrack field is ignored even if it
				// holds a value.
				int wiTTValue = dlg.wiEditTT.Value ?? 0;
				int ttValue = dlg.ttEdit.Value ?? 0;
				
				if (!dlg.ttEdit.IsShown)
				{
					ttValue = 0;
				}
				
				// type is a three-character code: source digit (0 no V7LOADTOPTRACK, 1 with '|', 2
				// without), then 1 if a work-item number was given, then 1 if a TopTrack number
				// was given; e.g. a V7LOADTOPTRACK without '|' plus both numbers gives '211'.
				string type;
				if (string.IsNullOrEmpty(debugVariable))
				{
					type = "0";
				}
				else if (debugVariable.Contains("|"))
				{
					type = "1";
				}
				else
				{
					type = "2";
				}
				
				if (wiTTValue > 0) type += "1"; else type += "0";
				if (ttValue > 0) type += "1"; else type += "0";
				
				switch (type)
				{
					// Work-item number only: the package is read from the V7LOADWORKITEMS
					// directory and stored under the same number with the work-item settings.
					case "010":
					case "110":
					case "210":
						hasDone = this.ExecuteFiles(wiTTValue, wiTTValue, pkgDir, pkgVariable);
						pkg = wiTTValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
						pkgd = pkgDir;
						break;
					// TopTrack number only, which needs V7LOADTOPTRACK: package read from debugDir
					// and placed according to the V7LOADTOPTRACK fields.
					case "101":
					case "201":
						hasDone = this.ExecuteFiles(ttValue, ttValue, debugDir, debugVariable);
						pkg = ttValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
						pkgd = debugDir;
						break;
					// Both numbers: the package numbered ttValue is read from debugDir but stored
					// under the work-item number with the work-item settings.
					case "111":
					case "211":
						hasDone = this.ExecuteFiles(ttValue, wiTTValue, debugDir, pkgVariable);
						pkg = ttValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
						pkgd = debugDir;
						break;
					// Every other code, such as no number at all or a TopTrack number without
					// V7LOADTOPTRACK, imports nothing and leaves pkg empty.
					default:
						break;
				}
			}
			
			// ExecuteFiles returns false only when no candidate directory exists, so this error
			// names the number and root that were searched; an empty pkg means no case ran and
			// suppresses it.
			if (!hasDone && !string.IsNullOrEmpty(pkg))
			{
				System.Windows.Forms.MessageBox.Show("The directory " + pkg + " does not exist somewhere in " + pkgd + "!", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
		}
		
		/// <summary>
		/// Imports the packages numbered inPkgNumber found under inPkgDirectory and files them
		/// under inStoreNumber as inBugsVariable directs. Returns false only if the package
		/// directory is not found; a missing project, a cancelled reuse or an empty directory all
		/// return true after their own message.
		/// </summary>
		private bool ExecuteFiles(int inPkgNumber, int inStoreNumber, string inPkgDirectory, string inBugsVariable)
		{
			string[] paths = inBugsVariable.Split('|');
			
			bool useThousand = false;
			string projectName = string.Empty;
			bool useThousandDirectory = false;
			
			// A second field other than '1' sets useThousand, which creates a project named after
			// the store number; the third field is the target project name; a fourth field '1'
			// adds a thousands folder level. Missing fields leave the flags false and the name
			// empty.
			if (paths.Length > 1)
			{
				useThousand = (paths[1] != "1");
			}
			
			if (paths.Length > 2)
			{
				projectName = paths[2];
			}
			
			if (paths.Length > 3)
			{
				useThousandDirectory = (paths[3] == "1");
			}
			
			// Integer division rounds down, e.g. 21345 gives thousand 21000 and hundred 21300.
			int thousand = (inPkgNumber / 1000) * 1000;
			int hundred = (inPkgNumber / 100) * 100;
			
			// Candidates are tried in order until one exists, e.g. for 21345: root\21345,
			// root\21000\21345, root\21300\21345, root\7-21000\21345, root\7-21300\21345.
			string dirForPkg = inPkgDirectory;
			
			dirForPkg = System.IO.Path.Combine(dirForPkg, inPkgNumber.ToString(System.Globalization.CultureInfo.InvariantCulture));
			
			if (!System.IO.Directory.Exists(dirForPkg))
			{
				dirForPkg = System.IO.Path.Combine(inPkgDirectory, thousand.ToString(System.Globalization.CultureInfo.InvariantCulture));
				dirForPkg = System.IO.Path.Combine(dirForPkg, inPkgNumber.ToString(System.Globalization.CultureInfo.InvariantCulture));
				
				if (!System.IO.Directory.Exists(dirForPkg))
				{
					dirForPkg = System.IO.Path.Combine(inPkgDirectory, hundred.ToString(System.Globalization.CultureInfo.InvariantCulture));
					dirForPkg = System.IO.Path.Combine(dirForPkg, inPkgNumber.ToString(System.Globalization.CultureInfo.InvariantCulture));
					
					if (!System.IO.Directory.Exists(dirForPkg))
					{
						dirForPkg = System.IO.Path.Combine(inPkgDirectory, "7-" + thousand.ToString(System.Globalization.CultureInfo.InvariantCulture));
						dirForPkg = System.IO.Path.Combine(dirForPkg, inPkgNumber.ToString(System.Globalization.CultureInfo.InvariantCulture));
						
						if (!System.IO.Directory.Exists(dirForPkg))
						{
							dirForPkg = System.IO.Path.Combine(inPkgDirectory, "7-" + hundred.ToString(System.Globalization.CultureInfo.InvariantCulture));
							dirForPkg = System.IO.Path.Combine(dirForPkg, inPkgNumber.ToString(System.Globalization.CultureInfo.InvariantCulture));
							
							if (!System.IO.Directory.Exists(dirForPkg))
							{
								return false;
							}
						}
					}
				}
			}

			// Only .TopPkg files directly in the found directory count as packages; subdirectories
			// are not searched.
			string[] pkgFiles = System.IO.Directory.GetFiles(dirForPkg, "*.TopPkg");
			
			if (pkgFiles.Length > 0)
			{
				int packageProcessesNumber = inPkgNumber;
				int packageStoreNumber = inStoreNumber;
				// The thousands folder follows the store number, not the package number.
				int storeThousand = (packageStoreNumber / 1000) * 1000;

				ZalsaNia.Kernel.TX.Pdm.INodeObject finalProject = null;
				
				if (useThousand)
				{
					finalProject = ZalsaNia.Kernel.TX.Pdm.PdmClientStore.CurrentPdmClient.CreateProject(packageStoreNumber.ToString(System.Globalization.CultureInfo.InvariantCulture), null, false);
				}
				else
				{
					// A project that is not found, deleted or read-only stops the import with a
					// message; returning true keeps DlgAccepted from showing a second error.
					ZalsaNia.Kernel.TX.Pdm.IProject prjBugs = GetProject(projectName);
					
					if (prjBugs == null)
					{
						System.Windows.Forms.MessageBox.Show("The project " + projectName + " is not found!", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
						return true;
					}
					
					if (useThousandDirectory)
					{
						// Reuses the first folder named after the thousand, e.g. '21000', or adds
						// it.
						ZalsaNia.Kernel.TX.Pdm.IFolder packagethousandDirFolder =
							prjBugs.Folders.FirstOrDefault(
								                     inFolder => 
								                     inFolder.GetName() == storeThousand.ToString(System.Globalization.CultureInfo.InvariantCulture))
								?? prjBugs.AddFolder(new ZalsaNia.Kernel.SX.Globalization.LocalizableString(storeThousand.ToString(System.Globalization.CultureInfo.InvariantCulture)),true);
						
						ZalsaNia.Kernel.SX.Globalization.LocalizableString storeDirectory;
						
						// When the two numbers differ, which happens when both were given in
						// DlgAccepted, the folder name shows both, e.g. '21345 (98765)' for store
						// 21345 and package 98765.
						if (packageProcessesNumber != packageStoreNumber)
							storeDirectory = new LocalizableString(packageStoreNumber.ToString(CultureInfo.InvariantCulture) + " (" + packageProcessesNumber.ToString(CultureInfo.InvariantCulture) + ")");
						else
							storeDirectory = new LocalizableString(packageStoreNumber.ToString(CultureInfo.InvariantCulture));
						
						// A folder with the same name is reused only after the user confirms;
						// Cancel leaves the method before any import and before the other files
						// are opened.
						foreach (ZalsaNia.Kernel.TX.Pdm.IFolder dir in packagethousandDirFolder.Folders)
						{
							if (dir.GetName() == storeDirectory.ToString())
							{
								if (System.Windows.Forms.MessageBox.Show("The directory " + storeDirectory + " already exists in the PDM.\nDo you still want to import PKGs ? ", "Warning", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Cancel)
									return true;
								
								finalProject = dir;
								break;
							}
						}
						
						if (finalProject == null)
							finalProject = packagethousandDirFolder.AddFolder(storeDirectory, true);
					}
					else
					{
						// Same reuse-or-add rule as above, but the folder is named after the store
						// number alone and sits directly under the project.
						ZalsaNia.Kernel.SX.Globalization.LocalizableString storeDirectory = new LocalizableString(packageStoreNumber.ToString(CultureInfo.InvariantCulture));
						
						foreach (ZalsaNia.Kernel.TX.Pdm.IFolder dir in prjBugs.Folders)
						{
							if (dir.GetName() == storeDirectory.ToString())
							{
								if (System.Windows.Forms.MessageBox.Show("The directory " + storeDirectory + " already exists in the PDM.\nDo you still want to import PKGs ? ", "Warning", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Cancel)
									return true;
								
								finalProject = dir;
								break;
							}
						}
						
						if (finalProject == null)
							finalProject = prjBugs.AddFolder(storeDirectory, true);
					}
				}

				// Several packages each get a subfolder named after the package file, so their
				// contents stay apart; a single package goes straight into the target.
				if (pkgFiles.Length > 1)
				{
					for (int i = 0; i < pkgFiles.Length; i++)
					{
						ZalsaNia.Kernel.TX.Pdm.IFolder pkgFolderBase = finalProject.AddFolder(new LocalizableString(System.IO.Path.GetFileName(pkgFiles[i])), true);
						
						string[] pk = new string[1];
						
						pk[0] = pkgFiles[i];
						
						this.ImportOnePkg(pkgFolderBase, pk);
					}
				}
				else
				{
					this.ImportOnePkg(finalProject, pkgFiles);
				}
			}
			else
			{
				System.Windows.Forms.MessageBox.Show("The directory " + dirForPkg + " do not contains PKGs to import !", "Warning", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
			}
			
			// Each remaining file whose name does not end with one of the listed suffixes is
			// opened through its shell file association (.TopPkg ends with 'Pkg' and is skipped);
			// start failures are ignored. This also runs when no package was found.
			string[] allFilenames = System.IO.Directory.GetFiles(dirForPkg, "*.*");
			
			foreach (string file in allFilenames)
			{
				if (
				    !file.EndsWith("Pkg")
				    && !file.EndsWith(".Top")
				    && !file.EndsWith(".Cam")
				    && !file.EndsWith(".Dft")
				    && !file.EndsWith(".Frm")
				    && !file.EndsWith("Db"))
				{
					try { System.Diagnostics.Process.Start(file); } catch {}
				}
			}
			
			return true;
		}
		
		/// <summary>
		/// Walks ParentNode up to the root, putting each node's text in front, so the result ends
		/// with '/', e.g. 'Root/Bugs/21000/'; a null item gives an empty string.
		/// </summary>
		private static string GetFullPath(ZalsaNia.Kernel.TX.Pdm.IDocumentItem inPdmDocumentItemToReference)
		{
			string folderPath = string.Empty;
			
			if (inPdmDocumentItemToReference != null)
			{
				for (ZalsaNia.Kernel.TX.Pdm.INodeObject startFolder = inPdmDocumentItemToReference.ParentNode; startFolder != null; startFolder = startFolder.ParentNode)
				{
					folderPath = startFolder + "/" + folderPath;
				}
			}
			
			return folderPath;
		}

		/// <summary>
		/// Reads the Name property from the item's last valid minor revision in the current UI
		/// culture; with no such revision, or a property that is not localizable text, the result
		/// is an empty string.
		/// </summary>
		private static string GetLocalizedName(ZalsaNia.Kernel.TX.Pdm.IDocumentItem inPdmDocumentItemToReference)
		{
			ZalsaNia.Kernel.TX.Pdm.IDocumentMinorRevision minorRevisionObject = inPdmDocumentItemToReference.GetLastValidMinorRevision();
			
			if (minorRevisionObject == null)
			{
				return string.Empty;
			}
			
			//Obtain the name property definition
			ZalsaNia.Kernel.TX.Pdm.IPdmPropertyDefinition namePropertyDefinition = ZalsaNia.Kernel.TX.Pdm.PdmClientStore.CurrentPdmClient.FindPropertyDefinition(ZalsaNia.Kernel.TX.Properties.UniversalPropertyDefinitions.Name.Id);
			
			//Retrieve the property associated with the name of this object
			ZalsaNia.Kernel.TX.Properties.LocalizableTextProperty documentNameProperty = ZalsaNia.Kernel.TX.Pdm.PdmClientStore.CurrentPdmClient.GetDocumentProperty(minorRevisionObject.MinorRevisionId, namePropertyDefinition) as ZalsaNia.Kernel.TX.Properties.LocalizableTextProperty;
			
			if (documentNameProperty == null)
			{
				return string.Empty;
			}
			
			return documentNameProperty.Value.GetString(System.Threading.Thread.CurrentThread.CurrentUICulture);
		}

		/// <summary>
		/// Searches the container and its subfolders depth-first for the document whose extension
		/// has the highest index in inExtensions, so later entries rank higher. inImportance is the
		/// score to beat: unlisted extensions score -1 and never win from a start of -1, ties keep
		/// the first found, and a subfolder returns only a strictly better document or null.
		/// </summary>
		private ZalsaNia.Kernel.TX.Pdm.IDocumentItem GetMostImportantFile(ZalsaNia.Kernel.TX.Pdm.INodeObject inContainer, ZalsaNia.Kernel.SX.Collections.Generic.List<string> inExtensions, int inImportance)
		{
			ZalsaNia.Kernel.TX.Pdm.IDocumentItem result = null;
			
			foreach (ZalsaNia.Kernel.TX.Pdm.IDocumentItem o in inContainer.DocumentItems)
			{
				int importance = inExtensions.IndexOf(o.FileExtension);
				
				if (importance > inImportance)
				{
					result = o;
					inImportance = importance;
				}
			}
			
			foreach (ZalsaNia.Kernel.TX.Pdm.IFolder o in inContainer.Folders)
			{
				ZalsaNia.Kernel.TX.Pdm.IDocumentItem tmp = this.GetMostImportantFile(o, inExtensions, inImportance);
				
				if (tmp != null)
				{
					// Its score is recomputed to raise the threshold that the following subfolders
					// must beat.
					int importance = inExtensions.IndexOf(tmp.FileExtension);
					
					if (importance > inImportance)
					{
						result = tmp;
						inImportance = importance;
					}
				}
			}

			return result;
		}
		
		/// <summary>
		/// Imports each package path in turn: with no container the package is imported as
		/// replication and every resulting project is checked in; otherwise it is copied into the
		/// container, which is then checked in. hasBeenTreat carries over so that once a document
		/// has been opened, later check-ins stop offering one.
		/// </summary>
		private void ImportOnePkg(ZalsaNia.Kernel.TX.Pdm.INodeObject inContainer, string[] inPkgs)
		{
			ZalsaNia.Kernel.TX.Pdm.INodeObject prjToCheckin = inContainer;
			bool hasBeenTreat = false;
			
			foreach(string pkg in inPkgs)
			{
				if (prjToCheckin == null)
				{
					// Import as project
					ZalsaNia.Kernel.SX.Collections.Generic.List<ZalsaNia.Kernel.TX.Pdm.IProject> projects = ZalsaNia.Kernel.TX.Pdm.PdmClientStore.CurrentPdmClient.ImportPackageAsReplication(pkg, false, true);
				
					foreach (ZalsaNia.Kernel.TX.Pdm.IProject prj in projects)
						hasBeenTreat = this.CheckinAndActivate(prj, hasBeenTreat);
				}
				else
				{
					ZalsaNia.Kernel.TX.Pdm.PdmClientStore.CurrentPdmClient.ImportPackageAsCopy(pkg, prjToCheckin, false, false, false);
				
					hasBeenTreat = this.CheckinAndActivate(prjToCheckin, hasBeenTreat);
				}
			}
		}
		
		/// <summary>
		/// Checks in the container; if no document has been opened yet, focuses it and offers to
		/// open its highest-ranked document. Returns true only when the user accepts and the
		/// document is activated, otherwise inOpened unchanged, so the offer repeats for the next
		/// container.
		/// </summary>
		private bool CheckinAndActivate(ZalsaNia.Kernel.TX.Pdm.INodeObject inContainer, bool inOpened)
		{
			ZalsaNia.Kernel.TX.Pdm.PdmClientStore.CurrentPdmClient.CheckIn(inContainer, true, false, true);
			
			if (!inOpened)
			{
				ZalsaNia.Kernel.TX.Pdm.PdmClientStore.CurrentPdmClient.FocusOnObject(inContainer);
				
				// Ranking order for GetMostImportantFile: later entries win, so a .TopWire
				// document is preferred over a .TopPrt one.
				ZalsaNia.Kernel.SX.Collections.Generic.List<string> extensions = new ZalsaNia.Kernel.SX.Collections.Generic.List<string>() 
				{
					".TopPrt", 
					".TopAsm", 
					".TopDft", 
					".TopDft3D", 
					".TopMillTurnMethod", 
					".TopCut", 
					".TopPrtSet", 
					".TopWireTec", 
					".TopMillTurn", 
					".TopWire"
				};
				
				ZalsaNia.Kernel.TX.Pdm.IDocumentItem doc = GetMostImportantFile(inContainer, extensions, -1);
				
				if (doc != null
				    && MessageBox.Show(string.Format("The most important document {0} has been identified. Do you want to open it now ?", System.IO.Path.Combine(GetFullPath(doc), GetLocalizedName(doc))), 
				                       "End of WorkItem importation", 
				                       MessageBoxButtons.YesNo, 
				                       MessageBoxIcon.Question) == DialogResult.Yes)
				{
					ZalsaNia.Kernel.TX.Pdm.PdmClientStore.CurrentPdmClient.ActivateDocument(doc.GetLastValidMinorRevision().MinorRevisionId, ReadMode.Normal, true);
					
					return true;
				}
			}
			
			return inOpened;
		}
		
		/// <summary>
		/// Gathers the objects under both the projects root and the libraries root and collects
		/// every project RetrieveProjects finds among them.
		/// </summary>
		private IEnumerable<ZalsaNia.Kernel.TX.Pdm.IProject> GetAllProjects()
		{
			ZalsaNia.Kernel.SX.Collections.Generic.List<ZalsaNia.Kernel.TX.Pdm.IProject> result = new ZalsaNia.Kernel.SX.Collections.Generic.List<ZalsaNia.Kernel.TX.Pdm.IProject>();
			
			ZalsaNia.Kernel.TX.Pdm.IPdmClient pdm = ZalsaNia.Kernel.TX.Pdm.PdmClientStore.CurrentPdmClient;
			ZalsaNia.Kernel.TX.Pdm.IProject projectsRootProject = pdm.GetProjectsRootProject();
			ZalsaNia.Kernel.TX.Pdm.IProject librariesRootProject = pdm.GetLibrariesRootProject();
			
			ZalsaNia.Kernel.SX.Collections.Generic.List<ZalsaNia.Kernel.TX.Pdm.IPdmAbstractObject> mergedAbstractProjects = new ZalsaNia.Kernel.SX.Collections.Generic.List<ZalsaNia.Kernel.TX.Pdm.IPdmAbstractObject>();
			mergedAbstractProjects.AddRange(projectsRootProject.AllObjects);
			mergedAbstractProjects.AddRange(librariesRootProject.AllObjects);
			
			RetrieveProjects(mergedAbstractProjects, ref result);
			
			return result;
		}
		
		/// <summary>
		/// A shortcut adds its target when that target is a project, a folder is searched
		/// recursively, and any other object is skipped; an object that is both a shortcut and a
		/// folder is handled as a shortcut.
		/// </summary>
		private void RetrieveProjects(IEnumerable<ZalsaNia.Kernel.TX.Pdm.IPdmAbstractObject> inAbstractProjects, ref ZalsaNia.Kernel.SX.Collections.Generic.List<ZalsaNia.Kernel.TX.Pdm.IProject> ioProjects)
		{
			foreach (ZalsaNia.Kernel.TX.Pdm.IPdmAbstractObject fromProject in inAbstractProjects)
			{
				ZalsaNia.Kernel.TX.Pdm.IFolder from = fromProject as ZalsaNia.Kernel.TX.Pdm.IFolder;
				ZalsaNia.Kernel.TX.Pdm.IShortcut shortcut = fromProject as ZalsaNia.Kernel.TX.Pdm.IShortcut;
				
				if (shortcut != null)
				{
					if (shortcut.Target is ZalsaNia.Kernel.TX.Pdm.IProject)
					{
						ioProjects.Add(shortcut.Target as ZalsaNia.Kernel.TX.Pdm.IProject);
					}					
				}
				else if (from != null)
				{
					ZalsaNia.Kernel.SX.Collections.Generic.List<ZalsaNia.Kernel.TX.Pdm.IPdmAbstractObject> mergedAbstractProjects = new ZalsaNia.Kernel.SX.Collections.Generic.List<ZalsaNia.Kernel.TX.Pdm.IPdmAbstractObject>();
					mergedAbstractProjects.AddRange(from.AllObjects);
					RetrieveProjects(mergedAbstractProjects, ref ioProjects);
				}
			}
		}
		
		/// <summary>
		/// Returns the first collected project whose localized name equals inName exactly and that
		/// is neither deleted nor read-only, or null when none matches.
		/// </summary>
		private ZalsaNia.Kernel.TX.Pdm.IProject GetProject(string inName)
		{
			IEnumerable<ZalsaNia.Kernel.TX.Pdm.IProject> projects = GetAllProjects();
			return projects.FirstOrDefault(inProj => inProj.GetLocalizedName() == inName && !inProj.IsDeleted && !inProj.IsReadOnly);
		}

		#endregion Methods
	}
}
