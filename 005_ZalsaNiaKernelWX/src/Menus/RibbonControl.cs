using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.WX.ToolStrips;

using MenuStrip = ZalsaNia.Kernel.WX.ToolStrips.MenuStrip;
using ToolStrip = ZalsaNia.Kernel.WX.ToolStrips.ToolStrip;

namespace ZalsaNia.Kernel.WX.Menus
{
	/// <summary>
	/// The ribbon of the application window: the menu strip of the active menu, one tab a displayed context, and the
	/// tool strip of the active context.
	/// </summary>
	public sealed class RibbonControl : UserControl
	{
		#region Fields

		private readonly MenuStrip menuStrip = new MenuStrip();
		private readonly System.Windows.Forms.TabControl contextTabs = new System.Windows.Forms.TabControl();
		private readonly ToolStrip toolStrip = new ToolStrip();
		private readonly List<ContextMenuItem> displayedContexts = new List<ContextMenuItem>();
		private Menu menu;
		private bool hideContextMenuItem;
		private bool isUpdating;

		#endregion Fields

		#region Constructors

		public RibbonControl()
		{
			SuspendLayout();
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;

			toolStrip.Dock = DockStyle.Top;
			toolStrip.GripStyle = ToolStripGripStyle.Hidden;
			contextTabs.Dock = DockStyle.Top;
			contextTabs.Height = contextTabs.ItemSize.Height + 2;
			contextTabs.SelectedIndexChanged += contextTabs_SelectedIndexChanged;
			menuStrip.Dock = DockStyle.Top;

			Controls.Add(toolStrip);
			Controls.Add(contextTabs);
			Controls.Add(menuStrip);
			ResumeLayout(false);
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets or sets the menu shown.
		/// </summary>
		public Menu Menu
		{
			get { return menu; }
			set
			{
				if (menu == value)
					return;

				menu = value;
				UpdateMenu();
			}
		}

		/// <summary>
		/// Gets or sets whether the context tabs are hidden, for documents without contexts.
		/// </summary>
		public bool HideContextMenuItem
		{
			get { return hideContextMenuItem; }
			set
			{
				hideContextMenuItem = value;
				contextTabs.Visible = !value && displayedContexts.Count != 0;
			}
		}

		/// <summary>
		/// Gets or sets the key of the active context ("Resource.$Text").
		/// </summary>
		internal string ActiveContextKey
		{
			get
			{
				ContextMenuItem lContext = ActiveContext;
				return lContext == null ? null : lContext.Key;
			}
			set
			{
				if (menu == null || string.IsNullOrEmpty(value))
					return;

				ContextMenuItem lContext = menu.SearchContext(value);
				int lIndex = lContext == null ? -1 : displayedContexts.IndexOf(lContext);
				if (lIndex != -1)
					contextTabs.SelectedIndex = lIndex;
			}
		}

		/// <summary>
		/// Gets or sets the key of the active sub-context, kept for the document window that set it.
		/// </summary>
		internal string ActiveSubContextKey { get; set; }

		private ContextMenuItem ActiveContext
		{
			get
			{
				int lIndex = contextTabs.SelectedIndex;
				return lIndex < 0 || lIndex >= displayedContexts.Count ? null : displayedContexts[lIndex];
			}
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Shows the contexts of inContextGroup.
		/// </summary>
		public void ActivateContextGroup(ContextGroup inContextGroup)
		{
			ContextGroupsMenuItem lGroups = menu == null ? null : menu.ContextGroupsMenuItem;
			if (lGroups != null && lGroups.ActiveContextGroup != inContextGroup)
			{
				lGroups.ActiveContextGroup = inContextGroup;
				UpdateMenu();
			}
		}

		/// <summary>
		/// Adds a context of the user, named inName, holding the commands listed in inContexts.
		/// </summary>
		public void AddUserContext(string inName, string inContexts)
		{
			if (menu == null)
				return;

			ContextMenuItem lContext = new ContextMenuItem();
			lContext.IsCustom = true;
			lContext.TextKey = inName;
			lContext.TooltipTextKey = inContexts;
			menu.ContextMenuItems.Add(lContext);
			UpdateMenu();
			contextTabs.SelectedIndex = displayedContexts.IndexOf(lContext);
		}

		/// <summary>
		/// Builds the strips again from the menu.
		/// </summary>
		public void UpdateMenu()
		{
			isUpdating = true;
			try
			{
				displayedContexts.Clear();
				contextTabs.TabPages.Clear();

				if (menu == null)
				{
					menuStrip.UpdateFromMenuItems(null);
					toolStrip.UpdateFromMenuItems(null, true);
					return;
				}

				foreach (BaseContextMenuItem lItem in menu.DisplayedContextMenuItems)
				{
					ContextMenuItem lContext = lItem as ContextMenuItem;
					if (lContext == null)
						continue;

					displayedContexts.Add(lContext);
					contextTabs.TabPages.Add(lContext.Text);
				}

				int lActive = menu.ActiveContextIndex;
				if (lActive >= 0 && lActive < contextTabs.TabCount)
					contextTabs.SelectedIndex = lActive;
				contextTabs.Visible = !hideContextMenuItem && displayedContexts.Count != 0;
			}
			finally
			{
				isUpdating = false;
			}

			UpdateCurrentContext();
		}

		/// <summary>
		/// Fills the strips with the items of the menu and of its active context.
		/// </summary>
		public void UpdateCurrentContext()
		{
			if (menu == null)
				return;

			MenuItemList lMenuItems = (MenuItemList)menu.SystemMenuStripItems.Clone();
			MenuItemList lToolItems = (MenuItemList)menu.SystemToolStripItems.Clone();
			ContextMenuItem lContext = ActiveContext;

			if (lContext != null)
			{
				if (lContext.MenuStripItems != null)
					lMenuItems.AddRange((MenuItemList)lContext.MenuStripItems.Clone());
				if (lContext.ToolStripItems != null)
					lToolItems.AddRange((MenuItemList)lContext.ToolStripItems.Clone());
			}

			lMenuItems.AddRange((MenuItemList)menu.HelpMenuItems.Clone());
			menuStrip.UpdateFromMenuItems(lMenuItems);
			toolStrip.UpdateFromMenuItems(lToolItems, true);
		}

		/// <summary>
		/// Lays the strips out again, after a change of theme or of image size.
		/// </summary>
		public void Recalculate(bool inUpdatesMenu)
		{
			if (inUpdatesMenu)
				UpdateMenu();

			PerformLayout();
			Invalidate(true);
		}

		private void contextTabs_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (isUpdating || menu == null)
				return;

			menu.ActiveContextIndex = contextTabs.SelectedIndex;
			UpdateCurrentContext();
		}

		#endregion Methods
	}
}
