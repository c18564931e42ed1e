/*
 * Provides a drop-down button tied to an optional MenuCommand. The command's state drives Visible
 * and Enabled, and GetBitmap returns the command's bitmap. Without a command, the button's
 * visibility follows its drop-down items. Hovering refreshes the drop-down through
 * ApplicationUpdater, a right click toggles it, and GetRegion outlines the image plus a small
 * arrow.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Security.Permissions;
using System.Windows.Forms;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.WX.Commands;

using Bitmap = System.Drawing.Bitmap;
using Color = ZalsaNia.Kernel.SX.Drawing.Color;
using Font = System.Drawing.Font;

namespace ZalsaNia.Kernel.WX.ToolStrips
{
	[ToolboxItem(false)]
	public class ToolStripDropDownButton : System.Windows.Forms.ToolStripDropDownButton, ICommandToolStripItem, IBitmapToolStripItem
	{
		public ToolStripDropDownButton()
		{
			ImageTransparentColor = Color.ImageTransparentColor;
			lastFont = Font;
		}

		public ToolStripDropDownButton(MenuCommand inCommand, Bitmap inBitmap, string inToolTipText)
			: this()
		{
			command = inCommand;

			if (inBitmap != null)
			{
				// The bitmap is copied at ToolStrip.DefaultImageSize rather than used at its own
				// size.
				Image = new Bitmap(inBitmap, ToolStrip.DefaultImageSize);
			}

			if (inToolTipText != null)
			{
				ToolTipText = inToolTipText;
				// With AutoToolTip off, the given text is kept instead of being taken from the
				// item's text.
				AutoToolTip = false;
			}
		}

		protected override System.Windows.Forms.ToolStripDropDown CreateDefaultDropDown()
		{
			// WinForms calls this when DropDown is read and no drop-down has been assigned.
			return new ToolStripDropDown();
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			if (!DesignMode && HasDropDownItems)
			{
				// This refreshes the item states before the user can open the list.
				ApplicationUpdater.UpdateToolStrip(DropDown);
			}
			base.OnMouseEnter(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			// A right click hides an open drop-down; otherwise it shows the drop-down.
			if (e.Button == MouseButtons.Right)
			{
				if (DropDown != null && DropDown.Visible)
				{
					HideDropDown();
				}
				else
				{
					ShowDropDown();
				}
			}
		}

		Font lastFont;
		protected override void OnFontChanged(EventArgs e)
		{
			// The check compares references, so only a new Font object runs the rest of the
			// method.
			if (lastFont == Font)
			{
				return;
			}
			lastFont = Font;
			if (DropDown != null && DropDown.OwnerItem == null)
			{
				// The drop-down gets this button back as its owner before the base handler runs.
				DropDown.OwnerItem = this;
			}
			try
			{
				base.OnFontChanged(e);
			}
			catch (NullReferenceException)
			{
			}
		}

		MenuCommand command;

		public MenuCommand Command
		{
			get
			{
				return command;
			}
			set
			{
				command = value;
			}
		}

		public virtual void Update()
		{
			if (Command != null)
			{
				Visible = Command.IsShown;
				Enabled = Command.IsEnabled;
			}
			else
			{
				// With no command, the button is visible when at least one drop-down item has no
				// command or has a shown command. For example, items whose commands are all hidden
				// make the button invisible. With no items, Visible is left unchanged.
				if (DropDownItems.Count > 0)
				{
					bool visible = false;
					foreach (ToolStripItem dropDownItem in DropDownItems)
					{
						ICommandToolStripItem commandToolStripItem = dropDownItem as ICommandToolStripItem;
						if (commandToolStripItem == null || commandToolStripItem.Command == null || commandToolStripItem.Command.IsShown)
						{
							visible = true;
							break;
						}
					}
					Visible = visible;
				}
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

		public virtual Region GetRegion(byte inMimimumTransparency)
		{
			Region region = null;
			if (Image != null)
			{
				// The image's region is taken from a copy at ToolStrip.DefaultImageSize and then
				// moved to the content area's position in the owner.
				using (Bitmap bitmap = new Bitmap(Image, ToolStrip.DefaultImageSize))
				{
					region = bitmap.GetBitmapRegion(inMimimumTransparency);
				}
				region.Translate(Bounds.Left + ContentRectangle.Left, Bounds.Top + ContentRectangle.Top);
			}
			else
			{
				region = new Region();
				region.MakeEmpty();
			}
			if (Owner == null)
        	{
				return region;
			}
			// Adds the drop-down arrow to the right of the image as three rows of 5, 3 and 1
			// pixels. Example: with a scaling width of 16, the rows sit at Top + 9, 10 and 11 and
			// start at Left + 20, 21 and 22.
			int d = Owner.ImageScalingSize.Width;
			region.Union(new Rectangle(Bounds.Left + d + 4, Bounds.Top + d / 2 + 1, 5, 1));
            region.Union(new Rectangle(Bounds.Left + d + 5, Bounds.Top + d / 2 + 2, 3, 1));
            region.Union(new Rectangle(Bounds.Left + d + 6, Bounds.Top + d / 2 + 3, 1, 1));
			return region;
		}

		public virtual Bitmap GetBitmap(Size inDesiredSize)
		{
			if (command != null)
			{
				return command.GetRealBitmap(inDesiredSize);
			}
			else return null;
		}
	}
}
