using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.UI;
using String = System.String;

namespace ZalsaNia.Kernel.WX.Dialogs
{
	/// <summary>
	/// Dialog box to enter a work item number.
	/// </summary>
	[ToolboxItem(false)]
	[Obfuscation(Exclude=true)]
	internal sealed class DebugImportWorkItemDialog : DialogBox
	{
		#region Fields

		public Controls.ComboBox wiProject;
		public Controls.Label labelProject;

		public Controls.IntegerEdit wiEditTT;
		private Controls.Label labelWITT;

		public Controls.IntegerEdit ttEdit;
		private Controls.Label labelTT;

		public Controls.TreeView autotestEdit;
		private Controls.Label labelAutotest;

		public Controls.TabControl tabs;
		public Controls.TabPage pageTT;
		public Controls.TabPage pageAutotest;

		#endregion Fields
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref='DebugImportWorkItemDialog'/> class.
		/// </summary>
		public DebugImportWorkItemDialog(Commands.Command inCommand)
			: base(inCommand)
		{
			InitializeComponent();
		}

		#endregion Constructors

		#region Methods

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			string vLoadTopTrack = System.Environment.GetEnvironmentVariable("V7LOADTOPTRACK");
			string vLoadAutotest = System.Environment.GetEnvironmentVariable("V7LOADAUTOTEST");

			// Tabs are rebuilt from the environment on every load: a page shows only when its
			// variable is set and non-empty, so with neither set the dialog has no tabs.
			tabs.TabPages.Clear();
			if (!string.IsNullOrEmpty(vLoadTopTrack))
				tabs.TabPages.Add(this.pageTT);
			if (!string.IsNullOrEmpty(vLoadAutotest))
				tabs.TabPages.Add(this.pageAutotest);

		}

		private void pageAutotest_Enter(object sender, EventArgs e)
		{
			string vLoadAutotest = System.Environment.GetEnvironmentVariable("V7LOADAUTOTEST");
			string vAutotestDir = string.Empty;
			if (!string.IsNullOrEmpty(vLoadAutotest))
			{
				// Only the text before the first '|' is used as the directory list; anything after
				// it is ignored here.
				string[] distinct = vLoadAutotest.Split('|');
				vAutotestDir = distinct[0];
			}

			// Entering the page rebuilds the whole tree, so any lazily filled folders and the
			// selection are lost each time.
			autotestEdit.Nodes.Clear();
			string[] vDirs;
			// The list is ';'-separated, one root node per entry; an unset variable gives a single
			// empty entry, which fails Directory.Exists and gets a root node with no children.
			vDirs = vAutotestDir.Split(';');
			// Sometimes, we can have long reading to populate the tree ( " in localnet env ")
			using (new WaitCursor())
			{
				foreach (string val in vDirs)
				{
					TreeNode vNode = new Controls.TreeNode();
					vNode.Text = val;
					vNode.Tag = "maindir " + val;
					autotestEdit.Nodes.Add(vNode);

					this.FillFileInAllDirectories(val, vNode, false);
					// To not have a folder shrinked
					vNode.Expand();
				}

				// The sorter is set after filling, so the whole tree is sorted once here rather
				// than on every added node.
				autotestEdit.TreeViewNodeSorter = new NodeSorter();
			}
		}

