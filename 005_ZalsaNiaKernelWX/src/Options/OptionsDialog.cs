/*
 * Makes one page for each type in the options page store and adds every page, hidden, to a
 * scrolling panel; only the page of the selected tree node is shown. The tree follows each page's
 * ParentTreeNodeType, and sister pages are ordered by priority. When the dialog is accepted, every
 * page writes its values and then the configuration is written. When it is canceled, every page
 * undoes what it applied. The reset button is enabled only for a selected page whose CanReset is
 * true.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Dialogs;

namespace ZalsaNia.Kernel.WX.Options
{
	/// <summary>
	/// The options dialog: the tree of the option pages on the left, the selected page on the right. Accepting it has
	/// every page write its values; canceling it has every page undo what it applied.
	/// </summary>
	internal sealed class OptionsDialog : DialogBox
	{
		#region Fields

		private readonly TreeView treeView = new TreeView();
		private readonly Panel pagePanel = new Panel();
		private readonly Button resetButton = new Button();
		private readonly List<ApplicationOptionsBaseControl> pages = new List<ApplicationOptionsBaseControl>();

		#endregion Fields

		#region Constructors

		public OptionsDialog(Command inCommand)
			: base(inCommand)
		{
			Text = Resources.Manager.GetString("Options");
			Size = new System.Drawing.Size(760, 520);

			treeView.Dock = DockStyle.Left;
			treeView.Width = 200;
			treeView.HideSelection = false;
			treeView.AfterSelect += treeView_AfterSelect;

			resetButton.Text = Resources.Manager.GetString("Reset");
			resetButton.Dock = DockStyle.Bottom;
			resetButton.Click += resetButton_Click;

			pagePanel.Dock = DockStyle.Fill;
			pagePanel.AutoScroll = true;

			Controls.Add(pagePanel);
			Controls.Add(resetButton);
			Controls.Add(treeView);

			MakePages();
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Makes one page of each type of the store, and the tree: pages sorted by priority under the page of their
		/// parent type.
		/// </summary>
		private void MakePages()
		{
			foreach (Type lType in ApplicationOptionsControlStore.ControlTypes)
			{
				// Passing true as the second argument also allows pages whose parameterless
				// constructor is not public.
				ApplicationOptionsBaseControl lPage = (ApplicationOptionsBaseControl)Activator.CreateInstance(lType, true);
				lPage.Dock = DockStyle.Fill;
				lPage.Visible = false;
				pages.Add(lPage);
				pagePanel.Controls.Add(lPage);
			}

			// The sort runs before the tree is built so that sister nodes come smallest priority
			// first; List.Sort is not stable, so pages with equal priorities may come in any
			// order.
			pages.Sort((inLeft, inRight) => inLeft.Priority.CompareTo(inRight.Priority));
			AddNodes(treeView.Nodes, null);
			treeView.ExpandAll();

			if (treeView.Nodes.Count != 0)
				treeView.SelectedNode = treeView.Nodes[0];
		}

		private void AddNodes(TreeNodeCollection inNodes, Type inParentType)
		{
			foreach (ApplicationOptionsBaseControl lPage in pages)
			{
				// The parent type is compared by exact equality, so a page whose
				// ParentTreeNodeType is not the exact type of another page gets no node.
				if (lPage.ParentTreeNodeType != inParentType)
					continue;

				TreeNode lNode = inNodes.Add(lPage.ToString());
				lNode.Tag = lPage;
				AddNodes(lNode.Nodes, lPage.GetType());
			}
		}

		private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			ApplicationOptionsBaseControl lSelected = e.Node.Tag as ApplicationOptionsBaseControl;

			foreach (ApplicationOptionsBaseControl lPage in pages)
				lPage.Visible = lPage == lSelected;

			resetButton.Enabled = lSelected != null && lSelected.CanReset;
		}

		private void resetButton_Click(object sender, EventArgs e)
		{
			ApplicationOptionsBaseControl lSelected = treeView.SelectedNode == null ? null : treeView.SelectedNode.Tag as ApplicationOptionsBaseControl;
			if (lSelected != null && lSelected.CanReset)
				lSelected.OnReset();
		}

		protected override void OnAccepted(EventArgs e)
		{
			base.OnAccepted(e);

			foreach (ApplicationOptionsBaseControl lPage in pages)
				lPage.OnDialogAccepted();

			// The configuration is written only after every page has written its values.
			SX.Config.Write();
		}

		protected override void OnCanceled(EventArgs e)
		{
			base.OnCanceled(e);

			foreach (ApplicationOptionsBaseControl lPage in pages)
				lPage.OnDialogCanceled();
		}

		#endregion Methods
	}
}
