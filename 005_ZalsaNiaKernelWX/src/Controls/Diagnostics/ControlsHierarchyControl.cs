/*
 * Draws a scaled map of a control and its visible descendants as nested rectangles and lets the
 * user browse it with the mouse. ScanControls walks the tree from the chosen root into a flat list
 * of ControlData. Each entry scales its control's bounds into the area its parent leaves free and
 * picks the longest label that fits there. OnPaint draws that list in order, clipped to every
 * ancestor. Mouse moves pick the deepest entry under the cursor, highlight it and, after a pause,
 * show its Info text as a tooltip; clicks re-root the map or open a menu of copy and navigation
 * actions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;
using Pens = ZalsaNia.Kernel.WX.Drawing.Pens;
using Brushes = ZalsaNia.Kernel.WX.Drawing.Brushes;
using ContextMenuStrip = ZalsaNia.Kernel.WX.ToolStrips.ContextMenuStrip;
using ToolStripMenuItem = ZalsaNia.Kernel.WX.ToolStrips.ToolStripMenuItem;

namespace ZalsaNia.Kernel.WX.Controls.Diagnostics
{
	internal sealed class ControlsHierarchyControl : UserControl
	{
		#region ControlData nested type

		/// <summary>
		/// One entry of the map: the control, its parent entry, where it is drawn in this control's
		/// client coordinates, and the label chosen to fit there.
		/// </summary>
		internal sealed class ControlData
		{
			public ControlData Parent;
			public Control Control;
			public Rectangle Rectangle;
			public bool Focused;
			public string Text;
			public bool ShowText;
			public bool SmallText;
			public bool HorizontalText;
			public Rectangle ChildRectangle;
			public int ColorIdx;
			/// <summary>
			/// Set to false by ScanControls when a shown sibling in front of it (lower index in the
			/// parent's Controls) fully contains its rectangle; OnPaint skips such entries.
			/// </summary>
			public bool Shown = true;

			/// <summary>
			/// Used for every non-root entry: with no rectangle given, the position is scaled from
			/// the parent entry, so inParent must not be null here.
			/// </summary>
			public ControlData(Control inControl, ControlData inParent, bool inFocused)
				: this(inControl, inParent, null, inFocused)
			{
			}

			/// <summary>
			/// Fields are assigned before FitRectangles because it reads Control, Parent and
			/// Focused.
			/// </summary>
			public ControlData(Control inControl, ControlData inParent, Nullable<Rectangle> inRectangle, bool inFocused)
			{
				Control = inControl;
				Parent = inParent;
				Focused = inFocused;

				FitRectangles(inRectangle);
			}

			/// <summary>
			/// With no rectangle given, the control's Bounds are scaled by the ratio of the parent
			/// entry's ChildRectangle to the parent control's Bounds, using integer division, then
			/// shrunk by 5 pixels per side. Example: parent Bounds width 400, parent ChildRectangle
			/// left 10 width 200, child left 100 width 200 gives X = 10 + 200*100/400 = 60 and
			/// Width = 200*200/400 = 100, which become 65 and 90 after shrinking.
			/// </summary>
			public void FitRectangles(Nullable<Rectangle> inRectangle)
			{
				if (inRectangle.HasValue)
				{
					Rectangle = inRectangle.Value;
				}
				else
				{
					Rectangle parentBounds = Parent.Control.Bounds;

					// A parent with zero width or height would divide by zero, so Rectangle is
					// left empty and no label can fit.
					if (parentBounds.Width > 0 && parentBounds.Height > 0)
					{
						Rectangle parentRectangle = Parent.ChildRectangle;

						Rectangle controlBounds = Control.Bounds;

						Rectangle rectangle = new Rectangle();
						
						rectangle.X = parentRectangle.Left + parentRectangle.Width * controlBounds.Left / parentBounds.Width;
						rectangle.Y = parentRectangle.Top + parentRectangle.Height * controlBounds.Top / parentBounds.Height;
						rectangle.Width = parentRectangle.Width * controlBounds.Width / parentBounds.Width;
						rectangle.Height = parentRectangle.Height * controlBounds.Height / parentBounds.Height;
						rectangle.Inflate(-5, -5);

						Rectangle = rectangle;
					}
				}

				// Labels are tried from longest to shortest: type and name, then type alone, then
				// an ellipsis, each kept only if FitToText finds room.
				Text = Control.GetType().Name;
				Text += " (" + Control.Name + ")";
				if (Focused)
				{
					Text += " - ## FOCUSED ##";
				}

				FitToText();

				if (!ShowText)
				{
					Text = Control.GetType().Name;
					if (Focused)
					{
						Text += " - ## FOCUSED ##";
					}

					// SmallText is reset so each shorter label is tried with the normal font
					// first.
					SmallText = false;

					FitToText();
				}

				if (!ShowText)
				{
					Text = "...";

					SmallText = false;

					FitToText();
				}
			}

			/// <summary>
			/// Tries the normal font, then the small one. A label fits across when both measured
			/// sides are smaller than the rectangle's, and fits rotated when its width fits the
			/// height and its height fits the width. ChildRectangle then loses the label height
			/// plus 2 pixels at the top or left. When neither font fits, ShowText stays false and
			/// children get the whole Rectangle. Measuring uses the shared FormGraphics, so an
			/// instance of the outer control must exist first.
			/// </summary>
			private void FitToText()
			{
				Font font = NormalFont;

				while (true)
				{
					Size size = FormGraphics.MeasureString(Text, font).ToSize();

					if (size.Width < Rectangle.Width && size.Height < Rectangle.Height)
					{
						ShowText = true;
						HorizontalText = true;
						ChildRectangle = new Rectangle(Rectangle.Left, Rectangle.Top + size.Height + 2, Rectangle.Width, Rectangle.Height - size.Height - 2);
						break;
					}
					else if (size.Width < Rectangle.Height && size.Height < Rectangle.Width)
					{
						ShowText = true;
						HorizontalText = false;
						ChildRectangle = new Rectangle(Rectangle.Left + size.Height + 2, Rectangle.Top, Rectangle.Width - size.Height - 2, Rectangle.Height);
						break;
					}
					else
					{
						ShowText = false;
						ChildRectangle = Rectangle;

						// The loop ends after at most two passes, because SmallText is true on the
						// second one.
						if (SmallText)
						{
							break;
						}
						else
						{
							font = SmallFont;

							SmallText = true;
						}
					}
				}
			}
		}

		#endregion

		/// <summary>
		/// Root of the map; setting it through Control rebuilds the list.
		/// </summary>
		Control _control;
		/// <summary>
		/// Root entry first, then a depth-first walk that adds each control's visible children from
		/// the last index to the first. Later entries are therefore painted over earlier ones, and
		/// OnPaint can use index 0 as the outermost clip.
		/// </summary>
		List<ControlData> _controlsData = new List<ControlData>();
		
		ControlData _higlightedData;
		/// <summary>
		/// Entry the context menu acts on. It is outlined in red while set, and mouse moves clear
		/// it.
		/// </summary>
		ControlData _dataForContextMenu;
		ToolTip _toolTip = new ToolTip();
		/// <summary>
		/// Mouse position at the last move. The tooltip timer compares against it so a tooltip
		/// appears only when the cursor has stayed still.
		/// </summary>
		Point _lastPoint;
		Timer _toolTipTimer;

		static Font NormalFont = new Font("Tahoma", 8);
		static Font SmallFont = new Font("Tahoma", 7);
		/// <summary>
		/// Indexed by ControlData.ColorIdx, which alternates by depth, so TextBrushes needs at
		/// least as many entries as BackBrushes.
		/// </summary>
		static List<SolidBrush> BackBrushes = new List<SolidBrush>();
		static List<SolidBrush> TextBrushes = new List<SolidBrush>();

		/// <summary>
		/// Shared by all instances for text measuring in ControlData; each new instance replaces it
		/// with its own Graphics.
		/// </summary>
		static Graphics FormGraphics;

		static ControlsHierarchyControl()
		{
			BackBrushes.Add(new SolidBrush(Color.FromArgb(210, 210, 255)));
			BackBrushes.Add(new SolidBrush(Color.FromArgb(210, 240, 210)));

			TextBrushes.Add(new SolidBrush(Color.FromArgb(30, 30, 30)));
			TextBrushes.Add(new SolidBrush(Color.FromArgb(30, 30, 30)));
		}

		public ControlsHierarchyControl()
		{
			FormGraphics = CreateGraphics();
		}

		/// <summary>
		/// Setting a control rebuilds the map with it as root; null is stored but the previous
		/// entries stay as they are.
		/// </summary>
		public Control Control
		{
			get
			{
				return _control;
			}

			set
			{
				_control = value;

				if (_control == null)
				{
					return;
				}

				ScanControls();
			}
		}
		
		public List<ControlData> ControlsData
		{
			get
			{
				return _controlsData;
			}
		}

		/// <summary>
		/// Setting repaints the whole control.
		/// </summary>
		public ControlData HiglightedData
		{
			get
			{
				return _higlightedData;
			}

			set
			{
				_higlightedData = value;

				Invalidate();
			}
		}

		/// <summary>
		/// The tick handler is removed before the timer is disposed, and both fields are nulled so
		/// a repeated Dispose skips them.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_toolTipTimer != null)
				{
					_toolTipTimer.Tick -= toolTipTimer_Tick;
					_toolTipTimer.Dispose();
					_toolTipTimer = null;
				}

				if (_toolTip != null)
				{
					_toolTip.RemoveAll();
					_toolTip.Dispose();
					_toolTip = null;
				}
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Rebuilds the list from _control. The root fills the client area less 8 pixels per side,
		/// the recursive overload adds its descendants, and entries covered by a sibling in front
		/// are then marked as not shown. The highlight is reset because the old entries are gone.
		/// </summary>
		void ScanControls()
		{
			if (_control == null)
			{
				return;
			}

			_controlsData.Clear();

			Rectangle clientRectangle = ClientRectangle;
			clientRectangle.Inflate(-8, -8);

			ControlData controlData = new ControlData(_control, null, clientRectangle, false);
			_controlsData.Add(controlData);

			ScanControls(controlData);

			// Entries are checked in list order, so one already hidden cannot hide another. The
			// root is never hidden, since no other entry shares its null parent.
			foreach (ControlData data1 in _controlsData)
			{
				foreach (ControlData data2 in _controlsData)
				{
					if (!Object.ReferenceEquals(data2, data1) && data2.Shown
						&& Object.ReferenceEquals(data2.Parent, data1.Parent)
						&& data2.Rectangle.Contains(data1.Rectangle)
						&& data2.Parent.Control.Controls.IndexOf(data2.Control) < data1.Parent.Control.Controls.IndexOf(data1.Control))
					{
						data1.Shown = false;
						break;
					}
				}
			}

			_higlightedData = null;

			Invalidate();

			// The host form, if there is one, is given the new root; without such a form the map
			// still works.
			ControlsHierarchyForm form = FindForm() as ControlsHierarchyForm;

			if (form == null)
			{
				return;
			}

			form.FocusControl(_control);
		}

		/// <summary>
		/// Adds every visible child of the entry's control, with its Focused state, and recurses
		/// into it. ColorIdx moves one step per level and wraps at BackBrushes.Count, so with two
		/// brushes the levels go 0, 1, 0.
		/// </summary>
		void ScanControls(ControlData inControlData)
		{
			Control control = inControlData.Control;

			int colorIdx = inControlData.ColorIdx;
			++colorIdx;
			if (colorIdx == BackBrushes.Count)
			{
				colorIdx = 0;
			}

			// Index 0 is the front of the z-order, so walking backwards adds back-most children
			// first and front-most ones are painted last.
			for (int i = control.Controls.Count - 1; i >= 0; --i)
			{
				Control childControl = control.Controls[i];

				if (childControl.Visible)
				{
					ControlData data = new ControlData(childControl, inControlData, childControl.Focused);
					data.ColorIdx = colorIdx;
					_controlsData.Add(data);

					ScanControls(data);
				}
			}
		}

		/// <summary>
		/// Paints entries in list order. Each entry is clipped to the root rectangle intersected
		/// with the rectangle of every ancestor present in the list, so a child never spills
		/// outside the entries that contain it.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			foreach (ControlData data in _controlsData)
			{
				if (data.Shown)
				{
					Region current = e.Graphics.Clip;
					Region region = null;

					Rectangle clip = _controlsData[0].Rectangle;

					for (Control ctrl = data.Control.Parent; ctrl != null; ctrl = ctrl.Parent)
					{
						foreach (ControlData data2 in _controlsData)
						{
							if (Object.ReferenceEquals(data2.Control, ctrl))
							{
								clip.Intersect(data2.Rectangle);
							}
						}
					}

					region = new Region(clip);
					e.Graphics.Clip = region;

					e.Graphics.FillRectangle(BackBrushes[data.ColorIdx], data.Rectangle);

					// A highlighted or right-clicked entry first gets a clipped solid red outline.
					// Then, with the previous clip restored, a dashed red outline is drawn over
					// the full rectangle so it stays visible where ancestors would cut it off.
					if (Object.ReferenceEquals(data, _higlightedData) || Object.ReferenceEquals(data, _dataForContextMenu))
					{
						e.Graphics.DrawRectangle(Pens.Red, data.Rectangle);
						e.Graphics.Clip = current;

						using (Pen pen = new Pen(Color.Red))
						{
							pen.DashStyle = DashStyle.Custom;
							pen.DashPattern = new float[] { 6, 6 };
							e.Graphics.DrawRectangle(pen, data.Rectangle);
						}
					}
					else if (data.Focused)
					{
						using (Pen pen = new Pen(Color.Blue, 2))
						{
							e.Graphics.DrawRectangle(pen, data.Rectangle);
						}
					}
					else
					{
						using (Pen pen = new Pen(TextBrushes[data.ColorIdx]))
						{
							e.Graphics.DrawRectangle(pen, data.Rectangle);
						}

						e.Graphics.Clip = current;
					}

					// Text uses the same ancestor clip; vertical labels use the rotated layout
					// chosen by FitToText.
					if (data.ShowText)
					{
						Font font = NormalFont;

						if (data.SmallText)
						{
							font = SmallFont;
						}

						Brush brush = null;

						if (Object.ReferenceEquals(data, _higlightedData) || Object.ReferenceEquals(data, _dataForContextMenu))
						{
							brush = Brushes.Red;
						}
						else if (data.Focused)
						{
							brush = Brushes.Blue;
						}
						else
						{
							brush = TextBrushes[data.ColorIdx];
						}

						e.Graphics.Clip = region;

						if (data.HorizontalText)
						{
							e.Graphics.DrawString(data.Text, font, brush, data.Rectangle.Left, data.Rectangle.Top);
						}
						else
						{
							e.Graphics.DrawString(data.Text, font, brush, new PointF(data.Rectangle.Left, data.Rectangle.Top), new StringFormat(StringFormatFlags.DirectionVertical));
						}

						e.Graphics.Clip = current;

						if (region != null)
						{
							region.Dispose();
						}
					}
				}
			}

			// Raised after drawing so Paint handlers draw over the map.
			RaisePaintEvent(this, e);
		}

		/// <summary>
		/// Entry rectangles are scaled from ClientRectangle, so any resize rebuilds the whole map
		/// and clears the highlight.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);

			ScanControls();
		}

		/// <summary>
		/// Finds the deepest entry under the cursor. The first containing entry, normally the root,
		/// becomes the candidate. A later containing entry replaces it when every ancestor entry on
		/// its way up also contains the point, and the walk either reaches the candidate's control
		/// or climbs as many steps as the last replacement did. Example: root R holds A, which
		/// holds B and then C later in the list, all under the cursor. A replaces R through its
		/// parent, B replaces A at one step, and C replaces B because one step matches the stored
		/// level.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			ControlData oldData = _higlightedData;
			_higlightedData = null;
			_dataForContextMenu = null;
			int level = 0;

			foreach (ControlData data in _controlsData)
			{
				if (data.Rectangle.Contains(e.Location))
				{
					if (_higlightedData == null)
					{
						_higlightedData = data;
					}
					else
					{
						int lvl = 0;

						for (Control parent = data.Control.Parent; parent != null; parent = parent.Parent)
						{
							bool notOk = false;

							foreach (ControlData data1 in _controlsData)
							{
								if (Object.ReferenceEquals(data1.Control, parent))
								{
									if (!data1.Rectangle.Contains(e.Location))
									{
										notOk = true;
										break;
									}
								}
							}

							if (notOk)
							{
								break;
							}

							++lvl;

							if (Object.ReferenceEquals(parent, _higlightedData.Control) || lvl == level)
							{
								_higlightedData = data;
								level = lvl;
								break;
							}
						}
					}
				}
			}

			// Only the old and new rectangles are repainted, inflated by 2 pixels to cover the
			// outlines.
			if (!Object.ReferenceEquals(oldData, _higlightedData))
			{
				if (oldData != null)
				{
					Rectangle rectangle = oldData.Rectangle;
					rectangle.Inflate(2, 2);
					Invalidate(rectangle);
				}

				if (_higlightedData != null)
				{
					Rectangle rectangle = _higlightedData.Rectangle;
					rectangle.Inflate(2, 2);
					Invalidate(rectangle);
				}
			}

			_lastPoint = e.Location;

			// A new entry restarts the 300 ms timer, which is created on first use; leaving all
			// entries removes any tooltip.
			if (!Object.ReferenceEquals(oldData, _higlightedData))
			{
				if (_higlightedData != null)
				{
					if (_toolTipTimer == null)
					{
						_toolTipTimer = new Timer();
						_toolTipTimer.Interval = 300;
						_toolTipTimer.Tick += toolTipTimer_Tick;
					}

					_toolTipTimer.Start();
				}
				else
				{
					_toolTip.RemoveAll();
				}
			}
		}

		/// <summary>
		/// Builds the multi-line tooltip text: full type name and Name, layout properties, scroll
		/// state for ScrollableControl, flags for IRequirableControl, and colours, with the known
		/// colour name appended when there is one.
		/// </summary>
		internal static string Info(Control inCtrl)
		{
			StringBuilder builder = new StringBuilder(inCtrl.GetType().FullName);
			builder.Append(" (");
			builder.Append(String.IsNullOrEmpty(inCtrl.Name) ? "Control.Name is not defined" : inCtrl.Name);
			builder.Append(")");
			builder.Append("\n");

			builder.Append("Bounds:");
			builder.Append(inCtrl.Bounds.ToString());
			builder.Append(" / Visible:");
			builder.Append(inCtrl.Visible.ToString());
			builder.Append(" / Dock:");
			builder.Append(inCtrl.Dock.ToString());
			builder.Append(" / Anchor:");
			builder.Append(inCtrl.Anchor.ToString());
			builder.Append(" / AutoSize:");
			builder.Append(inCtrl.AutoSize.ToString());
			builder.Append(" / AllowDrop:");
			builder.Append(inCtrl.AllowDrop.ToString());

			ScrollableControl scrollableControl = inCtrl as ScrollableControl;
			if (scrollableControl != null)
			{
				builder.Append(" / AutoScroll:");
				builder.Append(scrollableControl.AutoScroll.ToString());
				builder.Append(" / VerticalScroll:");
				builder.Append(scrollableControl.VerticalScroll.Visible.ToString());
				builder.Append(" / HorizontalScroll:");
				builder.Append(scrollableControl.HorizontalScroll.Visible.ToString());
			}

			builder.Append("\n");

			builder.Append("Margin:");
			builder.Append(inCtrl.Margin.ToString());
			builder.Append(" / MinimumSize:");
			builder.Append(inCtrl.MinimumSize.ToString());
			builder.Append(" / MaximumSize:");
			builder.Append(inCtrl.MaximumSize.ToString());
			builder.Append(" / TabStop:");
			builder.Append(inCtrl.TabStop.ToString());

			IRequirableControl reqCtrl = inCtrl as IRequirableControl;
			if (reqCtrl != null)
			{
				builder.Append("\n");
				builder.Append("RequiresValue:");
				builder.Append(reqCtrl.RequiresValue.ToString());
				builder.Append(" / ManagesCurrentError:");
				builder.Append(reqCtrl.ManagesCurrentError.ToString());
			}

			builder.Append("\n");
			builder.Append("BackColor:");
			builder.Append(inCtrl.BackColor.ToString() + (inCtrl.BackColor.IsKnownColor ? inCtrl.BackColor.ToKnownColor().ToString() : String.Empty));
			builder.Append(" / ForeColor:");
			builder.Append(inCtrl.ForeColor.ToString() + (inCtrl.ForeColor.IsKnownColor ? inCtrl.ForeColor.ToKnownColor().ToString() : String.Empty));

			return builder.ToString();
		}

		/// <summary>
		/// Stops the timer so it fires once per hover. It shows Info for the highlighted entry 20
		/// pixels right of and below the cursor, but only if the cursor, in client coordinates, is
		/// still where the last mouse move left it.
		/// </summary>
		private void toolTipTimer_Tick(object sender, EventArgs e)
		{
			_toolTipTimer.Stop();

			if (IsDisposed)
			{
				return;
			}

			Point screenPoint = PointToClient(Cursor.Position);

			if (_higlightedData == null)
			{
				return;
			}

			if (_lastPoint != screenPoint)
			{
				return;
			}

			_toolTip.Show(Info(_higlightedData.Control), this, screenPoint.X + 20, screenPoint.Y + 20);
		}

		/// <summary>
		/// Clears the hover highlight and tooltip but keeps _dataForContextMenu, so a right-clicked
		/// entry stays outlined and the menu items still have a target.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);

			_higlightedData = null;

			_toolTip.RemoveAll();

			this.Invalidate();
		}

		/// <summary>
		/// A left click makes the highlighted control the new root. A right click fixes the target
		/// entry and builds a new menu; the Show Control item carries its control in Tag, so later
		/// hover changes do not affect it.
		/// </summary>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);

			if (_higlightedData == null)
			{
				return;
			}

			if (e.Button == MouseButtons.Left)
			{
				Control = _higlightedData.Control;
			}
			else if (e.Button == MouseButtons.Right)
			{
				_dataForContextMenu = _higlightedData;

				ContextMenuStrip menu = new ContextMenuStrip();

				ToolStripMenuItem copyNameItem = menu.AddMenuItem("Copy Name");
				copyNameItem.Click += copyNameItem_Click;

				ToolStripMenuItem copyClassNameItem = menu.AddMenuItem("Copy Class Name");
				copyClassNameItem.Click += copyClassNameItem_Click;

				ToolStripMenuItem copyFullClassNameItem = menu.AddMenuItem("Copy Class Full Name");
				copyFullClassNameItem.Click += copyFullClassNameItem_Click;

				menu.Add("-");

				ToolStripMenuItem showInControlTreeItem = menu.AddMenuItem("Show in Control Tree");
				showInControlTreeItem.Click += showInControlTreeItem_Click;

				menu.Add("-");

				ToolStripMenuItem showCtrlItem = menu.AddMenuItem("Show Control (Mouse click)");
				showCtrlItem.Tag = _higlightedData.Control;
				showCtrlItem.Click += showCtrlItem_Click;

				ToolStripMenuItem showParentItem = menu.AddMenuItem("Show Parent (Esc)");
				showParentItem.Click += showParentItem_Click;

				menu.Show(Cursor.Position);
			}
		}

		/// <summary>
		/// Copy handlers return when the target was cleared or the string is empty, since
		/// Clipboard.SetText does not accept an empty string.
		/// </summary>
		void copyNameItem_Click(object sender, EventArgs e)
		{
			if (_dataForContextMenu == null || _dataForContextMenu.Control == null)
			{
				return;
			}

			string name = _dataForContextMenu.Control.Name;

			if (String.IsNullOrEmpty(name))
			{
				return;
			}

			System.Windows.Forms.Clipboard.Clear();
			System.Windows.Forms.Clipboard.SetText(name);
		}

		void copyClassNameItem_Click(object sender, EventArgs e)
		{
			if (_dataForContextMenu == null || _dataForContextMenu.Control == null)
			{
				return;
			}

			string name = _dataForContextMenu.Control.GetType().Name;

			if (String.IsNullOrEmpty(name))
			{
				return;
			}

			System.Windows.Forms.Clipboard.Clear();
			System.Windows.Forms.Clipboard.SetText(name);
		}

		void copyFullClassNameItem_Click(object sender, EventArgs e)
		{
			if (_dataForContextMenu == null || _dataForContextMenu.Control == null)
			{
				return;
			}

			string name = _dataForContextMenu.Control.GetType().FullName;

			if (String.IsNullOrEmpty(name))
			{
				return;
			}

			System.Windows.Forms.Clipboard.Clear();
			System.Windows.Forms.Clipboard.SetText(name);
		}

		/// <summary>
		/// Passes the target control to the host form's FocusControl without re-rooting the map.
		/// </summary>
		void showInControlTreeItem_Click(object sender, EventArgs e)
		{
			if (_dataForContextMenu == null || _dataForContextMenu.Control == null)
			{
				return;
			}
			
			ControlsHierarchyForm form = FindForm() as ControlsHierarchyForm;
			
			if (form == null)
			{
				return;
			}

			form.FocusControl(_dataForContextMenu.Control);
		}

		/// <summary>
		/// Re-roots the map on the control stored in the item's Tag.
		/// </summary>
		void showCtrlItem_Click(object sender, EventArgs e)
		{
			ToolStripItem item = sender as ToolStripItem;

			Control = item.Tag as Control;
		}

		/// <summary>
		/// Moves the root one level up; at the top-most control nothing changes.
		/// </summary>
		void showParentItem_Click(object sender, EventArgs e)
		{
			if (Control.Parent != null)
			{
				Control = Control.Parent;
			}
		}
	}
}