		private void autotestEdit_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// To avoid clearing after an initial "Fill" of folders ( see above )
			string vTag = e.Node.Tag as String;
			// Only "dir_tmp:" nodes are filled on demand; the 8 characters stripped are exactly
			// that prefix, leaving the folder path. Root, file and dummy tags are left alone.
			if (vTag.StartsWith("dir_tmp:"))
			{
				// Selecting and expanding both come here; FillOneDirectory returns early once
				// filled, so repeated events do not duplicate children.
				FillOneDirectory(vTag.Substring(8), e.Node);
			}
		}

		private void autotestEdit_AfterExpand(object sender, TreeViewEventArgs e)
		{
			// To avoid clearing after an initial "Fill" of folders ( see above )
			this.autotestEdit_AfterSelect(sender, e);
		}

		// To only be called one time when starting...
		private void FillFileInAllDirectories(string inDirectory, TreeNode inParent, bool inMakefirstNode)
		{
			// Fills one level of .TopPkg files plus immediate subfolders; subfolders get their own
			// files now and deeper content later.
			if (!Directory.Exists(inDirectory))
				return;

			// Caution : Just add TopPkg file here
			TreeNode vRootNode = null;
			try
			{
				if (inMakefirstNode)
				{
					vRootNode = new Controls.TreeNode();
					vRootNode.Text = System.IO.Path.GetFileName(inDirectory);
					vRootNode.Tag = "dir";
					inParent.Nodes.Add(vRootNode);
				}
				else
					vRootNode = inParent;

				string[] vPkgs = Directory.GetFiles(inDirectory, "*.TopPkg");

				foreach (var vFile in vPkgs)
				{
					Controls.TreeNode vNode = new Controls.TreeNode();
					vNode.Text = System.IO.Path.GetFileName(vFile);
					vNode.Tag = vFile;
					vRootNode.Nodes.Add(vNode);
				}
			}
			catch
			{
				// continue ...
			}

			// Dir computing only if the root is ok
			if (vRootNode != null)
			{
				// Outside the try above, so an error listing subfolders is not caught here.
				string[] vDirs = Directory.GetDirectories(inDirectory);
				foreach (var vDir in vDirs)
				{
					// Caution : to avoid a path too long Exception
					TreeNode vNode = null;
					try
					{
						vNode = new Controls.TreeNode();
						vNode.Text = System.IO.Path.GetFileName(vDir);
						vNode.Tag = "dir_tmp:" + vDir; // Temporary... just to be filled if selected / expanded
						vRootNode.Nodes.Add(vNode);

						string[] vMinusDir = Directory.GetFiles(vDir, "*.TopPkg");

						foreach (var vFile in vMinusDir)
						{
							Controls.TreeNode vChild = new Controls.TreeNode();
							vChild.Text = System.IO.Path.GetFileName(vFile);
							vChild.Tag = vFile;
							vNode.Nodes.Add(vChild);
						}

						// Caution: we need to add a dummy node that will trigger the filling of the directory
						// ( with a Before expand event will display the directory twice )
						if (vNode.Nodes.Count == 0)
						{
							TreeNode vDummy = new Controls.TreeNode();
							vDummy.Text = "Dummy";
							vDummy.Tag = "::Dummy";
							vNode.Nodes.Add(vDummy);
						}
					}
					catch
					{
						continue;
					}
				}
			}
		}

		/// <summary>
		/// Fills a "dir_tmp:" folder on first select or expand, then stops refilling.
		/// </summary>
		private void FillOneDirectory(string inDirectory, TreeNode inParent)
		{
			// A single child is either the placeholder, removed before filling, or one real entry
			// meaning the folder is already filled.
			if (inParent.Nodes.Count == 1)
			{
				// Test of a dummy ...
				string vTag = inParent.Nodes[0].Tag as String;
				if (vTag == "::Dummy")
					inParent.Nodes.Clear();	// To remove the dummy ...
				else
					return;	// Avoid recompute everytimes ...
			}

			// Ready to populate...
			if (inParent.Nodes.Count > 1)
				return ; //already some childs : nothing to do

			if (!Directory.Exists(inDirectory))
				return ;

			try
			{
				string[] vDirs = Directory.GetDirectories(inDirectory);
				foreach (var vDir in vDirs)
				{
					TreeNode vNode = null;
					vNode = new Controls.TreeNode();
					vNode.Text = System.IO.Path.GetFileName(vDir);
					vNode.Tag = "dir_tmp:" + vDir; // Temporary... just to be filled if selected / expanded
					// Every subfolder gets a placeholder here without checking its contents, so an
					// empty folder shows an expand glyph that yields nothing.
					inParent.Nodes.Add(vNode);
					TreeNode vDummy = new Controls.TreeNode();
					vDummy.Text = "Dummy";
					vDummy.Tag = "::Dummy";
					vNode.Nodes.Add(vDummy);
				}

				string[] vMinusDir = Directory.GetFiles(inDirectory, "*.TopPkg");

				foreach (var vFile in vMinusDir)
				{
					TreeNode vChild = new Controls.TreeNode();
					vChild.Text = System.IO.Path.GetFileName(vFile);
					vChild.Tag = vFile;
					inParent.Nodes.Add(vChild);
				}
			}
			catch
			{
			}
		}
		#endregion Methods
		#region Properties

		/// <summary>
		/// Gets a value indicating whether presets location of this <see cref="DebugImportWorkItemDialog"/>.
		/// </summary>
		/// <value><c>true</c> if presets location; otherwise, <c>false</c>.</value>
		public override bool PresetsLocation
		{
			get { return false; }
		}

		#endregion Properties
		#region InitializeComponent

		/// <summary>
		/// Required method for Designer support.
		/// Do not modify this method using the code editor,
		/// or it may get oxided.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DebugImportWorkItemDialog));
			this.wiProject = new ZalsaNia.Kernel.WX.Controls.ComboBox();
			this.labelProject = new ZalsaNia.Kernel.WX.Controls.Label();

			this.wiEditTT = new ZalsaNia.Kernel.WX.Controls.IntegerEdit();
			this.labelWITT = new ZalsaNia.Kernel.WX.Controls.Label();

			this.ttEdit = new ZalsaNia.Kernel.WX.Controls.IntegerEdit();
			this.labelTT = new ZalsaNia.Kernel.WX.Controls.Label();

			this.autotestEdit = new ZalsaNia.Kernel.WX.Controls.TreeView();
			this.labelAutotest = new ZalsaNia.Kernel.WX.Controls.Label();

			this.tabs = new ZalsaNia.Kernel.WX.Controls.TabControl();
			this.pageTT = new ZalsaNia.Kernel.WX.Controls.TabPage();
			this.pageAutotest = new ZalsaNia.Kernel.WX.Controls.TabPage();

			this.tabs.SuspendLayout();
			this.pageTT.SuspendLayout();
			this.pageAutotest.SuspendLayout();
			this.SuspendLayout();

			// ( WARNING: Controls must be added bottom to top
			// in order to layout properly )
			//
			this.tabs.Controls.Add(this.pageTT);
			this.tabs.Controls.Add(this.pageAutotest);
			this.tabs.Dock = System.Windows.Forms.DockStyle.Fill;
			resources.ApplyResources(this.tabs, "tabs");
			this.tabs.Name = "tabs";
			this.tabs.SelectedIndex = 0;
			this.tabs.TabIndex = 10;

			// pageTT
			this.pageTT.Controls.Add(this.wiEditTT);
			this.pageTT.Controls.Add(this.labelWITT);
			this.pageTT.Controls.Add(this.ttEdit);
			this.pageTT.Controls.Add(this.labelTT);
			this.pageTT.Controls.Add(this.wiProject);
			this.pageTT.Controls.Add(this.labelProject);
			resources.ApplyResources(this.pageTT, "pageTT");
			this.pageTT.Size = new System.Drawing.Size(290, 90);
			this.pageTT.Text = "TopTrack & WorkItems";
			this.pageTT.Name = "pageTT";

			// pageAutotest
			this.pageAutotest.Controls.Add(this.autotestEdit);
			this.pageAutotest.Controls.Add(this.labelAutotest);
			resources.ApplyResources(this.pageAutotest, "pageAutotest");
			this.pageAutotest.Size = new System.Drawing.Size(290, 90);
			this.pageAutotest.Text = "Autotest";
			this.pageAutotest.Name = "pageAutotest";
			this.pageAutotest.Enter += new System.EventHandler(this.pageAutotest_Enter);

			// labelProject : Set here the size and text value and updates Bounds.
			resources.ApplyResources(this.labelProject, "labelProject");
			this.labelProject.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.labelProject.MinimumSize = new System.Drawing.Size(0, 16);
			this.labelProject.Name = "labelProject";
			this.labelProject.Text = "ZalsaNia project";
			this.labelProject.TabIndex = 100;
			this.labelProject.Location = new System.Drawing.Point(2, 26);
			this.labelProject.Size = new System.Drawing.Size(100, 23);

			// labelTT : Set here the size and text value and updates Bounds.
			resources.ApplyResources(this.labelTT, "labelTT");
			this.labelTT.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.labelTT.MinimumSize = new System.Drawing.Size(0, 16);
			this.labelTT.Name = "labelTT";
			this.labelTT.Text = "TopTrack Item number";
			this.labelTT.TabIndex = 100;
			this.labelTT.Location = new System.Drawing.Point(2, 52);
			this.labelTT.Size = new System.Drawing.Size(100, 21);

			// labelWITT : Set here the size and text value and updates Bounds.
			resources.ApplyResources(this.labelWITT, "labelWITT");
			this.labelWITT.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.labelWITT.MinimumSize = new System.Drawing.Size(0, 16);
			this.labelWITT.Name = "labelWITT";
			this.labelWITT.Text = "Work Item number";
			this.labelWITT.TabIndex = 100;
			this.labelWITT.Location = new System.Drawing.Point(2, 78);
			this.labelWITT.Size = new System.Drawing.Size(100, 23);

			// wiProject

			resources.ApplyResources(this.wiProject, "wiProject");
			this.wiProject.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.wiProject.Name = "wiProject";
			this.wiProject.TabIndex = 1;
			// wiProject : Set here the size and text value and updates Bounds.
			this.wiProject.Location = new System.Drawing.Point(105, 26);
			this.wiProject.Size = new System.Drawing.Size(180, 25);
			this.wiProject.RequiresValue = false;

			this.wiProject.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;

			// ttEdit

			resources.ApplyResources(this.ttEdit, "ttEdit");
			this.ttEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.ttEdit.Name = "ttEdit";
			this.ttEdit.TabIndex = 2;
			// ttEdit : Set here the size and text value and updates Bounds.
			this.ttEdit.Location = new System.Drawing.Point(105, 52);
			this.ttEdit.Size = new System.Drawing.Size(180, 25);
			this.ttEdit.MinimumValue = 0;
			this.ttEdit.MaximumValue = 1000000;
			this.ttEdit.PresetsRecentValues = false;
			this.ttEdit.DefaultValue = null;
			this.ttEdit.RequiresValue = false;

			// wiEditTT

			resources.ApplyResources(this.wiEditTT, "wiEditTT");
			this.wiEditTT.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.wiEditTT.Name = "wiEditTT";
			this.wiEditTT.TabIndex = 3;
			// wiEditTT : Set here the size and text value and updates Bounds.
			this.wiEditTT.Location = new System.Drawing.Point(105, 78);
			this.wiEditTT.Size = new System.Drawing.Size(180, 25);
			this.wiEditTT.MinimumValue = 0;
			this.wiEditTT.MaximumValue = 1000000;
			this.wiEditTT.PresetsRecentValues = false;
			this.wiEditTT.DefaultValue = null;
			this.wiEditTT.RequiresValue = false;

			// labelAutotest
			resources.ApplyResources(this.labelAutotest, "labelAutotest");
			this.labelAutotest.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.labelAutotest.MinimumSize = new System.Drawing.Size(0, 16);
			this.labelAutotest.Name = "labelAutotest";
			this.labelAutotest.Text = "Autotest Item number";
			this.labelAutotest.TabIndex = 100;
			this.labelAutotest.Location = new System.Drawing.Point(2, 0);
			this.labelAutotest.Size = new System.Drawing.Size(100, 21);

			// autotestEdit
			resources.ApplyResources(this.autotestEdit, "autotestEdit");
			this.autotestEdit.Dock = System.Windows.Forms.DockStyle.Fill;
			this.autotestEdit.Name = "autotestEdit";
			this.autotestEdit.TabIndex = 0;
			this.autotestEdit.Location = new System.Drawing.Point(102, 2);
			this.autotestEdit.Size = new System.Drawing.Size(190, 25);
			this.autotestEdit.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.autotestEdit_AfterSelect);
			this.autotestEdit.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.autotestEdit_AfterExpand);

			// DebugImportWorkItemDialog
			this.Controls.Add(this.tabs);
			this.Name = "DebugImportWorkItemDialog";

			this.Size = new System.Drawing.Size(300, 100);

			this.Text = "Enter a Work Item / TopTrack / Autotest Number!";
			resources.ApplyResources(this, "$this");


			this.tabs.ResumeLayout();
			this.pageTT.ResumeLayout();
			this.pageAutotest.ResumeLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion InitializeComponent

		#region private class
		// Nested class for node sorting ( coming from TreeView help )
		public class NodeSorter : IComparer
		{
			/// <summary>
			/// Integer-named nodes come first in numeric order (2 before 10), then other names by
			/// ordinal, case-sensitive comparison.
			/// </summary>
			public int Compare(object x, object y)
			{
				Controls.TreeNode tx = x as Controls.TreeNode;
				Controls.TreeNode ty = y as Controls.TreeNode;

				if (tx == null || ty == null)
					return 0;

				int numx, numy;
				bool isNumx = Int32.TryParse(tx.Text, out numx);
				bool isNumy = Int32.TryParse(ty.Text, out numy);

				// Alphanumeric ordering...
				// numeric values are pushed at top
				if (isNumx && !isNumy)
					return -1;
				else if (!isNumx && isNumy)
					return 1;
				else if (!isNumx && !isNumy)
					return String.CompareOrdinal(tx.Text, ty.Text);

				// Numeric ordering
				return numx.CompareTo(numy);
			}
		}
		#endregion
	}
}
