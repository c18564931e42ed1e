/*
 * Provides a tool strip drop-down list whose items, selection and enabled state come from a
 * command that is both an IComboBoxCommand and a MenuCommand. Update rebuilds the list from the
 * command and sizes the control between DPI-scaled minimum and maximum widths. GetPreferredSize
 * lets stretch instances share the owner's free width. A nested NativeWindow hooked to the native
 * combo box raises DropDownItemDrawing with the selected item's bounds when the list is coloured.
 * In the dark theme, that window also repaints the whole control after the native paint.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Runtime.ExceptionServices;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Drawing;
using ZalsaNia.Kernel.WX.Menus;

using Bitmap = System.Drawing.Bitmap;
using ComboBox = System.Windows.Forms.ComboBox;

namespace ZalsaNia.Kernel.WX.ToolStrips
{
	public sealed class ToolStripComboBox : System.Windows.Forms.ToolStripComboBox, ICommandToolStripItem
	{
		public event DropDownItemDrawingEventHandler DropDownItemDrawing;

		public ToolStripComboBox(int inMinimumWidth, int inMaximumWidth)
		{
			BackColor = Colors.DialogBackColor;
			ForeColor = Colors.DialogTextColor;
			minimumWidth = DpiHelper.MultiplyByScaleFactor(inMinimumWidth);
			maximumWidth = DpiHelper.MultiplyByScaleFactor(inMaximumWidth);
			FlatStyle = FlatStyle.System;
			DropDownStyle = ComboBoxStyle.DropDownList;
			// The control starts at the minimum width; Update widens it, up to the maximum, once
			// the items are known.
			Control.Width = minimumWidth;
			// This hooks the native combo box window. Reading ComboBox.Handle there creates the
			// handle if it does not exist yet.
			subClassedComboBox = new SubClassedComboBox(this);
		}

		public ToolStripComboBox(IComboBoxCommand inCommand, int inMinimumWidth, int inMaximumWidth)
			: this(inMinimumWidth, inMaximumWidth)
		{
			// Command reads the field back as a MenuCommand, and Update casts that result to
			// IComboBoxCommand. An object that is not a MenuCommand would make Command null, and
			// Update would then do nothing.
			if (!(inCommand is MenuCommand))
			{
				throw new System.ArgumentException("inCommand must be a MenuCommand.");
			}
			command = inCommand;
		}

		public ToolStripComboBox(bool inStretch)
			: this(-1, -1)
		{
			stretch = inStretch;
		}

		IComboBoxCommand command;
		int minimumWidth;
		int maximumWidth;
		bool stretch;
		SubClassedComboBox subClassedComboBox;

		public MenuCommand Command
		{
			get
			{
				return command as MenuCommand;
			}
			set
			{
				// A value that does not also implement IComboBoxCommand is stored as null.
				command = value as IComboBoxCommand;
			}
		}

		public override Size GetPreferredSize(Size constrainingSize)
		{
			// Non-stretch items use the base preferred size, or Size.Empty once disposed.
			if (!stretch)
			{
				if (IsDisposed)
				{
					return Size.Empty;
				}
				else
				{
					return base.GetPreferredSize(constrainingSize);
				}
			}
			if (IsOnOverflow || Owner.Orientation == Orientation.Vertical)
			{
				return DefaultSize;
			}

			// The free width is the owner's display width minus the overflow button. Every item
			// not on the overflow also subtracts its margin, plus its width unless it is a stretch
			// combo box. The remainder is split evenly among the stretch boxes and floored at
			// DefaultSize.Width. Example: 500 wide with no overflow, two stretch boxes with margin
			// 2 and a 30-wide button with margin 2 gives 500 - 2 - 2 - 32 = 464, halved to 232.
			int display = Owner.DisplayRectangle.Width;

			if (Owner.OverflowButton.Visible)
			{
				display = display - Owner.OverflowButton.Width - Owner.OverflowButton.Margin.Horizontal;
			}

			int stretchCount = 0;
			foreach (ToolStripItem item in Owner.Items)
			{
				if (!item.IsOnOverflow)
				{
					if (item is ToolStripComboBox && ((ToolStripComboBox)item).stretch)
					{
						stretchCount++;

						display = display - item.Margin.Horizontal;
					}
					else
					{
						display = display - item.Width - item.Margin.Horizontal;
					}
				}
			}
			if (stretchCount > 1)
			{
				display /= stretchCount;
			}
			if (display < DefaultSize.Width)
			{
				display = DefaultSize.Width;
			}

			// Only the width is replaced; the height stays at the base preferred height.
			Size size = base.GetPreferredSize(constrainingSize);
			size.Width = display;
			return size;
		}

		internal void OnDropDownItemDrawing(DropDownItemDrawingEventArgs e)
		{
			if (DropDownItemDrawing != null)
			{
				DropDownItemDrawing(this, e);
			}
		}

		public void Update()
		{
			IComboBoxCommand comboBoxCommand = Command as IComboBoxCommand;
			if (comboBoxCommand == null)
			{
				return;
			}
			Enabled = Command.IsEnabled;
			// The flag stays raised while this method changes items and selection, and it is
			// lowered at the end of both branches.
			comboBoxCommand.SystemUpdatesComboBox = true;
			object selectedItem = (comboBoxCommand != null) ? comboBoxCommand.GetComboBoxSelectedItem() : null;
			// While the list is open, its items and selection are left as they are.
			if (DroppedDown)
			{
				if (comboBoxCommand == null)
				{
					return;
				}
				comboBoxCommand.SystemUpdatesComboBox = false;
			}
			else
			{
				if (comboBoxCommand == null)
				{
					return;
				}
				// The list is rebuilt only when the command's selection is null or missing from
				// the list, or when the command reports it is not up to date.
				if (selectedItem == null || !Items.Contains(selectedItem) || !comboBoxCommand.IsUpToDate)
				{
					if (comboBoxCommand == null)
					{
						return;
					}
					List<object> comboBoxItems = comboBoxCommand.GetComboBoxItems();
					Items.Clear();
					int val = minimumWidth;
					using (Graphics graphics = ComboBox.CreateGraphics())
					{
						foreach (object comboBoxItem in comboBoxItems)
						{
							Items.Add(comboBoxItem);
							// Each item needs its text width plus 20 pixels. The widest item wins,
							// with a floor of minimumWidth and a cap of maximumWidth. Example:
							// minimum 80, widest text 150 and maximum 120 give 170, capped to 120.
							int val2 = graphics.MeasureString(comboBoxItem.ToString(), ComboBox.Font).ToSize().Width + 20;
							val = Math.Max(val2, val);
						}
					}
					ComboBox.Width = Math.Min(val, maximumWidth);
				}
				// The selection is reapplied on every closed-list update, whether or not the list
				// was rebuilt.
				SelectedItem = selectedItem;
				if (comboBoxCommand == null)
				{
					return;
				}
				comboBoxCommand.SystemUpdatesComboBox = false;
			}
		}

		Menus.MenuItem menuItem;
		Menus.MenuItem IToolStripItem.MenuItem
		{
			get
			{
				return menuItem;
			}
			set
			{
				menuItem = value;
			}
		}

		public Region GetRegion(byte inMimimumTransparency)
		{
			Rectangle bounds = Bounds;
			Region region = new Region(bounds);
			// The region is the bounds minus their four corner pixels, which gives a slightly
			// rounded outline.
			region.Exclude(new Rectangle(bounds.Location, new Size(1, 1)));
			region.Exclude(new Rectangle(new Point(bounds.Left, bounds.Bottom - 1), new Size(1, 1)));
			region.Exclude(new Rectangle(new Point(bounds.Right - 1, bounds.Top), new Size(1, 1)));
			region.Exclude(new Rectangle(new Point(bounds.Right - 1, bounds.Bottom - 1), new Size(1, 1)));
			return region;
		}

		sealed class SubClassedComboBox : NativeWindow
		{
			const int WmEraseBkgnd = 0x0014;
			const int WmCtlColorListBox = 0x0134;
			const int WmCtlColorStatic = 0x0138;
			const int WmMouseMove = 0x0200;
			const int WmMouseLeave = 0x02A3;

			public SubClassedComboBox(ToolStripComboBox inOwner)
			{
				owner = inOwner;
				AssignHandle(ComboBox.Handle);
			}

			ToolStripComboBox owner;

			public ComboBox ComboBox
			{
				get
				{
					return owner.ComboBox;
				}
			}

			[HandleProcessCorruptedStateExceptions]
			protected override void WndProc(ref Message m)
			{
				// While the list is being coloured, the selected item's bounds are computed. Its
				// top starts below the edit part at ComboBox.Height and adds the heights of all
				// earlier items. Example: a height of 21 with 15-pixel items and selected index 2
				// gives a rectangle at y 51 that is 15 high and DropDownWidth wide.
				if (m.Msg == WmCtlColorListBox && ComboBox.SelectedIndex != -1)
				{
					DropDownItemDrawingEventArgs dropDownItemDrawingEventArgs = new DropDownItemDrawingEventArgs();
					dropDownItemDrawingEventArgs.Index = ComboBox.SelectedIndex;
					int num = ComboBox.Height;
					int itemHeight = 0;
					for (int i = 0; i < ComboBox.Items.Count; i++)
					{
						if (i == ComboBox.SelectedIndex)
						{
							itemHeight = ComboBox.GetItemHeight(i);
							break;
						}
						num += ComboBox.GetItemHeight(i);
					}
					dropDownItemDrawingEventArgs.Bounds = new Rectangle(ComboBox.Left, num, ComboBox.DropDownWidth, itemHeight);
					owner.OnDropDownItemDrawing(dropDownItemDrawingEventArgs);
				}
				else if (Application.IsUsingDarkTheme && (m.Msg == WmMouseMove || m.Msg == WmMouseLeave || m.Msg == WmEraseBkgnd))
				{
					// In the dark theme these messages never reach the native procedure, so its
					// own background erase and mouse hover handling do not run.
					return;
				}
				base.WndProc(ref m);
				if (Application.IsUsingDarkTheme)
				{
					// After the native paint, the whole client area is cleared and redrawn with
					// the themed drop-down button, the borders and the text.
					if (m.Msg == SafeNativeMethods.WmPaint)
					{
						using (Graphics graphics = Graphics.FromHwnd(Handle))
						{
							graphics.Clear(Colors.ControlEditBackgroundColor);
							VisualStyleRenderer visualStyleRenderer;
							Rectangle rectangle = new Rectangle(ComboBox.Width - SystemInformation.VerticalScrollBarArrowHeight, 1, SystemInformation.VerticalScrollBarArrowHeight, ComboBox.Height);
							// The button is drawn Hot when the cursor is over the arrow area;
							// otherwise it is drawn Disabled or Normal according to the combo box
							// state.
							if (rectangle.Contains(ComboBox.PointToClient(Control.MousePosition)))
							{
								visualStyleRenderer = new VisualStyleRenderer(VisualStyleElement.ComboBox.DropDownButton.Hot);
							}
							else
							{
								if (!ComboBox.Enabled)
								{
									visualStyleRenderer = new VisualStyleRenderer(VisualStyleElement.ComboBox.DropDownButton.Disabled);
								}
								else
								{
									visualStyleRenderer = new VisualStyleRenderer(VisualStyleElement.ComboBox.DropDownButton.Normal);
								}
							}
							using (Bitmap bitmap = new Bitmap(SystemInformation.VerticalScrollBarArrowHeight, ComboBox.Height))
							{
								using (Graphics graphics2 = Graphics.FromImage(bitmap))
								{
									visualStyleRenderer.DrawBackground(graphics2, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
									using (Pen pen = new Pen(Colors.ControlEditBackgroundColor))
									{
										graphics2.DrawRectangle(pen, new Rectangle(Point.Empty, bitmap.Size));
									}
								}
								// The 2-pixel edge is cropped and the colours are inverted before
								// the image is drawn at the arrow position, offset by 2. This
								// makes the themed button appear inverted on the dark background.
								Bitmap bitmap2 = bitmap.Clone(new Rectangle(2, 2, bitmap.Width - 4, bitmap.Height - 4), PixelFormat.Undefined) as Bitmap;
								bitmap2.InvertColors();
								graphics.DrawImageUnscaled(bitmap2, new Point(ComboBox.Width - SystemInformation.VerticalScrollBarArrowHeight + 2, 2));
								bitmap2.Dispose();
							}

							// Changé en fonction de la nouvelle façon de dessiner les ControlDark...dans la thème dark
							using (Pen pen2 = new Pen(Colors.DialogBorderColor,2))
							{
								graphics.DrawRectangle(pen2, 0, 0, ComboBox.Width - SystemInformation.VerticalScrollBarArrowHeight, ComboBox.Height - 1);
								graphics.DrawRectangle(pen2, 0, 0, ComboBox.Width - 1, ComboBox.Height - 1);
							}
							using (SolidBrush brush = new SolidBrush(ComboBox.ForeColor))
							{
								graphics.DrawString(ComboBox.Text, Application.Font, brush, new Rectangle(0, ComboBox.Height / 2 - ComboBox.Font.Height / 2, ComboBox.Width - SystemInformation.VerticalScrollBarArrowHeight, ComboBox.Height));
							}
						}
					}
					else
					{
						if (m.Msg == WmCtlColorStatic)
						{
							// For WM_CTLCOLORSTATIC, WParam is the control's device context.
							// Setting its background colour and returning a brush makes the static
							// part use the dialog disabled colour.
							Gdi.SetBkColor(m.WParam, ColorTranslator.ToWin32(Colors.DialogDisabledBackColor));
							IntPtr result = Gdi.CreateSolidBrush(ColorTranslator.ToWin32(Colors.DialogDisabledBackColor));
							m.Result = result;
						}
					}
				}
			}
		}
	}
}
