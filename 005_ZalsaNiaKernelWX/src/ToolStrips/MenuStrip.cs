/*
 * Builds a menu bar from a MenuItemList and keeps it linked to ApplicationUpdater.
 * UpdateFromMenuItems replaces every item with those built from the available menu items, then
 * asks ApplicationUpdater to refresh the strip. The AutoUpdateMode setter registers the strip with
 * that updater or removes it. The image size shared by all instances is derived once from
 * ToolStrip.DefaultImageSize and cached in a static field, and clicks that activate the window are
 * let through instead of being discarded.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.WX.Menus;

namespace ZalsaNia.Kernel.WX.ToolStrips
{
	public sealed class MenuStrip : System.Windows.Forms.MenuStrip, IToolStrip
	{
		/// <summary>
		/// This is the Win32 MA_ACTIVATEANDEAT result, which activates the window and discards the
		/// mouse message that caused the activation.
		/// </summary>
		const int MaActivateAndEat = 2;

		public MenuStrip()
		{
			Renderer = ToolStripRenderer.CurrentRenderer;
			// This reads the static property, so the first construction fixes the cached size for
			// every later instance unless the setter replaces it.
			ImageScalingSize = DefaultImageSize;
		}

		static Size defaultImageSize = Size.Empty;
		public static Size DefaultImageSize
		{
			get
			{
				// Size.Empty means the size has not been computed yet. The mapping from
				// ToolStrip.DefaultImageSize height is: 16, 24 and any unlisted height give 16x16,
				// 32 gives 24x24, and 48 gives 32x32. For example, a height of 32 caches new
				// Size(24, 24).
				if (defaultImageSize == Size.Empty)
				{
                    int imageSize =16;
                    switch (ToolStrip.DefaultImageSize.Height)
                    {
                        case 16:// Override 16 -> 16 comme pour ToolStrip
                        {
                            imageSize = 16;
                            break;
                        }
                        case 24:
                        {
							imageSize = 16;
							break;
						}
						case 32:
						{
							imageSize = 24;
							break;
						}
						case 48:
						{
                            imageSize = 32;
                            break;
                        }
                        default:
                        {
                            imageSize = 16;
                            break;
                        }
                    }

                    defaultImageSize = new Size(imageSize, imageSize);
				}
				return defaultImageSize;
			}
			set
			{
				defaultImageSize = value;
                // Only the height is persisted. Assigning Size.Empty makes the next get recompute
                // the size from ToolStrip.DefaultImageSize.
                Config.SetIntValue(typeof(MenuStrip), "DefaultImageSize", defaultImageSize.Height);
			}
		}

		public void UpdateFromMenuItems(MenuItemList inMenuItems)
		{
			menuItems = inMenuItems;
			Items.Clear();
			// A null list leaves the strip empty, and the updater call below still runs.
			if (menuItems != null)
			{
				InsertMenuItems(0, menuItems);
			}
            ApplicationUpdater.UpdateToolStrip(this);
		}

		void InsertMenuItems(int inIndex, MenuItemList inMenuItems)
		{
			int index = inIndex;
			SuspendLayout();
			foreach (Menus.MenuItem menuItem in inMenuItems)
			{
				if (menuItem.Available)
				{
					ToolStripItem item = menuItem.CreateItemForMenuStrip(DefaultImageSize);
					if (item != null)
					{
						// The index advances only for items actually inserted, so created items
						// stay contiguous and in list order. Unavailable entries are skipped, as
						// are entries whose CreateItemForMenuStrip returns null.
						Items.Insert(index++, item);
					}
				}
			}
			ResumeLayout();
		}

		MenuItemList menuItems;
		AutoUpdateMode updateAutoMode;

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
		}

		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);

			// Permet de "lâcher" le focus, sinon il est impossible pour l'utilisateur de reprendre la main sur l'application en cliquant en dehors du menu. Il peut par contre quand même essayer un alt + tab !
			if (m.Msg == SafeNativeMethods.WmMouseActivate && m.Result == (IntPtr)MaActivateAndEat)
				m.Result = (IntPtr)SafeNativeMethods.MaActivate;
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AutoUpdateMode AutoUpdateMode
		{
			get
			{
				return updateAutoMode;
			}
			set
			{
				// An unchanged value returns early, so the Add or Remove call is not repeated for
				// the same state.
				if (updateAutoMode == value)
				{
					return;
				}
				updateAutoMode = value;
				if (updateAutoMode != AutoUpdateMode.None)
				{
					ApplicationUpdater.AddToolStrip(this);
				}
				else
				{
					ApplicationUpdater.RemoveToolStrip(this);
				}
			}
		}

		public void SetToolStripItemLocation(ToolStripItem item, Point location)
		{
			// This exposes the protected base SetItemLocation so that code outside the strip's
			// class hierarchy can place an item.
			SetItemLocation(item, location);
		}
	}
}
