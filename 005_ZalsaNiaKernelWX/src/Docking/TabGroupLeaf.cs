using System;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Docking
{
	/// <summary>
	/// One tab control of the document groups. Dragging one of its tabs moves the page among the
	/// tabs, to another leaf, into a new leaf beside a leaf, or out into a floating window; a leaf
	/// left without pages goes away, unless it is the last one.
	/// </summary>
	internal sealed class TabGroupLeaf : TabGroupBase
	{
		private TabControl tabControl;
		private TabDragManager tabDragManager;
		private Redocker redocker;

		public TabGroupLeaf(TabbedGroups inTabbedGroups, TabGroupSequence inParent)
			: base(inTabbedGroups, inParent)
		{
			tabControl = new TabControl(true);
			tabControl.Enter += tabControl_Enter;
			tabControl.SelectedPageChanged += tabControl_SelectedPageChanged;
			tabControl.PageDragStart += tabControl_PageDragStart;
			tabControl.PageDragMove += tabControl_PageDragMove;
			tabControl.PageDragEnd += tabControl_PageDragEnd;
			tabControl.PageDragCancel += tabControl_PageDragCancel;
			inTabbedGroups.OnTabControlCreated(tabControl);
		}

		public override Control GroupControl
		{
			get { return tabControl; }
		}

		public TabControl TabControl
		{
			get { return tabControl; }
		}

		public TabControl.TabPageCollection TabPages
		{
			get { return tabControl.TabPages; }
		}

		/// <summary>Drag of a tab of this leaf in progress; null when none is.</summary>
		public TabDragManager TabDragManager
		{
			get { return tabDragManager; }
		}

		/// <summary>Moves the selected page of this leaf into the target leaf, where it is selected.</summary>
		public void MovePageToLeaf(TabGroupLeaf inTarget)
		{
			TabPage page = tabControl.SelectedTab;
			if (page == null || inTarget == this)
				return;
			TabPage.CanNotifyActivated = false;
			tabControl.TabPages.Remove(page);
			TabPage.CanNotifyActivated = true;
			inTarget.TabPages.Add(page);
			inTarget.TabControl.SelectedTab = page;
			TabbedGroups.ActiveLeaf = inTarget;
		}

		/// <summary>Moves the selected page of inSource into a new leaf left (inBefore) or right of this one.</summary>
		public void NewHorizontalGroup(TabGroupLeaf inSource, bool inBefore)
		{
			inSource.MovePageToLeaf(TabbedGroups.InsertLeafBeside(this, Orientation.Horizontal, inBefore));
		}

		/// <summary>Moves the selected page of inSource into a new leaf above (inBefore) or below this one.</summary>
		public void NewVerticalGroup(TabGroupLeaf inSource, bool inBefore)
		{
			inSource.MovePageToLeaf(TabbedGroups.InsertLeafBeside(this, Orientation.Vertical, inBefore));
		}

		private void tabControl_Enter(object sender, EventArgs e)
		{
			TabbedGroups.ActiveLeaf = this;
		}

		private void tabControl_SelectedPageChanged(object sender, EventArgs e)
		{
			if (tabControl.TabPages.Count == 0)
				TabbedGroups.RemoveEmptyLeaf(this);
		}

		private void tabControl_PageDragStart(object sender, MouseEventArgs e)
		{
			TabPage page = tabControl.SelectedTab;
			if (page == null)
				return;
			// The tab is moved among the groups while the drag manager has a target, else the page
			// floats where it is dropped.
			tabDragManager = new TabDragManager(tabControl, TabbedGroups, this);
			tabDragManager.Start();
			redocker = new Redocker(tabControl, page.DockedContent, e.Location);
		}

		private void tabControl_PageDragMove(object sender, MouseEventArgs e)
		{
			if (tabDragManager == null)
				return;
			tabDragManager.NotifyMouseMove(Cursor.Position);
			redocker.OnMouseMove(e);
		}

		private void tabControl_PageDragEnd(object sender, MouseEventArgs e)
		{
			if (tabDragManager == null)
				return;
			TabDragManager manager = tabDragManager;
			Redocker pageRedocker = redocker;
			tabDragManager = null;
			redocker = null;
			if (manager.HasTarget)
			{
				pageRedocker.Cancel(e);
				manager.End();
			}
			else
			{
				manager.Cancel();
				pageRedocker.OnMouseUp(e);
			}
		}

		private void tabControl_PageDragCancel(object sender, MouseEventArgs e)
		{
			if (tabDragManager == null)
				return;
			tabDragManager.Cancel();
			redocker.Cancel(e);
			tabDragManager = null;
			redocker = null;
		}
	}
}
