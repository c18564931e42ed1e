/*
 * Provides an icon bar of player buttons built from the PlayerIcon enumeration. The constructor
 * adds one icon per enum value, and ShowsPlayInsteadOfPause toggles two of those items so that
 * exactly one of them is shown.
 */
using System;


using System.Text;
using ZalsaNia.Kernel.SX.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace ZalsaNia.Kernel.WX.Controls
{
	[ToolboxItem(true)]
	public sealed class PlayerControl : IconsBar
	{
		/// <summary>
		/// Loads the icon resource named after the enum value, asking for inDesiredSize.
		/// </summary>
		public static Icon GetIcon(PlayerIcon inIcon, Size inDesiredSize)
		{
			return ZalsaNia.Kernel.SX.Drawing.Icon.GetIcon(typeof(PlayerControl), inIcon.ToString(), inDesiredSize);
		}

		public PlayerControl()
		{
			foreach (PlayerIcon icon in Enum.GetValues(typeof(PlayerIcon)))
			{
				// The display name for each icon is read from resources under the key "$" followed
				// by the enum value's name.
				string name = ((System.Resources.ResourceManager)Resources.Manager).GetString("$" + icon);
				AddIcon(typeof(PlayerControl), icon.ToString(), name);
			}
		}

		/// <summary>
		/// BackColor and ForeColor are hidden from the property grid and not serialised by the
		/// designer, but otherwise behave as in the base class.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override Color BackColor
		{
			get { return base.BackColor; }
			set { base.BackColor = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override Color ForeColor
		{
			get { return base.ForeColor; }
			set { base.ForeColor = value; }
		}

		/// <summary>
		/// Gets or sets whether "play" button is shown instead of "pause" button.
		/// </summary>
		public bool ShowsPlayInsteadOfPause
		{
			// Relies on the play item being at position 4 and the pause item at position 5 of
			// Items.
			get
			{
				IconsBarItem item = this.Items[4];
				return item.IsShown;
			}

			set
			{
				IconsBarItem item = this.Items[4];
				item.IsShown = value;

				IconsBarItem otherItem = this.Items[5];
				otherItem.IsShown = !value;
			}
		}
	}
}
