using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.WX.Controls;

namespace ZalsaNia.Kernel.WX.CompositeControls
{
	/// <summary>
	/// Composite control with a multi-select tree, two orderable lists with their own arrow
	/// buttons, and a custom panels area. Each arrow copies the tags of the selected leaf nodes
	/// into its list, or removes the selected entries from it. Every add and remove raises a
	/// cancellable "before" event and then an "after" event.
	/// </summary>
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(ZalsaNia.Kernel.WX.Controls.TreeView))]
	public class TreeDistributor : ZalsaNia.Kernel.WX.Controls.UserControl
	{
		// This event raised after the tree selection
		[Category("ZalsaNia")]
		[Description("This event is raised after the tree node is selected.")]
		public event TreeViewEventHandler TreeAfterSelect;
		// This event raised when the first list selected index has changed
		[Category("ZalsaNia")]
		[Description("This event is raised when the selected index of the first list has changed.")]
		public event EventHandler FirstListSelectedIndexChanged;
		// This event raised when the second list selected index has changed
		[Category("ZalsaNia")]
		[Description("This event is raised when the selected index of the second list has changed.")]
		public event EventHandler SecondListSelectedIndexChanged;
		// This event raised after the first list icon click
		[Category("ZalsaNia")]
		[Description("This event is raised when the arrows of the first list have been clicked.")]
		public event OrderedListBoxIconClickEventHandler FirstListOrderIconClick;
		// This event raised after the second list icon click
		[Category("ZalsaNia")]
		[Description("This event is raised when the arrows of the second list have been clicked.")]
		public event OrderedListBoxIconClickEventHandler SecondListOrderIconClick;
		// This event raised after the first list add button click
		[Category("ZalsaNia")]
		[Description("This event is raised when the first arrow of the first list has been clicked.")]
		public event CancelEventHandler FirstListBeforeAddClicked;
		/// <summary>
		/// Raised only when at least one leaf node was actually added. It is not raised when the
		/// add is cancelled or nothing qualified.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("This event is raised when the first arrow of the first list has been clicked.")]
		public event EventHandler FirstListAfterAddClicked;
		// This event raised after the first list remove button click
		[Category("ZalsaNia")]
		[Description("This event is raised when the second arrow of the first list has been clicked.")]
		public event CancelEventHandler FirstListBeforeRemoveClicked;
		/// <summary>
		/// Raised after every non-cancelled remove click, even when no item was selected.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("This event is raised when the second arrow of the first list has been clicked.")]
		public event EventHandler FirstListAfterRemoveClicked;
		// This event raised after the second list add button click
		[Category("ZalsaNia")]
		[Description("This event is raised when the first arrow of the second list has been clicked.")]
		public event CancelEventHandler SecondListBeforeAddClicked;
		/// <summary>
		/// Raised only when at least one leaf node was actually added to the second list.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("This event is raised when the first arrow of the second list has been clicked.")]
		public event EventHandler SecondListAfterAddClicked;
		// This event raised after the second list remove button click
		[Category("ZalsaNia")]
		[Description("This event is raised when the second arrow of the second list has been clicked.")]
		public event CancelEventHandler SecondListBeforeRemoveClicked;
		/// <summary>
		/// Raised after every non-cancelled remove click on the second list, even when nothing was
		/// removed.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("This event is raised when the second arrow of the second list has been clicked.")]
		public event EventHandler SecondListAfterRemoveClicked;
		// This event raised when one or several item are removed
		[Category("ZalsaNia")]
		[Description("This event is raised when one or several item of the first list have been removed.")]
		public event EventHandler FirstListItemRemoved;
		// This event raised when one or several item are removed
		[Category("ZalsaNia")]
		[Description("This event is raised when one or several item of the second list have been removed.")]
		public event EventHandler SecondListItemRemoved;

		/// <summary>
		/// Initializes a new instance of the TreeDistributor class.
		/// </summary>
		public TreeDistributor()
		{
			// This call is required by the Windows Form Designer.
			this.InitializeComponent();

			// Set properties
			this.BorderStyle = BorderStyle.None;

			// Connect lists
			this.orderedListBoxFirstList.ItemRemoved += delegate(object s, ItemsEventArgs e)
			{
				// The sender passed on is the inner list, not this control, and the event args are
				// the list's own ItemsEventArgs.
				this.FirstListItemRemoved?.Invoke(s, e);
			};

			// Connect lists
			this.orderedListBoxSecondList.ItemRemoved += delegate(object s, ItemsEventArgs e)
			{
				// The sender passed on is the inner list, not this control, and the event args are
				// the list's own ItemsEventArgs.
				this.SecondListItemRemoved?.Invoke(s, e);
			};
		}

		/// <summary>
		/// Gets or sets the title of the tree.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("Gets or sets the title of the tree.")]
		[DefaultValue("Tree:")]
		[Localizable(true)]
		public string TreeTitle
		{
			get { return this.labelTree.Text; }
			set { this.labelTree.Text = value; }
		}

		/// <summary>
		/// Gets or sets the title of the first list.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("Gets or sets the title of the first list.")]
		[DefaultValue("First list:")]
		[Localizable(true)]
		public string FirstListTitle
		{
			get { return this.labelFirstList.Text; }
			set { this.labelFirstList.Text = value; }
		}

		/// <summary>
		/// Gets or sets the title of the second list.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("Gets or sets the title of the second list.")]
		[DefaultValue("Second list:")]
		[Localizable(true)]
		public string SecondListTitle
		{
			get { return this.labelSecondList.Text; }
			set { this.labelSecondList.Text = value; }
		}

		/// <summary>
		/// Gets or sets the title of the custom panels.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("Gets or sets the title of the custom panels.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string PanelsTitle
		{
			get { return this.labelPanelsCustom.Text; }
			set { this.labelPanelsCustom.Text = value; }
		}

		/// <summary>
		/// Gets or sets whether the panels are shown.
		/// </summary>
		/// <remarks>Set to false to remove panels.</remarks>
		[Category("ZalsaNia")]
		[Description("Gets or sets whether the panels are shown.")]
		[DefaultValue(true)]
		public bool ArePanelsShown
		{
			// The getter reads the panels' own flag, so it reflects changes made directly through
			// PanelsCustom. Only the setter also resizes the control.
			get { return this.PanelsCustom.IsShown; }
			set
			{
				this.PanelsCustom.IsShown = value;

				// Change the size of the control
				if (!value)
					this.Width = this.orderedListBoxFirstList.Left + this.orderedListBoxFirstList.Width + 2;
				else
					this.Width = 1046;
			}
		}

		/// <summary>
		/// Gets or sets whether the first list add button is enabled.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsFirstListAddArrowEnabled
		{
			// Not serialized by the designer, so the enabled state must be set at run time.
			get { return this.arrowIconsFirstList.FirstArrowEnabled; }
			set { this.arrowIconsFirstList.FirstArrowEnabled = value; }
		}

		/// <summary>
		/// Gets or sets whether the first list remove button is enabled.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsFirstListRemoveArrowEnabled
		{
			get { return this.arrowIconsFirstList.SecondArrowEnabled; }
			set { this.arrowIconsFirstList.SecondArrowEnabled = value; }
		}

		/// <summary>
		/// Gets or sets whether the second list add button is enabled.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsSecondListAddArrowEnabled
		{
			// Not serialized by the designer, so the enabled state must be set at run time.
			get { return this.arrowIconsSecondList.FirstArrowEnabled; }
			set { this.arrowIconsSecondList.FirstArrowEnabled = value; }
		}

		/// <summary>
		/// Gets or sets whether the second list remove button is enabled.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsSecondListRemoveArrowEnabled
		{
			get { return this.arrowIconsSecondList.SecondArrowEnabled; }
			set { this.arrowIconsSecondList.SecondArrowEnabled = value; }
		}

		/// <summary>
		/// Gets a list containing TreeNodes being selected.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TreeNodeList TreeSelectedNodes
		{
			// Returns the tree's own collection, not a copy, so it changes as the selection
			// changes.
			get { return this.treeViewTree.SelectedNodes; }
		}

		/// <summary>
		/// Gets an enumerable for the first list items.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IEnumerable<object> FirstListItems
		{
			get
			{
				// Evaluated lazily: each enumeration reads the list's items at that moment.
				// Changing the list while enumerating goes straight to the underlying collection.
				foreach (object lItem in this.orderedListBoxFirstList.Items)
					yield return lItem;
			}
		}

		/// <summary>
		/// Gets an enumerable for the second list items.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IEnumerable<object> SecondListItems
		{
			get
			{
				// Evaluated lazily, like FirstListItems.
				foreach (object lItem in this.orderedListBoxSecondList.Items)
					yield return lItem;
			}
		}

		/// <summary>
		/// First list items accessor.
		/// </summary>
		/// <param name="inIndex">Index of the item in the first list.</param>
		/// <returns>Item at the specified index in the first list.</returns>
		public object GetFirstListItemAt(int inIndex)
		{
			// The index goes directly to the list's indexer, so an out-of-range value fails there
			// with no check here.
			return this.orderedListBoxFirstList.Items[inIndex];
		}

		/// <summary>
		/// Second list items accessor.
		/// </summary>
		/// <param name="inIndex">Index of the item in the second list.</param>
		/// <returns>Item at the specified index in the second list.</returns>
		public object GetSecondListItemAt(int inIndex)
		{
			// The index goes directly to the list's indexer, with no range check here.
			return this.orderedListBoxSecondList.Items[inIndex];
		}

		/// <summary>
		/// Gets the tree selected node.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ZalsaNia.Kernel.WX.Controls.TreeNode TreeSelectedNode
		{
			get { return this.treeViewTree.SelectedNode; }
		}

		/// <summary>
		/// Gets the first list selected item.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object FirstListSelectedItem
		{
			get { return this.orderedListBoxFirstList.SelectedItem; }
		}

		/// <summary>
		/// Gets the second list selected item.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object SecondListSelectedItem
		{
			get { return this.orderedListBoxSecondList.SelectedItem; }
		}

		/// <summary>
		/// Gets or sets the first list selected index.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int FirstListSelectedIndex
		{
			get { return this.orderedListBoxFirstList.SelectedIndex; }
			// The value goes directly to the list. Any range rules and the SelectedIndexChanged
			// forwarding come from the list itself.
			set { this.orderedListBoxFirstList.SelectedIndex = value; }
		}

		/// <summary>
		/// Gets or sets the second list selected index.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SecondListSelectedIndex
		{
			get { return this.orderedListBoxSecondList.SelectedIndex; }
			set { this.orderedListBoxSecondList.SelectedIndex = value; }
		}

		/// <summary>
		/// Gets the number of items in the first list.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int FirstListItemsCount
		{
			get { return this.orderedListBoxFirstList.Items.Count; }
		}

		/// <summary>
		/// Gets the number of items in the second list.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SecondListItemsCount
		{
			get { return this.orderedListBoxSecondList.Items.Count; }
		}

		/// <summary>
		/// Add a node to the tree.
		/// </summary>
		/// <param name="inNode">Node to add.</param>
		/// <param name="inParentNode">Parent of node to add.</param>
		/// <returns>Index of added node.</returns>
		public int AddNode(ZalsaNia.Kernel.WX.Controls.TreeNode inNode, ZalsaNia.Kernel.WX.Controls.TreeNode inParentNode)
		{
			// A null parent adds the node at the root of the tree. A null node is rejected before
			// anything changes.
			if (inNode == null)
				throw new ArgumentNullException("inNode");

			if (inParentNode == null)
				return this.treeViewTree.Nodes.Add(inNode);
			else
				return inParentNode.Nodes.Add(inNode);
		}

		/// <summary>
		/// Add an item to the first list.
		/// </summary>
		/// <param name="inItem">Item to add.</param>
		public void AddFirstListItem(object inItem)
		{
			// Null items are refused here. The arrow-driven add does not check the tag it copies.
			if (inItem == null)
				throw new ArgumentNullException("inItem");

			this.orderedListBoxFirstList.Items.Add(inItem);
		}

		/// <summary>
		/// Add an item to the second list.
		/// </summary>
		/// <param name="inItem">Item to add.</param>
		public void AddSecondListItem(object inItem)
		{
			// Null items are refused here, as for the first list.
			if (inItem == null)
				throw new ArgumentNullException("inItem");

			this.orderedListBoxSecondList.Items.Add(inItem);
		}

		/// <summary>
		/// Clear the tree.
		/// </summary>
		public void ClearTree()
		{
			this.treeViewTree.Nodes.Clear();
		}

		/// <summary>
		/// Clear the list.
		/// </summary>
		public void ClearFirstList()
		{
			this.orderedListBoxFirstList.Items.Clear();
		}

		/// <summary>
		/// Clear the list.
		/// </summary>
		public void ClearSecondList()
		{
			this.orderedListBoxSecondList.Items.Clear();
		}

		/// <summary>
		/// Remove an item from the first list.
		/// </summary>
		/// <param name="inItem">Item to remove.</param>
		public void RemoveFirstListItem(object inItem)
		{
			// Null is rejected. What happens with an item not in the list is left to the list's
			// Remove.
			if (inItem == null)
				throw new ArgumentNullException("inItem");

			this.orderedListBoxFirstList.Items.Remove(inItem);
		}

		/// <summary>
		/// Remove an item from the second list.
		/// </summary>
		/// <param name="inItem">Item to remove.</param>
		public void RemoveSecondListItem(object inItem)
		{
			// Null is rejected. What happens with an item not in the list is left to the list's
			// Remove.
			if (inItem == null)
				throw new ArgumentNullException("inItem");

			this.orderedListBoxSecondList.Items.Remove(inItem);
		}

		private void treeViewTree_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// Forwards the tree's sender and args unchanged, so handlers receive the inner tree
			// rather than this control.
			this.TreeAfterSelect?.Invoke(sender, e);
		}

		/// <summary>
		/// This function is called when the first list order icon click event is raised.
		/// </summary>
		/// <param name="sender">Sender of event.</param>
		/// <param name="e">Arguments of event.</param>
		private void orderedListBoxFirstList_OrderIconClick(object sender, OrderedListBoxIconClickEventArgs e)
		{
			// Forwards the inner list as sender, unchanged.
			this.FirstListOrderIconClick?.Invoke(sender, e);
		}

		/// <summary>
		/// This function is called when the second list order icon click event is raised.
		/// </summary>
		/// <param name="sender">Sender of event.</param>
		/// <param name="e">Arguments of event.</param>
		private void orderedListBoxSecondList_OrderIconClick(object sender, OrderedListBoxIconClickEventArgs e)
		{
			this.SecondListOrderIconClick?.Invoke(sender, e);
		}

		/// <summary>
		/// This function is called when the first list selected index changed event is raised.
		/// </summary>
		/// <param name="sender">Sender of event.</param>
		/// <param name="e">Arguments of event.</param>
		private void orderedListBoxFirstList_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Forwards the inner list as sender, unchanged.
			this.FirstListSelectedIndexChanged?.Invoke(sender, e);
		}

		/// <summary>
		/// This function is called each time the second list selected index change
		/// </summary>
		/// <param name="sender">Sender of event.</param>
		/// <param name="e">Arguments of event.</param>
		private void orderedListBoxSecondList_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.SecondListSelectedIndexChanged?.Invoke(sender, e);
		}

		/// <summary>
		/// This function is called when the add button is clicked.
		/// </summary>
		/// <param name="sender">Sender of event.</param>
		/// <param name="e">Arguments of event.</param>
		private void arrowIconsFirstList_FirstArrowClicked(object sender, EventArgs e)
		{
			// Raise the first arrow clicked event
			CancelEventArgs lEventArgs = new CancelEventArgs();
			// All handlers share one CancelEventArgs, so a later handler can set Cancel back to
			// false after an earlier one set it. Only the value left after the last handler
			// counts. With no subscribers, Cancel stays false and the add always proceeds.
			this.FirstListBeforeAddClicked?.Invoke(sender, lEventArgs);

			// If raised have to cancel the event
			if (lEventArgs.Cancel == true)
				return;

			// Store the selected items in the list
			bool lOneItemAdded = false;
			// Only leaf nodes are copied, so a selected parent contributes nothing, not even
			// through its children. The node's Tag is added, not the node itself. Nothing stops
			// the same tag from being added twice, whether from repeated clicks or from a tag
			// already in the list.
			foreach (ZalsaNia.Kernel.WX.Controls.TreeNode lNode in this.treeViewTree.SelectedNodes)
				if (lNode.HasNodes == false)
				{
					this.orderedListBoxFirstList.Items.Add(lNode.Tag);
					lOneItemAdded = true;
				}

			// If no item added no need to raise the add button
			if (lOneItemAdded == false)
				return;

			// Raise the first arrow clicked event
			this.FirstListAfterAddClicked?.Invoke(sender, e);
		}

		/// <summary>
		/// This function is called when the remove button is clicked.
		/// </summary>
		/// <param name="sender">Sender of event.</param>
		/// <param name="e">Arguments of event.</param>
		private void arrowIconsFirstList_SecondArrowClicked(object sender, EventArgs e)
		{
			// Raise the second arrow clicked event
			CancelEventArgs lEventArgs = new CancelEventArgs();
			// After a non-cancelled "before" event, the selected items are removed from the last
			// one back to the first. Each removal shrinks SelectedItems, so walking backwards
			// keeps the remaining indexes valid. The "after" event fires even when nothing was
			// selected, unlike the add path.
			this.FirstListBeforeRemoveClicked?.Invoke(sender, lEventArgs);

			// If raised have to cancel the event
			if (lEventArgs.Cancel == true)
				return;

			// Empty the selected items in the list
			for (int lIndex = this.orderedListBoxFirstList.SelectedItems.Count - 1; lIndex >= 0; lIndex--)
				this.orderedListBoxFirstList.Items.Remove(this.orderedListBoxFirstList.SelectedItems[lIndex]);

			// Raise the second arrow clicked event
			this.FirstListAfterRemoveClicked?.Invoke(sender, e);
		}

		/// <summary>
		/// This function is called when the add button is clicked.
		/// </summary>
		/// <param name="sender">Sender of event.</param>
		/// <param name="e">Arguments of event.</param>
		private void arrowIconsSecondList_FirstArrowClicked(object sender, EventArgs e)
		{
			// Raise the first arrow clicked event
			CancelEventArgs lEventArgs = new CancelEventArgs();
			// Cancel is read only after every handler has run. A handler that sets it to true
			// stops the add, and no "after" event follows.
			this.SecondListBeforeAddClicked?.Invoke(sender, lEventArgs);

			// If raised have to cancel the event
			if (lEventArgs.Cancel == true)
				return;

			// Store the selected items in the list
			bool lOneItemAdded = false;
			// Same rule as the first list: only leaf nodes are copied, their Tag is what goes into
			// the list, and duplicates are not filtered.
			foreach (ZalsaNia.Kernel.WX.Controls.TreeNode lNode in this.treeViewTree.SelectedNodes)
				if (lNode.HasNodes == false)
				{
					this.orderedListBoxSecondList.Items.Add(lNode.Tag);
					lOneItemAdded = true;
				}

			// If no item added no need to raise the add button
			if (lOneItemAdded == false)
				return;

			// Raise the first arrow clicked event
			this.SecondListAfterAddClicked?.Invoke(sender, e);
		}

		/// <summary>
		/// This function is called when the remove button is clicked.
		/// </summary>
		/// <param name="sender">Sender of event.</param>
		/// <param name="e">Arguments of event.</param>
		private void arrowIconsSecondList_SecondArrowClicked(object sender, EventArgs e)
		{
			// Raise the second arrow clicked event
			CancelEventArgs lEventArgs = new CancelEventArgs();
			// Same order as the first list: cancellable "before" event, removal from the last
			// selected item back to the first, then an "after" event that fires even when nothing
			// was removed.
			this.SecondListBeforeRemoveClicked?.Invoke(sender, lEventArgs);

			// If raised have to cancel the event
			if (lEventArgs.Cancel == true)
				return;

			// Empty the selected items in the list
			for (int lIndex = this.orderedListBoxSecondList.SelectedItems.Count - 1; lIndex >= 0; lIndex--)
				this.orderedListBoxSecondList.Items.Remove(this.orderedListBoxSecondList.SelectedItems[lIndex]);

			// Raise the second arrow clicked event
			this.SecondListAfterRemoveClicked?.Invoke(sender, e);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Disposes only the designer container. The child controls are disposed by the base
			// class through the Controls collection.
			if (disposing)
				if (this.components != null)
					this.components.Dispose();

			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Public so callers can fill and manage the custom panels directly. Showing or hiding them
		/// here does not change this control's width; only ArePanelsShown does that.
		/// </summary>
		public ZalsaNia.Kernel.WX.Controls.Panels PanelsCustom;
		private ZalsaNia.Kernel.WX.Controls.Label labelTree;
		private ZalsaNia.Kernel.WX.Controls.TreeView treeViewTree;
		private ZalsaNia.Kernel.WX.Controls.OrderedListBox orderedListBoxFirstList;
		private ZalsaNia.Kernel.WX.Controls.OrderedListBox orderedListBoxSecondList;
		private ZalsaNia.Kernel.WX.Controls.ArrowIcons arrowIconsFirstList;
		private ZalsaNia.Kernel.WX.Controls.Label labelSecondList;
		private ZalsaNia.Kernel.WX.Controls.Label labelFirstList;
		private ZalsaNia.Kernel.WX.Controls.ArrowIcons arrowIconsSecondList;
		private ZalsaNia.Kernel.WX.Controls.Label labelPanelsCustom;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TreeDistributor));
			this.labelTree = new ZalsaNia.Kernel.WX.Controls.Label();
			this.PanelsCustom = new ZalsaNia.Kernel.WX.Controls.Panels();
			this.treeViewTree = new ZalsaNia.Kernel.WX.Controls.TreeView();
			this.orderedListBoxFirstList = new ZalsaNia.Kernel.WX.Controls.OrderedListBox();
			this.orderedListBoxSecondList = new ZalsaNia.Kernel.WX.Controls.OrderedListBox();
			this.arrowIconsFirstList = new ZalsaNia.Kernel.WX.Controls.ArrowIcons();
			this.labelSecondList = new ZalsaNia.Kernel.WX.Controls.Label();
			this.labelFirstList = new ZalsaNia.Kernel.WX.Controls.Label();
			this.arrowIconsSecondList = new ZalsaNia.Kernel.WX.Controls.ArrowIcons();
			this.labelPanelsCustom = new ZalsaNia.Kernel.WX.Controls.Label();
			this.SuspendLayout();
			// 
			// labelTree
			// 
			resources.ApplyResources(this.labelTree, "labelTree");
			this.labelTree.Name = "labelTree";
			this.labelTree.TabIndex = 1;
			this.labelTree.UseMnemonic = false;
			// 
			// PanelsCustom
			// 
			this.PanelsCustom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.PanelsCustom, "PanelsCustom");
			this.PanelsCustom.Name = "PanelsCustom";
			this.PanelsCustom.SelectedIndex = 0;
			this.PanelsCustom.TabIndex = 8;
			this.PanelsCustom.TabStop = false;
			// 
			// treeViewTree
			// 
			this.treeViewTree.AllowsMultipleSelections = true;
			resources.ApplyResources(this.treeViewTree, "treeViewTree");
			this.treeViewTree.Name = "treeViewTree";
			this.treeViewTree.TabIndex = 2;
			this.treeViewTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewTree_AfterSelect);
			// 
			// orderedListBoxFirstList
			// 
			resources.ApplyResources(this.orderedListBoxFirstList, "orderedListBoxFirstList");
			this.orderedListBoxFirstList.Name = "orderedListBoxFirstList";
			this.orderedListBoxFirstList.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.orderedListBoxFirstList.TabIndex = 4;
			this.orderedListBoxFirstList.SelectedIndexChanged += new System.EventHandler(this.orderedListBoxFirstList_SelectedIndexChanged);
			this.orderedListBoxFirstList.IconClick += new ZalsaNia.Kernel.WX.Controls.OrderedListBoxIconClickEventHandler(this.orderedListBoxFirstList_OrderIconClick);
			// 
			// orderedListBoxSecondList
			// 
			resources.ApplyResources(this.orderedListBoxSecondList, "orderedListBoxSecondList");
			this.orderedListBoxSecondList.Name = "orderedListBoxSecondList";
			this.orderedListBoxSecondList.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.orderedListBoxSecondList.TabIndex = 5;
			this.orderedListBoxSecondList.SelectedIndexChanged += new System.EventHandler(this.orderedListBoxSecondList_SelectedIndexChanged);
			this.orderedListBoxSecondList.IconClick += new ZalsaNia.Kernel.WX.Controls.OrderedListBoxIconClickEventHandler(this.orderedListBoxSecondList_OrderIconClick);
			// 
			// arrowIconsFirstList
			// 
			resources.ApplyResources(this.arrowIconsFirstList, "arrowIconsFirstList");
			this.arrowIconsFirstList.Name = "arrowIconsFirstList";
			this.arrowIconsFirstList.SelectionMode = System.Windows.Forms.SelectionMode.None;
			this.arrowIconsFirstList.TabIndex = 3;
			this.arrowIconsFirstList.FirstArrowClicked += new System.EventHandler(this.arrowIconsFirstList_FirstArrowClicked);
			this.arrowIconsFirstList.SecondArrowClicked += new System.EventHandler(this.arrowIconsFirstList_SecondArrowClicked);
			// 
			// labelSecondList
			// 
			resources.ApplyResources(this.labelSecondList, "labelSecondList");
			this.labelSecondList.Name = "labelSecondList";
			this.labelSecondList.TabIndex = 7;
			this.labelSecondList.UseMnemonic = false;
			// 
			// labelFirstList
			// 
			resources.ApplyResources(this.labelFirstList, "labelFirstList");
			this.labelFirstList.Name = "labelFirstList";
			this.labelFirstList.TabIndex = 6;
			this.labelFirstList.UseMnemonic = false;
			// 
			// arrowIconsSecondList
			// 
			resources.ApplyResources(this.arrowIconsSecondList, "arrowIconsSecondList");
			this.arrowIconsSecondList.Name = "arrowIconsSecondList";
			this.arrowIconsSecondList.SelectionMode = System.Windows.Forms.SelectionMode.None;
			this.arrowIconsSecondList.TabIndex = 3;
			this.arrowIconsSecondList.FirstArrowClicked += new System.EventHandler(this.arrowIconsSecondList_FirstArrowClicked);
			this.arrowIconsSecondList.SecondArrowClicked += new System.EventHandler(this.arrowIconsSecondList_SecondArrowClicked);
			// 
			// labelPanelsCustom
			// 
			this.labelPanelsCustom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(this.labelPanelsCustom, "labelPanelsCustom");
			this.labelPanelsCustom.Name = "labelPanelsCustom";
			this.labelPanelsCustom.TabIndex = 9;
			this.labelPanelsCustom.UseMnemonic = false;
			// 
			// TreeDistributor
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.labelPanelsCustom);
			this.Controls.Add(this.labelTree);
			this.Controls.Add(this.PanelsCustom);
			this.Controls.Add(this.treeViewTree);
			this.Controls.Add(this.orderedListBoxFirstList);
			this.Controls.Add(this.orderedListBoxSecondList);
			this.Controls.Add(this.arrowIconsFirstList);
			this.Controls.Add(this.labelSecondList);
			this.Controls.Add(this.labelFirstList);
			this.Controls.Add(this.arrowIconsSecondList);
			this.Name = "TreeDistributor";
			this.ResumeLayout(false);
		}
	}
}
