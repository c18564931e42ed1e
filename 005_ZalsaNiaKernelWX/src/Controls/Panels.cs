using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using ZalsaNia.Kernel.TX;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// A container for a number of <see cref="PanelsItem"/>.
	/// All child <see cref="PanelsItem"/> will be positioned exactly on top
	/// of <see cref="Panels"/>, but only one at a time will be visible. 
	/// You can easily choose the visible panel by setting inder of 
	/// <see cref="SelectedIndex"/>.
	/// The advantage when using <see cref="Panels"/>, is that it 
	/// partially supports panels in a container mode, at design time.
	/// <para>Example:<code>
	/// Panels panels1 = new Panels();
	/// p /* new group box*/= new GroupBox();
	/// colorAreaRenderer1 /* new color area renderer*/ = new ColorAreaRenderer();
	/// p.Controls.Add(colorAreaRenderer1);
	/// panel1 /* new panel item */ = new PanelsItem();
	/// panels1 /* Panels */.PanelsItems.Add(panel1);
	/// this /* container control */.Controls.Add(panels1);
	/// </code></para>
	/// </summary>
	[Designer(typeof(PanelsDesigner))]
	[ToolboxBitmap(typeof(Panel))]
	[ToolboxItem(true)]
	public sealed class Panels : UserControl
	{
		/// <summary>
		/// This event is raised when the selected panel has changed.
		/// </summary>
		[Category("ZalsaNia")]
        [Description("This event is raised when the selected panel has changed.")]
        public event EventHandler SelectedPanelChanged;

		/// <summary>
		/// Constructor
		/// </summary>
		public Panels()
		{
            // The list holds this control as owner so that removing the selected item can move the
            // selection.
            panelsItems = new PanelsItemList(this);
			TabStop = false;
		}

		/// <summary>
		/// Gets or sets the back color of the control.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color BackColor
		{
			set
			{
				base.BackColor = value;
			}
			get
			{
				return base.BackColor;
			}
		}

		/// <summary>
		/// Gets or sets the foregroud color of the control.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color ForeColor
		{
			set
			{
				base.ForeColor = value;
			}
			get
			{
				return base.ForeColor;
			}
		}

		/// <summary>
		/// Gets or sets the selected panel index.
		/// </summary>
		[Category("ZalsaNia")]
        [Description("Gets or sets the selected panel index.")]
        [DefaultValue(-1)]
        public int SelectedIndex
		{
			set
			{
				// Assigning the current index returns early, so no layout work is done and
				// SelectedPanelChanged is not raised.
				if (selectedIndex == value) return;
				// The index is stored before SelectedPanel is read, since that property is derived
				// from it. Any value is accepted; with 3 items, -1 or 3 yields no panel, so no
				// layout changes, but the event is still raised.
				selectedIndex = value;
				PanelsItem panel = SelectedPanel;
				if (panel != null)
				{
					// Set panel visible
					SuspendLayout();
					// Only the selected item fills the container; the others are undocked below,
					// and BringToFront puts this one on top.
					panel.Dock = DockStyle.Fill;
					panel.SuspendLayout(); 

					// Controls are shown before focus is chosen, because a control that is not
					// visible reports CanFocus as false.
					panel.Controls.ShowControls();
					panel.FocusFirstTabIndex();

					ResumeLayout(true);
					panel.ResumeLayout(true);
					panel.BringToFront();

					// Set all other panels hidden
					foreach(PanelsItem items in panelsItems)
					{
						if (panel != items)
						{
							// Other items keep their Visible state; they are only undocked, so the
							// front item covers them.
							items.Dock = DockStyle.None;
						}
					}		
						
					// Without a selection service the page still changes, but the designer
					// selection stays as it was.
					if (DesignMode)
					{
						// We need to set selection to this panel
						ISelectionService selectionService = (ISelectionService)GetService(typeof(ISelectionService));
						System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
						arrayList.Add(panel);
						if (selectionService != null)
							selectionService.SetSelectedComponents(arrayList);
					}
				}

				// Raised for every changed index, including one that maps to no panel.
				OnSelectedPanelChanged();
			}
			get
			{
				return selectedIndex;
			}
		}
		private int selectedIndex = -1;


		/// <summary>
		/// Gets or sets the current selected panel.
		/// </summary>
		[Category("ZalsaNia")]
        [Description("Gets or sets the current selected panel.")]
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PanelsItem SelectedPanel
		{
			set
			{
				// An item not in the list gives -1, which clears the index without changing
				// layout.
				SelectedIndex = panelsItems.IndexOf(value);
			}
			get
			{
				// An out-of-range index, including the default -1, yields null instead of
				// throwing.
				if (selectedIndex < 0 || selectedIndex >= panelsItems.Count) return null;
				return panelsItems[selectedIndex];
			}
		}

		/// <summary>
		/// Gets the list of panels items.
		/// </summary>
		[Category("ZalsaNia")]
        [Description("Gets the list of panels items.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PanelsItemList PanelsItems { get { return panelsItems; } }

		/// <summary>
		/// Rectangle of the index label last painted by PanelsItemDesigner; clicks and hit tests
		/// inside it cycle the pages at design time.
		/// </summary>
		internal RectangleF DesignArea
		{
			set { designArea = value; }
			get { return designArea; }
		}

		private void OnSelectedPanelChanged()  
		{
			if (SelectedPanelChanged != null) SelectedPanelChanged(this, EventArgs.Empty);
		}
		
		private RectangleF designArea;		// Numbers rectangle in design mode 
		
		private PanelsItemList panelsItems;	// List of panels  

		
	}

	/// <summary>
	/// Class to control the appearance of a panel in design mode.
	/// </summary>
	class PanelsDesigner : ParentControlDesigner
	{
		private Panels panel;

		/// <summary>
		/// Overriden.
		/// </summary>
		/// <param name="component"></param>
		public override void Initialize(IComponent component)
		{
			// Each item present at this point is registered as a designable child named
			// "panelItem", so its contents can be edited in place.
			base.Initialize(component);
			panel = (component as Panels);
			foreach(PanelsItem item in panel.PanelsItems)
			{
				EnableDesignMode(item, "panelItem");
			}
		}

		/// <summary>
		/// Returns a collection of all associated controls that are considered
		/// a part of this parent control.
		/// </summary>
		public override System.Collections.ICollection AssociatedComponents
		{
			get
			{
				// Reporting the items as associated makes copy and delete of the container include
				// its pages.
				return panel.PanelsItems; 
			}
		}

		/// <summary>
		/// Determines whether this parent control can parent
		/// a specific control.
		/// </summary>
		/// <param name="inControl"> From which a control is to be tested.</param>
		/// <returns> True if controls can host the other.</returns>
		public override bool CanParent(System.Windows.Forms.Control inControl)
		{
			// Only PanelsItem controls may be dropped directly; other controls have to go onto a
			// page.
			return (inControl is PanelsItem);
		}
	
		/// <summary>
		/// Determines whether this parent control can parent
		/// a specific designer.
		/// </summary>
		/// <param name="inControl"> From which a control is to be tested.</param>
		/// <returns> True if controls can host the other.</returns>
		public override bool CanParent(System.Windows.Forms.Design.ControlDesigner inControl)
		{
			return (inControl is PanelsItemDesigner);
		}

		/// <summary>
		/// Gets a collection of <see cref="System.ComponentModel.Design.DesignerVerb"/> objects
		/// associated with a component.
		/// </summary>
		public override DesignerVerbCollection Verbs
		{
			get
			{
				DesignerVerbCollection designerVerbCollection = new DesignerVerbCollection();
				designerVerbCollection.Add(new DesignerVerb("Add Panel", new EventHandler(handleAddPanel)));
				designerVerbCollection.Add(new DesignerVerb("Show next Panel", new EventHandler(handleNextPanel)));
				designerVerbCollection.Add(new DesignerVerb("Show previous Panel", new EventHandler(handlePrevPanel)));
				return designerVerbCollection;
			}
		}

		
		/// <summary>
		/// Shows the next panel item that is hosted in the panel control.
		/// </summary>
		/// <param name="sender">The designer.</param>
		/// <param name="e">nothing</param>
		private void handleNextPanel(object sender, System.EventArgs e)
		{    
			Panels panels = this.Control as Panels;
			ISelectionService selectionService = (ISelectionService)GetService(typeof(ISelectionService));
			System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
			// Stepping past the last item wraps to 0. With 3 items at index 2 the index becomes 3
			// and then 0, so SelectedPanelChanged is raised twice.
			panels.SelectedIndex++;
			if (panels.SelectedIndex >= panels.PanelsItems.Count)
			{
				panels.SelectedIndex = 0;
			}
			arrayList.Add(panels.SelectedPanel);
			if (selectionService != null)
				selectionService.SetSelectedComponents(arrayList);
		}

		/// <summary>
		/// Shows the previous panel item that is hosted in the panel control.
		/// </summary>
		/// <param name="sender">The designer.</param>
		/// <param name="e">nothing</param>
		private void handlePrevPanel(object sender, System.EventArgs e)
		{    
			Panels panels = this.Control as Panels;
			ISelectionService selectionService = (ISelectionService)GetService(typeof(ISelectionService));
			System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
			// Stepping before the first item wraps to the last. With 3 items, index 0 becomes -1
			// and then 2.
			panels.SelectedIndex--;
			if (panels.SelectedIndex < 0 )
			{
				panels.SelectedIndex = panels.PanelsItems.Count - 1;
			}
			arrayList.Add(panels.SelectedPanel);
			if (selectionService != null)
				selectionService.SetSelectedComponents(arrayList);
		}

		/// <summary>
		/// Adds a new panel item.
		/// </summary>
		/// <param name="sender">The designer.</param>
		/// <param name="e">nothing</param>
		private void handleAddPanel(object sender, System.EventArgs e)
		{    
			Panels panels = this.Control as Panels;
			IDesignerHost designerHost = (IDesignerHost)GetService(typeof(IDesignerHost));
			IComponentChangeService changeService = (IComponentChangeService)GetService(typeof(IComponentChangeService ));
			// The whole change runs in one designer transaction, so it undoes as a single step.
			DesignerTransaction tran = designerHost.CreateTransaction("Add Panel");
			// Creating through the host registers the item with the designer, so it gets a name
			// and is serialized.
			PanelsItem newItem = (PanelsItem)designerHost.CreateComponent(typeof(PanelsItem));
			// Changing and Changed notifications tell the designer the container was modified, so
			// PanelsItems, serialized as content, is written again.
			if( changeService != null )
				changeService.OnComponentChanging(panels, null);
			(panels).PanelsItems.Add(newItem);
			(panels).SelectedIndex = (panels).PanelsItems.Count - 1;
			(panels).Refresh();
			if( changeService != null )
				changeService.OnComponentChanged(panels, null, null, null);
			tran.Commit();
		}
	}

	/// <summary>
	/// A collection of panels items in a <see cref="Panels"/> container control. 
	/// </summary>
	public class PanelsItemList : System.Collections.CollectionBase
	{ 
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="inOwner">The owner <see cref="Panels"/> control.</param>
		public PanelsItemList(Panels inOwner)
		{ 
			// OnRemoveComplete reads Owner, so removing items needs the owner passed here.
			Owner = inOwner; 
		}

		/// <summary>
		/// Gets or sets the panels items with index <c>nIndex</c>.
		/// </summary>
		public PanelsItem this[int nIndex] 
		{ 
			get { return List[nIndex] as PanelsItem; } 
			set { List[nIndex] = value;} 
		} 

		/// <summary>
		/// Adds a <see cref="PanelsItem"/>
		/// </summary>
		/// <param name="inItem">The item to add.</param>
		public void Add(PanelsItem inItem)
		{ 
			List.Add(inItem); 
		}

		/// <summary>
		/// Adds a range of <see cref="PanelsItem"/>
		/// </summary>
		/// <param name="inItems">The items to add.</param>
		public void AddRange(PanelsItem[] inItems)
		{   
			foreach (PanelsItem item in inItems) 
				List.Add(item); 
		}

		/// <summary>
		/// Returns the index of a specific.
		/// </summary>
		/// <param name="inItem">The panel.</param>
		/// <returns></returns>
		public int IndexOf(PanelsItem inItem)
		{
			// Items are compared by reference, so only the same instance is found.
			for (int index=0; index < List.Count; index++)
			{
				if (List[index] == inItem) 
					return index;
			}

			return -1;
		}

		/// <summary>
		/// Inserts a <see cref="PanelsItem"/>
		/// </summary>
		/// <param name="index">Index to insert at.</param>
		/// <param name="value">The panel.</param>
		public void Insert(int index, PanelsItem value)
		{ 
			List.Insert(index, value); 
		}

		/// <summary>
		/// Removes a panel.
		/// </summary>
		/// <param name="value">The panel to remove.</param>
		public void Remove(PanelsItem value)
		{ 
			List.Remove(value); 
		}

		/// <summary>
		/// Determines whether a control is contained in collection.
		/// </summary>
		/// <param name="value">The control to fint.</param>
		/// <returns>True if contains the <paramref name="value"/></returns>
		public bool Contains(PanelsItem value)
		{ 
			return List.Contains(value); 
		}

		/// <summary>
		/// Overriden.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index, value);
		}


		/// <summary>
		/// Overriden.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete (index, value);

			// After the selected item is removed, the index stays if a later item now occupies it,
			// otherwise it moves to the new last item. With 3 items and index 2 removed, the
			// selection becomes 1; removing the only item gives -1. Removing an item before the
			// selected one does not shift SelectedIndex.
			if (Owner.SelectedIndex == index)
			{
				if (index < InnerList.Count)
				{
					Owner.SelectedIndex = index;
				}
				else
					Owner.SelectedIndex = InnerList.Count - 1;
			}
		}
		
		private Panels Owner;		// Containing owner
	}

	/// <summary>
	/// Represents a panel that can be hosted by the panel containers (<see cref="Panels"/>)
	/// </summary>
	[ToolboxItem(false)]
	[Designer(typeof(PanelsItemDesigner))]
	public class PanelsItem : ZalsaNia.Kernel.WX.EnhancedContainers.EnhancedContainer
	{
		/// <summary>
		/// Standard constructor.
		/// </summary>
		public PanelsItem()
		{
			// The click handler acts only at design time, to cycle pages through the number label.
			TabStop = false;
			Click += new EventHandler(PanelsItem_Click);
		}
		
		/// <summary>
		/// Gets or sets the back color.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color BackColor
		{
			set
			{
				base.BackColor = value;
			}
			get
			{
				return base.BackColor;
			}
		}

		/// <summary>
		/// Gets or sets the foregroud color.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color ForeColor
		{
			set
			{
				base.ForeColor = value;
			}
			get
			{
				return base.ForeColor;
			}
		}

		/// <summary>
		/// Overriden.
		/// Creates a delayed collection of controls.
		/// </summary>
		/// <returns><see cref="DelayedControlCollection"/></returns>
		protected override Control.ControlCollection CreateControlsInstance()
		{
			// Child controls are held in a DelayedControlCollection; the Controls property below
			// returns it typed so ShowControls can be called.
			return new DelayedControlCollection(this, true);
		}

		/// <summary>
		/// The internal collection of controlls.
		/// </summary>
		internal new DelayedControlCollection Controls { get { return (DelayedControlCollection)base.Controls; } }

		/// <summary>
		/// Focus the first tab index.
		/// </summary>
		public void FocusFirstTabIndex()
		{
			// Picks the focusable direct child with the lowest TabIndex; on a tie the first in
			// collection order wins. Nested controls are not searched. With none, the item itself
			// takes focus.
			Control focusControl = null;
			
			foreach (Control control in Controls)
			{
				if (control.CanFocus)
				{
					if (focusControl == null || control.TabIndex < focusControl.TabIndex)
						focusControl = control;
				}
			}

			if (focusControl != null)
				focusControl.Focus();
			else
				this.Focus();
		}

		private void PanelsItem_Click(object sender, EventArgs e)
		{

			if (DesignMode)
			{
				// The parent has to be a Panels, otherwise the cast throws. Only clicks inside the
				// label rectangle count, and the index wraps to 0 past the last item.
				if (((Panels)Parent).DesignArea.Contains(PointToClient(Control.MousePosition)))
				{
					((Panels)Parent).SelectedIndex++;
					if (((Panels)Parent).SelectedIndex >= ((Panels)Parent).PanelsItems.Count)
					{
						((Panels)Parent).SelectedIndex = 0;
					}
				}
			}
		}

		/// <summary>
		/// Overriden.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnIsShownChanged(EventArgs e)
		{
			base.OnIsShownChanged (e);
			// Controls are shown whenever the item becomes shown, not only when it is selected
			// through SelectedIndex.
			if(IsShown) Controls.ShowControls();
		}

		/// <summary>
		/// Overriden.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged (e);
		}

	}

	/// <summary>
	/// Designer for the <see cref="PanelsItem"/> class.
	/// </summary>
	class PanelsItemDesigner : ParentControlDesigner
	{
		/// <summary>
		/// Overriden.
		/// </summary>
		/// <param name="inParent"></param>
		/// <returns></returns>
		public override bool CanBeParentedTo(System.ComponentModel.Design.IDesigner inParent)
		{
			// A page can only be placed inside a Panels container.
			if (inParent is PanelsDesigner)
				return true;
			
			return false;
		}

		/// <summary>
		/// Gets a collection of <see cref="System.ComponentModel.Design.DesignerVerb"/> objects
		/// associated with a component.
		/// </summary>
		public override DesignerVerbCollection Verbs
		{
			get
			{
				DesignerVerbCollection designerVerbCollection = new DesignerVerbCollection();
				designerVerbCollection.Add(new DesignerVerb("Remove Panel", new EventHandler(handleRemovePanel)));
				designerVerbCollection.Add(new DesignerVerb("Show next Panel", new EventHandler(handleNextPanel)));
				designerVerbCollection.Add(new DesignerVerb("Show previous Panel", new EventHandler(handlePrevPanel)));
				designerVerbCollection.Add(new DesignerVerb("Add Panel", new EventHandler(handleAddPanel)));
				return designerVerbCollection;
			}
		}


		/// <summary>
		/// Removes the panel from the controll.
		/// </summary>
		/// <param name="sender">The designer.</param>
		/// <param name="e">nothing</param>
		private void handleRemovePanel(object sender, System.EventArgs e)
		{    
			PanelsItem item = this.Control as PanelsItem;
			
			IDesignerHost designerHost = (IDesignerHost)GetService(typeof(IDesignerHost));
			IComponentChangeService changeService = (IComponentChangeService)GetService(typeof(IComponentChangeService ));
		
			DesignerTransaction tran = designerHost.CreateTransaction("Remove Panel");
			// Inside Panels, the item leaves both the list and the control collection before the
			// host destroys it, so nothing serialized still refers to it. Removal from the list
			// may also move the selection.
			if (item.Parent is Panels)
			{
				Panels panels = item.Parent as Panels;

				if( changeService != null )
					changeService.OnComponentChanging(item, null);

				panels.PanelsItems.Remove(item);
				panels.Controls.Remove(item);

				if( changeService != null )
					changeService.OnComponentChanged(panels, null, null, null);

				designerHost.DestroyComponent(item);
				tran.Commit();
			}
			else
			{ // panel
				if( changeService != null )
					changeService.OnComponentChanging(item, null);

				item.Dispose();

				if( changeService != null )
					changeService.OnComponentChanged(item, null, null, null);
				tran.Commit();
			}
		}


		/// <summary>
		/// Shows the next panel item that is hosted in the panel control.
		/// </summary>
		/// <param name="sender">The designer.</param>
		/// <param name="e">nothing</param>
		private void handleNextPanel(object sender, System.EventArgs e)
		{    
			PanelsItem item = this.Control as PanelsItem;
			Panels panels = item.Parent as Panels;
			ISelectionService selectionService = (ISelectionService)GetService(typeof(ISelectionService));
			System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
			panels.SelectedIndex++;
			if (panels.SelectedIndex >= panels.PanelsItems.Count)
			{
				panels.SelectedIndex = 0;
			}
			arrayList.Add(panels.SelectedPanel);
			if (selectionService != null)
				selectionService.SetSelectedComponents(arrayList);
		}

		/// <summary>
		/// Shows the previous panel item that is hosted in the panel control.
		/// </summary>
		/// <param name="sender">The designer.</param>
		/// <param name="e">nothing</param>
		private void handlePrevPanel(object sender, System.EventArgs e)
		{    
			PanelsItem item = this.Control as PanelsItem;
			Panels panels = item.Parent as Panels;
			ISelectionService selectionService = (ISelectionService)GetService(typeof(ISelectionService));
			System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
			panels.SelectedIndex--;
			if (panels.SelectedIndex < 0 )
			{
				panels.SelectedIndex = panels.PanelsItems.Count - 1;
			}
			arrayList.Add(panels.SelectedPanel);
			if (selectionService != null)
				selectionService.SetSelectedComponents(arrayList);
		}

		/// <summary>
		/// Adds a new panel item.
		/// </summary>
		/// <param name="sender">The designer.</param>
		/// <param name="e">nothing</param>
		private void handleAddPanel(object sender, System.EventArgs e)
		{    
			PanelsItem item = this.Control as PanelsItem;
			Panels panels = item.Parent as Panels;
			IDesignerHost designerHost = (IDesignerHost)GetService(typeof(IDesignerHost));
			IComponentChangeService changeService = (IComponentChangeService)GetService(typeof(IComponentChangeService ));
			DesignerTransaction tran = designerHost.CreateTransaction("Add Panel");
			PanelsItem newItem = (PanelsItem)designerHost.CreateComponent(typeof(PanelsItem));
			if( changeService != null )
				changeService.OnComponentChanging(panels, null);
			(panels).PanelsItems.Add(newItem);
			(panels).Controls.Add(newItem);
			(panels).SelectedIndex = (panels).PanelsItems.Count - 1;
			(panels).Refresh();
			if( changeService != null )
				changeService.OnComponentChanged(panels, null, null, null);
			tran.Commit();
		}

		/// <summary>
		/// Overridden. Paints the number area on the panel.
		/// </summary>
		/// <param name="pe"></param>
		protected override void OnPaintAdornments(PaintEventArgs pe)
		{
			base.OnPaintAdornments (pe);

			PanelsItem panel = Control as PanelsItem;
			if (panel != null)
			{

				(panel.Parent as Panels).DesignArea = RectangleF.Empty;
				// The label is the item's zero-based position in PanelsItems, or -1 if it is not
				// listed.
				string text = (panel.Parent as Panels).PanelsItems.IndexOf(panel).ToString();


				System.Drawing.Font font = new System.Drawing.Font("Arial", 12);
				
				// The label is measured on one line within 200 by 30. The box starts at (8,8) and
				// is 4 larger than the text drawn at (10,10); text of 12 by 19 gives a box at 8,8
				// sized 16 by 23.
				SizeF size = new SizeF(200, 30);
				StringFormat format = new StringFormat();
				format.FormatFlags = StringFormatFlags.NoWrap; 

				int clipchars;
				int nLines;

				RectangleF rect = new RectangleF();

				// Draws in design mode, in a white rectangle the number of the panel.
				SizeF boundsize = pe.Graphics.MeasureString(text, font, size, format, out clipchars, out nLines);
				rect.X = 8;
				rect.Y = 8;
				rect.Height = boundsize.Height + 4;
				rect.Width = boundsize.Width + 4;

				(panel.Parent as Panels).DesignArea = rect;
				pe.Graphics.FillRectangle(ZalsaNia.Kernel.WX.Drawing.Brushes.White, rect);
				pe.Graphics.DrawString(text, font, ZalsaNia.Kernel.WX.Drawing.Brushes.Black, new PointF(10, 10),format); 
			}
		}

		/// <summary>
		/// The point arrives in screen coordinates, hence PointToClient. Returning true inside the
		/// label lets the click reach the control, so PanelsItem_Click can cycle pages; elsewhere
		/// the designer keeps the mouse.
		/// </summary>
		protected override bool GetHitTest(System.Drawing.Point point)
		{
			PanelsItem panel = Control as PanelsItem;
			if (panel != null)
			{
				if (((panel.Parent as Panels).DesignArea.Contains(panel.PointToClient(point))))
				{
					return true; 
				}
			}
			return false;
		}
	}
}
