using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Drawing.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.WX.ToolStrips;
using ZalsaNia.Kernel.WX.Drawing;
using Color = System.Drawing.Color;
using Icon = System.Drawing.Icon;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// A control that display a list of icons horizontally or vertically in a compact form
	/// Icons can be selected
	/// </summary>
	[ToolboxBitmap(typeof(System.Windows.Forms.RadioButton)),ToolboxItem(true),Designer(typeof(IconsBarDesigner))]
	public class IconsBar : RequirableEditingControl<int>, IPresettableControl, IControl, IContextMenuControl, ITemplatableControl, IValueProviderEditingControl
	{
		private SX.Drawing.BitmapSize bitmapSize;
		private int bitmapsMargin = 3;
		private bool showsText = false;
		private SelectionMode selectionMode = SelectionMode.One;
		/// <summary>
		/// The event that is raised when the SelectedIndex property has changed
		/// </summary>
		[Category("ZalsaNia"),Description("This event is raised when the SelectedIndex property has changed.")]
		public event EventHandler SelectedIndexChanged;
		internal event EventHandler Recalculated;
		private IconsBarLayoutStyle layoutStyle = IconsBarLayoutStyle.Horizontal;
		private IconsBarItemList items;
		private IconsBarItemList selectedItems;
		private IconsBarIndexList selectedIndices;
		private IconsBarItem hoveredItem = null;
		private ToolTip toolTip;
		private System.Windows.Forms.Timer toolTipTimer;
		private IconsBarItem toolTipHoveredItem;

		private bool isInContextMenu;
		private bool isShownInContextMenu;
		private Control templateControl;
		private IconsBarItem itemBeingRemoved;
		private bool showsOverflowButton = false;
		private IconsBar overflowIconsBar;
		private ToolStrips.ContextMenuStrip overflowMenu;
		private bool hoversOverflowButton = false;
		private bool hasStartPageColor = false;

		private bool presetsValue=true;

		/// <summary>
		/// Constructor
		/// </summary>
		public IconsBar()
		{
			RequiresValue=false;
			bitmapSize=ToolStrips.ToolStrip.DefaultImageSize.GetBitmapSize();
		}

		/// <summary>
		/// Set and gets the backcolor
		/// </summary>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color BackColor
		{
			get {return base.BackColor;}
			set {base.BackColor=value;}
		}

		/// <summary>
		/// Set and gets the forecolor
		/// </summary>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color ForeColor
		{
			get {return base.ForeColor;}
			set {base.ForeColor=value;}
		}

		/// <summary>
		/// The orientation of the control (Horizontal/Vertical)
		/// </summary>
		[Category("ZalsaNia"),Description("Gets or sets the layout style."),DefaultValue(IconsBarLayoutStyle.Horizontal)]
		public IconsBarLayoutStyle LayoutStyle
		{
			get {return layoutStyle;}
			set {
				if (layoutStyle == value)
					return;

				layoutStyle=value;
				Recalculate();
			}
		}

		/// <summary>
		/// Size of the bitmaps
		/// </summary>
		[Category("ZalsaNia"),Description("Gets or sets the bitmap size."),DefaultValue(SX.Drawing.BitmapSize.Size20x20)]
		public virtual SX.Drawing.BitmapSize BitmapSize
		{
			get {return bitmapSize;}
			set {
				if (bitmapSize == value)
					return;

				bitmapSize=value;

				// BitmapSize and ShowsText depend on each other. Text requires 60x60, so any other
				// size turns text off. The equality guards in both setters stop the mutual calls
				// from looping.
				if(bitmapSize != SX.Drawing.BitmapSize.Size60x60)
				{
					if(ShowsText)
					{
						ShowsText=false;
					}
				}

				// Images that came from a resource are dropped so they can be obtained again for
				// the new size. Bitmaps passed in directly are kept.
				foreach(IconsBarItem item in Items)
				{
					if(item.ImageResource!=null)
					{
						item.Image=null;
					}
				}
				Recalculate();
			}
		}

		/// <summary>
		/// Margin around each icon in the bar
		/// </summary>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int BitmapsMargin
		{
			get {return bitmapsMargin;}
			set {
				bitmapsMargin=value;
			}
		}

		/// <summary>
		/// Tells if the text attached to an icon in the collection will be shown at the bottom of the icon
		/// </summary>
		[Category("ZalsaNia"),Description("Tells or sets whether the IconsBarItem.Text is displayed at the bottom of each items."),DefaultValue(false)]
		public bool ShowsText
		{
			get {return showsText;}
			set {
				if (showsText == value)
					return;

				showsText = value;

				// the bitmaps must be 60x60 when showing text
				if(showsText) {
					BitmapSize=SX.Drawing.BitmapSize.Size60x60;
				}

				Recalculate();
			}
		}

		/// <summary>
		/// List of IconsBarItems that compose the IconsBar
		/// </summary>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public IconsBarItemList Items
		{
			get {
				if (items == null) {
					items=new IconsBarItemList(this,true);
					items.Modified+=new EventHandler(items_Modified);
				}
				return items;
			}
		}

		/// <summary>
		/// Method used to handle selections
		/// </summary>
		[Category("ZalsaNia"),Description("Gets or sets the method in which items are selected in the IconsBar."),DefaultValue(SelectionMode.One)]
		public SelectionMode SelectionMode
		{
			get {return selectionMode;}
			set {selectionMode=value;}
		}

		/// <summary>
		/// Gets or sets the index to the selected item
		/// </summary>
		[Category("ZalsaNia"),Description("Gets or sets the index of the selected item."),DefaultValue(-1)]
		public int SelectedIndex
		{
			get {
				if (SelectedItems.Count > 0)
					return Items.IndexOf(SelectedItems[0]);
				else
					return -1;
			}
			set {
				// An index other than -1 must lie within Items; an out-of-range value is rejected
				// by the indexer.
				if (value != -1)
					SelectedItem=Items[value];
				else
					SelectedItem=null;
			}
		}

		/// <summary>
		/// Gets the indices of the selected items
		/// </summary>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IconsBarIndexList SelectedIndices
		{
			get {
				if (selectedIndices == null)
				{
					selectedIndices=new IconsBarIndexList(this);
				}
				return selectedIndices;
			}
		}

		/// <summary>
		/// Gets or sets the selected IconsBarItem
		/// SelectionMode must be set to 'One'
		/// </summary>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IconsBarItem SelectedItem
		{
			get {
				// The selected item is returned only when exactly one item is selected; with
				// several selected it is null.
				if (SelectedItems.Count == 1)
					return SelectedItems[0];
				else
					return null;
			}
			set {
				if (SelectedItem == value)
					return;

				// Handlers on SelectedItems are detached while the list is rebuilt. This keeps the
				// Clear and Add below from each raising SelectedIndexChanged; it is raised once at
				// the end instead.
				RegisterSelectedItemsEvents(false);

				IconsBarItemList removedItems=new IconsBarItemList(this,false);
				removedItems.AddRange(SelectedItems);

				SelectedItems.Clear();

				foreach (IconsBarItem item in removedItems)
				{
					// Both the old and new item bounds are repainted so the selection highlight
					// moves.
					Invalidate(item.Bounds);
				}

				if (value != null)
				{
					SelectedItems.Add(value);
					Invalidate(value.Bounds);
				}

				RegisterSelectedItemsEvents(true);

				OnSelectedIndexChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets the selected IconsBarItems
		/// </summary>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IconsBarItemList SelectedItems
		{
			get {
				if (selectedItems == null)
				{
					selectedItems=new IconsBarItemList(this,false);
					RegisterSelectedItemsEvents(true);
				}
				return selectedItems;
			}
		}

		/// <summary>
		/// The selected index
		/// </summary>
		public override int Value
		{
			get {
				return SelectedIndex;
			}
			set {
				SelectedIndex=value;
			}
		}

		/// <summary>
		/// Tells if the value is required
		/// </summary>
		[DefaultValue(false)]
		public override bool RequiresValue
		{
			get {return base.RequiresValue;}
			set {base.RequiresValue=value;}
		}

		/// <summary>
		/// Returns the size the control will be by default
		/// </summary>
		protected override Size DefaultSize
		{
			// The default size fits one 24-pixel icon plus margins, for example 30x30 at 100%
			// scaling.
			get {return new Size(DpiHelper.MultiplyByScaleFactor(24)+2*BitmapsMargin,DpiHelper.MultiplyByScaleFactor(24)+2*BitmapsMargin);}
		}

		internal IconsBarItem HoveredItem
		{
			get {return hoveredItem;}
		}

		/// <summary>
		/// Throw a NotSupportedException exception
		/// Property is not relevant to IconsBar, use IconsBarItem.ToolTipText
		/// </summary>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string ToolTipText
		{
			get { return null; }
			set { throw new NotSupportedException("ToolTipText property is not relevant to IconsBar, use IconsBarItem.ToolTipText."); }
		}

		/// <summary>
		/// Tells if the control has scrollbars when items are outside the screen
		/// </summary>
		public override bool AutoScroll
		{
			get {return base.AutoScroll;}
			set {
				if (base.AutoScroll == value)
					return;

				base.AutoScroll = value;

				Recalculate();
			}
		}

		/// <summary>
		/// Removed designer visiblility
		/// </summary>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string Prompt
		{
			get {return base.Prompt;}
			set {base.Prompt = value;}
		}

		/// <summary>
		/// Removed designer visiblility
		/// </summary>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal bool HasStartPageColor
		{
			get {return hasStartPageColor;}
			set {hasStartPageColor = value;}
		}

		/// <summary>
		/// Clears the selection
		/// </summary>
		public override void Clear()
		{
			Value=-1;
		}

		/// <summary>
		/// Adds a new image with a text
		/// </summary>
		/// <param name="inBitmap">Bitmap used</param>
		/// <param name="inText">Text displayed with the icon</param>
		/// <returns>The IconsBarItem attached to the icon</returns>
		public IconsBarItem AddIcon(System.Drawing.Bitmap inBitmap,string inText)
		{
			IconsBarItem item=new IconsBarItem(inBitmap,inText);
			Items.Add(item);
			return item;
		}

		/// <summary>
		/// Adds a new image with a text
		/// </summary>
		/// <param name="inIcon">Icon used</param>
		/// <param name="inText">Text displayed with the icon</param>
		/// <returns>The IconsBarItem attached to the icon</returns>
		public IconsBarItem AddIcon(Icon inIcon,string inText)
		{
			return AddIcon(inIcon.ToBitmap(),inText);
		}

		/// <summary>
		/// Adds a new image with a text
		/// </summary>
		/// <param name="inClassType">The class type to extract resources from (icon is extracted from resources)</param>
		/// <param name="inName">The name of the resource used (icon is extracted from resources)</param>
		/// <param name="inText">Text displayed with the icon</param>
		/// <returns>The IconsBarItem attached to the icon</returns>
		public IconsBarItem AddIcon(Type inClassType,string inName,string inText)
		{
			IconsBarItem item=new IconsBarItem();
			item.ImageResource=new IconsBarItem.ImageResourceInfo(inClassType.FullName,inName);
			item.Text=inText;
			Items.Add(item);
			return item;
		}

		/// <summary>
		/// Adds a new separator image
		/// </summary>
		public void AddSeparator()
		{
			// A separator is an item with no bitmap and no text, disabled so it cannot be hovered
			// or clicked.
			IconsBarItem item=AddIcon((System.Drawing.Bitmap)null,null);
			item.Enabled=false;
		}

		/// <summary>
		/// Scales the control
		/// </summary>
		/// <param name="factor">The factor</param>
		/// <param name="specified">The specified</param>
		protected override void ScaleControl(SizeF factor,BoundsSpecified specified)
		{
			// Only the location is scaled; the size always comes from Recalculate, which uses
			// DPI-aware bitmap sizes.
			Location=new Point((int)(Left*factor.Width),(int)(Top*factor.Height));
		}

		/// <summary>
		/// Tells if the children of the control are scaled when changing scale factor
		/// </summary>
		protected override bool ScaleChildren
		{
			get
			{
				return false;
			}
		}

		private void RegisterSelectedItemsEvents(bool inRegister)
		{
			if (inRegister)
			{
				SelectedItems.Clearing+=new EventHandler(SelectedItems_Clearing);
				SelectedItems.Cleared+=new EventHandler(selectedItems_Cleared);
				SelectedItems.Inserted+=new SX.Collections.Generic.ListWithEvents<IconsBarItem>.InsertedEventHandler(selectedItems_Inserted);
				SelectedItems.Removing+=new SX.Collections.Generic.ListWithEvents<IconsBarItem>.RemovingEventHandler(SelectedItems_Removing);
				SelectedItems.Removed+=new SX.Collections.Generic.ListWithEvents<IconsBarItem>.RemovedEventHandler(SelectedItems_Removed);
			}
			else
			{
				SelectedItems.Clearing-=new EventHandler(SelectedItems_Clearing);
				SelectedItems.Cleared-=new EventHandler(selectedItems_Cleared);
				SelectedItems.Inserted-=new SX.Collections.Generic.ListWithEvents<IconsBarItem>.InsertedEventHandler(selectedItems_Inserted);
				SelectedItems.Removing-=new SX.Collections.Generic.ListWithEvents<IconsBarItem>.RemovingEventHandler(SelectedItems_Removing);
				SelectedItems.Removed-=new SX.Collections.Generic.ListWithEvents<IconsBarItem>.RemovedEventHandler(SelectedItems_Removed);
			}
		}

		/// <summary>
		/// Get the preferred size of the control
		/// </summary>
		/// <param name="constrainingSize"></param>
		/// <returns></returns>
		public override Size GetPreferredSize(Size constrainingSize)
		{
			// The preferred size is the current size, which Recalculate sets from the items.
			return Size;
		}

		/// <summary>
		/// Disposal method
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// Items are owned by the bar and disposed with it, and the lazily created tooltip and
			// timer are released.
			if (disposing)
			{
				foreach (IconsBarItem item in Items)
				{
					item.Dispose();
				}
				if (toolTipTimer != null)
				{
					toolTipTimer.Tick -= new EventHandler(toolTipTimer_Tick);
					toolTipTimer.Dispose();
					toolTipTimer = null;
				}
				if (toolTip != null)
				{
					toolTip.RemoveAll();
					toolTip.Dispose();
					toolTip = null;
				}
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Event triggered when the control change size
		/// </summary>
		/// <param name="e">Event arguments</param>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);

			if (!IsHandleCreated)
				return;

			// These styles reflow instead of clipping, so no overflow button is computed for them.
			if (AutoScroll || LayoutStyle == IconsBarLayoutStyle.TableDynamic)
			{
				Recalculate();
				return;
			}

			showsOverflowButton=false;

			// Items are walked from last to first so that once a shown item is found overflowing,
			// the 10-pixel overflow button strip is reserved for every item before it. For
			// example, with width 100, an item ending at 95 fits only while no later shown item
			// has overflowed.
			for (int i=Items.Count-1;i >= 0;i--)
			{
				IconsBarItem item=Items[i];
				if (item.Bounds.Right > Width-(showsOverflowButton ? 10 : 0))
				{
					item.Overflows=true;
					if (item.IsShown)
					{
						showsOverflowButton=true;
					}
				}
				else if (item.Overflows)
				{
					item.Overflows=false;
					Invalidate(false);
				}
			}

			if (showsOverflowButton)
			{
				Invalidate(false);
			}
		}

		/// <summary>
		/// Event triggered when font changed
		/// </summary>
		/// <param name="e">Event arguments</param>
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);

			if (ShowsText)
				Recalculate();
		}

		/// <summary>
		/// Event triggered when scrolling
		/// </summary>
		/// <param name="se">Event arguments</param>
		protected override void OnScroll(ScrollEventArgs se)
		{
			base.OnScroll(se);
			// Bounds include the scroll offset, so they must be recomputed after every scroll.
			Recalculate();
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel (e);
			Recalculate();
		}

		/// <summary>
		/// Draw each icon
		/// </summary>
		/// <param name="e">Argument to the event</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);

			foreach (IconsBarItem item in Items)
			{
				if (!item.IsShown)
					continue;

				// Overflowing items are not drawn; the overflow button at the right edge stands
				// for them.
				if (e.ClipRectangle.IntersectsWith(item.Bounds) && !item.Overflows)
					item.Draw(e.Graphics);
			}

			if (showsOverflowButton)
			{
				Rectangle rect=new Rectangle(Width-10,0,10,Height);
				Renderer.DrawOverflowButton(e.Graphics,rect,hoversOverflowButton);
			}
		}

		/// <summary>
		/// Occurs when the IconsBar is clicked
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick (e);

			if (e.Button != MouseButtons.Left)
				return;

			if (showsOverflowButton && e.X >= Width-10)
			{
				// Clicking the overflow strip opens a menu hosting a new IconsBar with copies of
				// the shown overflowing items. Each copy's Tag points back to its source item so a
				// click is forwarded to it. Copies of selected items start selected.
				overflowIconsBar=new IconsBar();
				overflowIconsBar.BitmapSize=BitmapSize;
				foreach (IconsBarItem item in Items)
				{
					if (!item.IsShown || !item.Overflows)
						continue;

					IconsBarItem overItem=new IconsBarItem(item);
					overItem.Tag=item;
					overItem.Click+=new EventHandler(overItem_Click);
					overflowIconsBar.Items.Add(overItem);
					if (SelectedItems.Contains(item))
						overflowIconsBar.SelectedItems.Add(overItem);
				}
				overflowMenu=new ToolStrips.ContextMenuStrip();
				overflowMenu.ShowImageMargin=false;
				overflowMenu.Items.Add(new ToolStripControlHost(overflowIconsBar));

				// The menu opens just right of this control, aligned with its top.
				Point p=new Point(Width+2,0);
				p=PointToScreen(p);
				overflowMenu.Show(p);

				return;
			}

			foreach (IconsBarItem item in Items)
			{
				if (!item.IsShown)
					continue;

				if (!item.Enabled)
					continue;

				if (item.Bounds.Contains(e.Location))
				{
					// In the designer, a click selects the item as a component for the property
					// grid instead of changing the selection.
					if(IsDesigned)
					{
						ISelectionService service = GetService(typeof(ISelectionService)) as ISelectionService;
						if (service!=null)
						{
							ArrayList list=new ArrayList();
							list.Add(item);
							service.SetSelectedComponents(list);
						}
					}
					else
					{
						NotifyClick(item);
					}
					return;
				}
			}
		}

		private void overItem_Click(object sender,EventArgs e)
		{
			IconsBarItem item=sender as IconsBarItem;
			if (item == null)
				return;

			// The menu is closed before forwarding, so the selection change happens on this bar.
			overflowMenu.Close();
			overflowMenu=null;

			NotifyClick(item.Tag as IconsBarItem);
		}

		private void NotifyClick(IconsBarItem inItem)
		{
			// The item's own Click is raised before the selection changes, so handlers see the
			// previous selection.
			inItem.OnClick(EventArgs.Empty);

			switch (SelectionMode)
			{
				case SelectionMode.One:
					SelectedItem=inItem;
					break;
				case SelectionMode.MultiSimple:
					{
						int index=SelectedItems.IndexOf(inItem);
						if (index == -1)
							SelectedItems.Add(inItem);
						else
							SelectedItems.RemoveAt(index);
					}
					break;
				case SelectionMode.MultiExtended:
					{
						int index=SelectedItems.IndexOf(inItem);

						// ModifierKeys must equal exactly Shift or Control. Any combination, such
						// as Shift+Control, falls through to a plain single selection.
						switch (ModifierKeys)
						{
							case Keys.Shift:
							{
								if (SelectedIndices.Count == 0)
								{
									SelectedItem=inItem;
									break;
								}

								int itemIndex=Items.IndexOf(inItem);
								int start=Items.Count-1;
								int end=0;
								foreach (int i in SelectedIndices)
								{
									start=Math.Min(i,start);
									end=Math.Max(i,end);
								}

								// This extends the current selection to the clicked item. For
								// example, with 2..4 selected, clicking 6 gives first=4 and
								// last=6, adding 4..6. Clicking 0 gives first=0 and last=2, adding
								// 0..2. Items already selected are not added twice and nothing is
								// deselected.
								int first=(itemIndex >= start ? end : itemIndex);
								int last=(itemIndex <= start ? start : itemIndex);

								for (int i=first;i <= last;i++)
								{
									IconsBarItem itemToSelect=Items[i];
									if (!SelectedItems.Contains(itemToSelect))
										SelectedItems.Add(itemToSelect);
								}
							}
							break;
							case Keys.Control:
							{
								if (index == -1)
									SelectedItems.Add(inItem);
								else
									SelectedItems.RemoveAt(index);
							}
							break;
							default:
								SelectedItem=inItem;
								break;
						}
					}
					break;
				case SelectionMode.None:
					break;
				default:
					throw new NotSupportedException(selectionMode.ToString());
			}
		}

		/// <summary>
		/// Event triggered when the mouse moves
		/// </summary>
		/// <param name="e">Event arguments</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			if (IsDesigned)
				return;

			IconsBarItem oldHoveredItem=hoveredItem;
			hoveredItem=null;
			foreach (IconsBarItem item in Items)
			{
				if (!item.IsShown)
					continue;

				if (!item.Enabled)
					continue;

				if (item.Bounds.Contains(e.Location))
				{
					hoveredItem=item;
					// Staying on the same item does not restart the tooltip timer or repaint.
					if (item == oldHoveredItem)
						break;

					Invalidate(hoveredItem.Bounds);
					// Items hidden behind the overflow button get hover highlighting but no
					// tooltip.
					if (!item.Overflows)
					{
						if (toolTipTimer == null)
						{
							toolTipTimer=new System.Windows.Forms.Timer();
							toolTipTimer.Interval = 500;
							toolTipTimer.Tick += new EventHandler(toolTipTimer_Tick);
						}
						else
						{
							toolTipTimer.Stop();
						}
						toolTipHoveredItem = hoveredItem;
						toolTipTimer.Start();
						break;
					}
				}
			}
			if (hoveredItem != oldHoveredItem && oldHoveredItem != null)
				Invalidate(oldHoveredItem.Bounds);

			bool oldHoversOverflowButton=hoversOverflowButton;
			if (showsOverflowButton && e.X >= Width-10)
				hoversOverflowButton=true;
			else
				hoversOverflowButton=false;

			if (hoversOverflowButton != oldHoversOverflowButton)
				Invalidate(false);
		}

		private void toolTipTimer_Tick(object sender, EventArgs e)
		{
			// This is a one-shot timer. The tooltip is shown only if the mouse is still over the
			// item it was started for after 500 ms.
			toolTipTimer.Stop();
			if (hoveredItem != toolTipHoveredItem)
				return;

			string toolTipText=(hoveredItem.ToolTipText != null ? hoveredItem.ToolTipText : hoveredItem.Text);
			if (string.IsNullOrEmpty(toolTipText))
				return;

			// With text shown, a tooltip that would only repeat fully visible text is skipped. An
			// explicit ToolTipText or ellipsed text still shows.
			if (ShowsText && !hoveredItem.IsTextEllipsed && hoveredItem.ToolTipText == null)
				return;

			if (toolTip == null)
				toolTip=new ToolTip();
			else
				toolTip.RemoveAll();
			Point mousePositionInZalsaNiaControl = PointToClient(Cursor.Position);
			// The tooltip is placed 10 pixels under the hovered item at the cursor's horizontal
			// position.
			mousePositionInZalsaNiaControl.Y = hoveredItem.Bounds.Bottom + 10;
			if (Parent is System.Windows.Forms.ContextMenuStrip) //In ContexMenus we must use use absolute coordinates
			{
				Point p1 = PointToScreen(mousePositionInZalsaNiaControl);
				Point p2 = Parent.PointToClient(p1);
				toolTip.Show(toolTipText, (IWin32Window)Parent, p2);
			}
			else
				toolTip.Show(toolTipText, (IWin32Window)this, mousePositionInZalsaNiaControl);
		}

		/// <summary>
		/// Occurs when leaving the control
		/// </summary>
		/// <param name="e">Arguments</param>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);

			if (IsDesigned)
				return;

			if (toolTip != null) toolTip.RemoveAll();

			if (hoveredItem != null)
			{
				IconsBarItem item=hoveredItem;
				hoveredItem=null;
				Invalidate(item.Bounds);
			}

			if (hoversOverflowButton)
			{
				hoversOverflowButton=false;
				Invalidate(false);
			}
		}

		/// <summary>
		/// Raises the SelectedIndexChanged event
		/// </summary>
		/// <param name="e">Event arguments</param>
		protected virtual void OnSelectedIndexChanged(EventArgs e)
		{
			if (SelectedIndexChanged != null)
				SelectedIndexChanged(this,e);
			OnValueChanged(e);
			// Any selection change closes a hosting context menu.
			Tools.CloseContextMenuControl(this);
		}

		/// <summary>
		/// Raises the Recalculated event
		/// </summary>
		/// <param name="e">Event arguments</param>
		protected virtual void OnRecalculated(EventArgs e)
		{
			if (Recalculated != null)
				Recalculated(this,e);
		}

		private void items_Modified(object sender,EventArgs e)
		{
			Recalculate();
		}

		private void SelectedItems_Clearing(object sender, EventArgs e)
		{
			foreach (IconsBarItem item in SelectedItems)
			{
				// CheckedChanged is raised while the items are still in the list, before Clear
				// empties it.
				item.OnCheckedChanged(EventArgs.Empty);
			}
		}

		private void selectedItems_Cleared(object sender,EventArgs e)
		{
			Invalidate();
			OnSelectedIndexChanged(EventArgs.Empty);
		}

		private void selectedItems_Inserted(object inSender,SX.Collections.Generic.ListWithEvents<IconsBarItem>.InsertedEventArgs inEventArgs)
		{
			IconsBarItem item=SelectedItems[inEventArgs.Index];
			if (item == null)
				return;

			Invalidate(item.Bounds);
			OnSelectedIndexChanged(EventArgs.Empty);
			item.OnCheckedChanged(EventArgs.Empty);
		}

		private void SelectedItems_Removing(object inSender,SX.Collections.Generic.ListWithEvents<IconsBarItem>.RemovingEventArgs inEventArgs)
		{
			IconsBarItem item=SelectedItems[inEventArgs.Index];
			if (item == null)
				return;

			// The item is captured here because after removal its index no longer refers to it in
			// SelectedItems.
			itemBeingRemoved=item;
		}

		private void SelectedItems_Removed(object inSender,SX.Collections.Generic.ListWithEvents<IconsBarItem>.RemovedEventArgs inEventArgs)
		{
			if (itemBeingRemoved == null)
				return;

			IconsBarItem item=itemBeingRemoved;
			itemBeingRemoved=null;

			// Update forces the repaint of the deselected item before change handlers run.
			Invalidate(item.Bounds);
			Update();
			OnSelectedIndexChanged(EventArgs.Empty);
			item.OnCheckedChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Gets the Size of an item
		/// </summary>
		/// <returns>The items size</returns>
		public Size GetItemSize()
		{
			// The item side is the bitmap side plus the margin on both sides. For example, 20x20
			// with margin 3 gives 26. With text, the side is 60 + 6 + Font.Height + 6, which is 85
			// for a font height of 13. The item is always square.
			SX.Drawing.BitmapSize size=BitmapSize;
			int dim=SX.Drawing.Bitmap.GetSize(size,false).Width+2*BitmapsMargin;
			Size item=new Size(dim,dim);
			if(ShowsText) {
				item.Width+=Font.Height+6;
				item.Height=item.Width;
			}
			return item;
		}

		/// <summary>
		/// Recalculate positions and sizes of icons and control
		/// </summary>
		internal void Recalculate()
		{
			// dimensions of the bitmaps
			Size itsSize=GetItemSize();
			int dx=itsSize.Width;
			int dy=itsSize.Height;

			// current drawing coordinates
			int y=0;
			int x=0;

			int n=0;

			switch (LayoutStyle)
			{
				case IconsBarLayoutStyle.Horizontal:
				{
					// Item bounds are in client coordinates, so the scroll offset is subtracted to
					// keep them in line with what is drawn.
					if (AutoScroll)
						x-=HorizontalScroll.Value;
					// compute bounds of each bitmap horizontally
					foreach (IconsBarItem item in Items)
					{
						if (!item.IsShown)
							continue;

						item.Bounds=new Rectangle(x,y,dx,dy);
						x+=dx;
						n++;
					}

					Size icons=new Size(n*dx,dy);
					// With AutoScroll the scroll range is the full strip, and the control grows by
					// a scaled 20 pixels across the strip to leave room for the scrollbar.
					if (AutoScroll)
					{
						AutoScrollMinSize = icons;
						icons.Height+=DpiHelper.MultiplyByScaleFactor(20);
						Height=icons.Height;
					}
					else
					{
						Size = icons;
					}
				}
				break;
				case IconsBarLayoutStyle.Vertical:
				{
					if (AutoScroll)
						y-=VerticalScroll.Value;

					// compute bounds of each bitmap vertically
					foreach (IconsBarItem item in Items)
					{
						if (!item.IsShown)
							continue;

						item.Bounds=new Rectangle(0,y,dx,dy);
						y+=dy;
						n++;
					}

					Size icons=new Size(dx,n*dy);
					if (AutoScroll)
					{
						AutoScrollMinSize = icons;
						icons.Width+=DpiHelper.MultiplyByScaleFactor(20);
						Width=icons.Width;
					}
					else
					{
						Size = icons;
					}
				}
				break;
				case IconsBarLayoutStyle.Table:
				case IconsBarLayoutStyle.TableFixedWidth:
				case IconsBarLayoutStyle.TableDynamic:
				{
					foreach (IconsBarItem item in Items)
					{
						if (!item.IsShown)
							continue;

						n++;
					}

					int columns=0;
					int rows=0;

					// Table aims for a near-square grid. Columns is ceil(sqrt(n)), tried first
					// with one row fewer than columns. For example, n=7 gives sqrt 2.65, so 3
					// columns and 2 rows; 6 < 7 bumps that to 3 rows. n=6 stays at 3x2.
					if (LayoutStyle == IconsBarLayoutStyle.Table)
					{
						double sqrt=Math.Sqrt(n);
						columns=(int)Math.Ceiling(sqrt);
						rows=columns-1;
					}
					else if (LayoutStyle == IconsBarLayoutStyle.TableFixedWidth || LayoutStyle == IconsBarLayoutStyle.TableDynamic)
					{
						// The fixed-width styles fit as many whole columns as the client width
						// allows. For example, width 100 with dx 30 gives 3 columns; 7 items give
						// 2 rows, bumped to 3 below. When the width is narrower than one item,
						// columns is 0 and no bounds are assigned.
						columns=ClientSize.Width/dx;
						rows = columns != 0 ? n/columns : 0;
					}

					if (rows*columns < n)
						rows++;

					if (AutoScroll)
					{
						x-=HorizontalScroll.Value;
						y-=VerticalScroll.Value;
					}

					int w=dx;
					int h=dy;

					for (int r=0;r < rows;r++)
					{
						for (int c=0;c < columns;c++)
						{
							// The cell index is matched against the position in Items. The count n
							// covers only shown items, so hidden items still take part in the
							// indexing here.
							int index=r*columns+c;
							if (index >= n)
								break;

							IconsBarItem item=Items[index];

							if (!item.IsShown)
								continue;

							// Table rows advance by dx rather than dy. GetItemSize always returns
							// a square, so the two values are equal. The width is taken from the
							// last cell of the first row and the height from any cell of the last
							// row. Those two values become the grid's extent.
							item.Bounds=new Rectangle(x+c*dx,y+r*dx,dx,dy);
							if (r == 0 && c == columns-1)
								w=item.Bounds.Right;
							else if (r == rows-1)
								h=item.Bounds.Bottom;
						}
					}

					if (AutoScroll)
					{
						// The scroll offset is added back so AutoScrollMinSize is the full content
						// size, not the visible remainder.
						AutoScrollMinSize = new Size(w+HorizontalScroll.Value,h+VerticalScroll.Value);
					}
					else if (LayoutStyle != IconsBarLayoutStyle.TableDynamic)
					{
						Size = new Size(w,h);
					}
				}
				break;
			}

			OnRecalculated(EventArgs.Empty);
			Invalidate();
		}

		#region IValueProviderEditingControl Members
		/// <summary>
		/// Updates the externalError property with external conditions (not related with value of the control)
		/// Gets true if updated value is different
		/// </summary>
		/// <param name="outError">The currentError</param>
		/// <returns>true if dirty</returns>
		protected override bool UpdateCurrentError(out string outError)
		{
			outError=null;
			// An error is reported only when a value is required and nothing is selected; no
			// message text is produced.
			return RequiresValue && SelectedIndices.Count == 0;
		}
		#endregion

		#region IPresettableControl
		/// <summary>
		/// Gets or sets a value indicating if this presetable control should be preset automatically
		/// </summary>
		[Category("ZalsaNia"),Description("Tells or sets whether the value is automatically preset with the last value."),DefaultValue(true)]
		public virtual bool PresetsValue
		{
			get {return presetsValue;}
			set {presetsValue=value;}
		}

		/// <summary>
		/// The type of the preset value
		/// </summary>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual Type PresetValueType
		{
			get {return typeof(int);}
		}

		/// <summary>
		/// Gets the value that allow to preset the presetable control
		/// </summary>
		/// <returns>The value used to preset the control</returns>
		public object GetPresetValue()
		{
			// In MultiSimple mode the preset is a bitmask with bit i set for each checked item i.
			// For example, items 0 and 2 checked give 1 + 4 = 5. C# masks a 32-bit shift count to
			// its low five bits, so item 32 reuses bit 0.
			if (SelectionMode == SelectionMode.MultiSimple)
			{
				Int32 mask=0;
				int i = -1;
				foreach (IconsBarItem item in Items)
				{
					i++;
					if (item.Checked)
					{
						int bitToShift = 1 << i;
						mask += bitToShift;
					}
				}
				return mask;
			}

			if (Items.Count == 0 || SelectedItem == null)
				return null;

			return Items.IndexOf(SelectedItem);
		}

		/// <summary>
		/// Sets the preset value
		/// </summary>
		/// <param name="inValue">The value</param>
		/// <returns>True if the value is valid</returns>
		public bool SetPresetValue(object inValue)
		{
			// This cast requires an int; negative values are rejected for both the index and the
			// mask form.
			if ((int)inValue < 0)
				return false;

			if (SelectionMode == SelectionMode.MultiSimple)
			{
				int i = -1;
				// Set bits check their items, but clear bits leave items unchanged, so earlier
				// checks are kept.
				foreach (IconsBarItem item in Items)
				{
					i++;
					int bitToShift = 1 << i;
					int bit = (int)inValue & bitToShift;
					if (bit != 0)
					{
						item.Checked=true;
					}
				}
				return true;
			}

			// An index at or past the item count is reported as invalid instead of being applied.
			if (Items.Count <= (int)inValue)
				return false;

			SelectedItem=Items[(int)inValue];

			return true;
		}
		#endregion

		#region IEditingControl Members

		/// <summary>
		/// Type of the editing value
		/// </summary>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Type EditingValueType
		{
			get
			{
				switch (SelectionMode)
				{
					case SelectionMode.MultiSimple:
					case SelectionMode.MultiExtended:
						return typeof(IconsBarIndexList);
					case SelectionMode.None:
					case SelectionMode.One:
					default:
						return typeof(int);
				}
			}
		}

		/// <summary>
		/// Gets the value of the control
		/// </summary>
		/// <returns>The value of the control</returns>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object EditingValue
		{
			get
			{
				switch (SelectionMode)
				{
					case SelectionMode.MultiSimple:
					case SelectionMode.MultiExtended:
						return SelectedIndices;
					case SelectionMode.None:
					case SelectionMode.One:
					default:
						return SelectedIndex;
				}
			}
			set
			{
				switch (SelectionMode)
				{
					case SelectionMode.MultiSimple:
					case SelectionMode.MultiExtended:
						// In the multi-selection modes, the existing selection is cleared even
						// when the new value is not an index list.
						SelectedIndices.Clear();
						IconsBarIndexList indices=value as IconsBarIndexList;
						if (indices == null)
							return;
						foreach (int index in indices)
						{
							SelectedIndices.Add(index);
						}
						break;
					case SelectionMode.None:
					case SelectionMode.One:
					default:
						// Values that are not an int are ignored in single-selection mode.
						if (!(value is int))
							return;
						SelectedIndex=(int)value;
						break;
				}
			}
		}
		#endregion

		/// <summary>
		/// Tells if the control will be shown in the current context menu
		/// </summary>
		[Category("ZalsaNia"),DefaultValue(false),Description("Tells or sets whether the control will be shown in the current context menu.")]
		public bool IsInContextMenu
		{
			get {return isInContextMenu;}
			set {isInContextMenu=value;}
		}

		bool IContextMenuControl.IsShownInContextMenu
		{
			get {return isShownInContextMenu;}
			set {isShownInContextMenu=value;}
		}

		/// <summary>
		/// The control that define the default values for this control
		/// </summary>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Control TemplateControl
		{
			get {return templateControl;}
		}

		/// <summary>
		/// Initializes the controls from a template
		/// </summary>
		/// <param name="inTemplateControl">The control to used as template</param>
		public virtual void InitializeFromTemplate(Control inTemplateControl)
		{
			IconsBar iconsBar=inTemplateControl as IconsBar;
			if (iconsBar == null)
				throw new Exception("Template control must inherit from IconsBar.");

			// Items are copied, not shared, so the template and this control keep separate item
			// instances. Selected indices are copied by position.
			foreach (IconsBarItem item in iconsBar.Items)
			{
				Items.Add(new IconsBarItem(item));
			}
			SelectionMode=iconsBar.SelectionMode;
			SelectedIndices.Clear();
			foreach (int index in iconsBar.SelectedIndices)
			{
				SelectedIndices.Add(index);
			}
			templateControl=iconsBar;
		}

		private class IconsBarDesigner : System.Windows.Forms.Design.ControlDesigner
		{
			private IconsBar iconsBar;
			private ISelectionService selectionService;
			/// <summary>
			/// Returning the items lets the designer treat them as child components, which are
			/// copied and deleted with the bar.
			/// </summary>
			public override System.Collections.ICollection AssociatedComponents
			{
				get
				{
					if (iconsBar == null)
						return base.AssociatedComponents;
					return iconsBar.Items;
				}
			}

			public override DesignerVerbCollection Verbs
			{
				get
				{
					if (iconsBar is ArrowIcons)
						return null;
					DesignerVerbCollection verbs=new DesignerVerbCollection();
					verbs.Add(new DesignerVerb("Add Icon",new EventHandler(add_Click)));
					return verbs;
				}
			}
			public override void Initialize(System.ComponentModel.IComponent component)
			{
				base.Initialize (component);
				iconsBar=component as IconsBar;

				IComponentChangeService changeService=(IComponentChangeService)GetService(typeof(IComponentChangeService));
				if (changeService != null)
				{
					changeService.ComponentRemoving+=new ComponentEventHandler(OnComponentRemoving);
				}

				selectionService=GetService(typeof(ISelectionService)) as ISelectionService;
				if (selectionService != null)
				{
					selectionService.SelectionChanging+=new EventHandler(OnSelectionChanging);
				}
			}

			void OnSelectionChanging(object sender, EventArgs e)
			{
				if (iconsBar == null)
					return;

				ICollection selection=selectionService.GetSelectedComponents();
				if (selection == null)
					return;

				foreach (object component in selection)
				{
					IconsBarItem item=component as IconsBarItem;
					if (item != null)
					{
						// The bar is repainted when an item component is in the selection that is
						// about to change.
						iconsBar.Invalidate();
						return;
					}
				}
			}

			void OnComponentRemoving(object sender,ComponentEventArgs e)
			{
				IComponentChangeService changeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
				// When an item component is deleted on its own, it is taken out of the bar inside
				// change notifications so the edit is serialized and can be undone.
				if (e.Component is IconsBarItem)
				{
					IconsBarItem item=(IconsBarItem)e.Component;
					if (iconsBar.Items.Contains(item))
					{
						if (changeService != null)
							changeService.OnComponentChanging(iconsBar, null);
						iconsBar.Items.Remove(item);
						if (changeService != null)
							changeService.OnComponentChanged(iconsBar, null, null, null);
					}
				}
				else if (e.Component == iconsBar)
				{
					IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
					// When the bar itself is deleted, its items are removed in reverse so indices
					// stay valid, and each item component is destroyed.
					for (int i=iconsBar.Items.Count-1;i >= 0;i--)
					{
						IconsBarItem item=iconsBar.Items[i];
						if (changeService != null)
							changeService.OnComponentChanging(iconsBar, null);
						iconsBar.Items.Remove(item);
						if (host != null)
							host.DestroyComponent(item);
						if (changeService != null)
							changeService.OnComponentChanged(iconsBar, null, null, null);
					}
				}

			}

			protected override void Dispose(bool disposing)
			{
				IComponentChangeService changeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
				if (changeService != null)
				{
					changeService.ComponentRemoving -= new ComponentEventHandler(OnComponentRemoving);
				}
				base.Dispose(disposing);
			}

			internal void add_Click(object sender, EventArgs e)
			{
				IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
				// The component creation and the add happen in one transaction, so they are undone
				// as one step.
				DesignerTransaction transaction=host.CreateTransaction("Add Icon");
				IconsBarItem item=(IconsBarItem)host.CreateComponent(typeof(IconsBarItem));
				IComponentChangeService changeService=(IComponentChangeService)GetService(typeof(IComponentChangeService));
				if (changeService != null)
					changeService.OnComponentChanging(iconsBar, null);
				iconsBar.Items.Add(item);
				if (changeService != null)
					changeService.OnComponentChanged(iconsBar, null, null, null);
				transaction.Commit();
			}

			/// <summary>
			/// Returning true only over an item lets a designer click reach OnMouseClick to select
			/// that item; elsewhere the designer handles the mouse as usual.
			/// </summary>
			protected override bool GetHitTest(Point inPoint)
			{
				if (iconsBar == null)
					return false;
				if (iconsBar is ArrowIcons)
					return false;
				Point point=iconsBar.PointToClient(inPoint);
				foreach (IconsBarItem item in iconsBar.Items)
				{
					if (item.Bounds.Contains(point))
					{
						return true;
					}
				}
				return false;
			}
		}
	}
}
