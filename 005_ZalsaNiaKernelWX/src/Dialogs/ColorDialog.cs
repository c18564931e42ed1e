/*
 * Wraps the Windows Forms color dialog so that colors are exchanged as SX.Drawing.Color and the
 * custom palette persists between runs. A static constructor loads the palette once from
 * application-scope configuration. Each new dialog shows that palette and preselects the color
 * last accepted in this process. When OK is pressed, the palette is written back only if it
 * changed, and the chosen color is remembered.
 */
using System;

using ZalsaNia.Kernel.SX;

namespace ZalsaNia.Kernel.WX.Dialogs
{
	/// <summary>
	/// Provides an OS-independent color-selection dialog box allowing the user to define and select a color.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	public sealed class ColorDialog : System.Windows.Forms.ColorDialog
	{
		/// <summary>
		/// Held with red and blue swapped relative to CustomColors. Null means no custom colors are
		/// saved.
		/// </summary>
		private static int[] palette = null;

		/// <summary>
		/// Kept in memory only and never written to configuration, so it resets when the process
		/// restarts.
		/// </summary>
		private static SX.Drawing.Color latestColor = SX.Drawing.Color.White;

		static ColorDialog()
		{
			LoadConfig();
		}

		private static void LoadConfig()
		{
			palette = GetCustomPalette();
		}

		/// <summary>
		/// Reads ColorCount and then that many indexed Color entries, each defaulting to 0xFFFFFF
		/// when missing. A count of 0 gives null rather than an empty array.
		/// </summary>
		internal static int[] GetCustomPalette()
		{
			using (ConfigurationScopeSelector selector = new ConfigurationScopeSelector(ConfigurationScope.Application))
			{
				int[] customPalette;

				int colorCount = Config.GetIntValue(typeof(ColorDialog), "ColorCount", 0);

				if (colorCount == 0)
				{
					customPalette = null;
				}
				else
				{
					customPalette = new int[colorCount];

					for (int index = 0; index < colorCount; index++)
					{
						customPalette[index] = Config.GetIntValue(typeof(ColorDialog), index, "Color", 0xFFFFFF);
					}
				}

				return customPalette;
			}
		}

		/// <summary>
		/// Writes the same layout that GetCustomPalette reads back; a null palette is stored as a
		/// count of 0.
		/// </summary>
		private static void SaveConfig()
		{
			using (ConfigurationScopeSelector selector = new ConfigurationScopeSelector(ConfigurationScope.Application))
			{
				if (palette == null)
				{
					Config.SetIntValue(typeof(ColorDialog), "ColorCount", 0);
				}
				else
				{
					Config.SetIntValue(typeof(ColorDialog), "ColorCount", palette.Length);

					for (int index = 0; index < palette.Length; index++)
					{
						Config.SetIntValue(typeof(ColorDialog), index, "Color", palette[index]);
					}
				}
			}
		}

		public ColorDialog()
		{
			// Default to solid colors only
			SolidColorOnly = true;

			// Allow custom colors
			AnyColor = true;

			// Display custom colors by default
			FullOpen = true;

			CustomColors = SwitchColorModel(palette);

			Color = latestColor;
		}

		/// <summary>
		/// Alpha is dropped in both directions, and assigning an empty color leaves the current
		/// selection unchanged.
		/// </summary>
		public new SX.Drawing.Color Color
		{
			get
			{
				System.Drawing.Color value = base.Color;
				return new SX.Drawing.Color(value.R, value.G, value.B);
			}
			set
			{
				if (!value.IsEmpty)
				{
					base.Color = System.Drawing.Color.FromArgb(value.R, value.G, value.B);
				}
			}
		}

		protected override bool RunDialog(IntPtr hwndOwner)
		{
			bool doesntCrash = base.RunDialog(hwndOwner);

			if (doesntCrash) // OK was pressed
			{
				int[] inPalette = SwitchColorModel(CustomColors);

				int previousLength = palette == null ? 0 : palette.Length;
				int newLength = inPalette == null ? 0 : inPalette.Length;
				// The flag ends false when the lengths differ or any entry differs, and only then
				// is the palette replaced and saved. Two null or empty palettes count as equal, so
				// nothing is written.
				bool isDifferent = true;

				if(newLength == previousLength)
				{
					for (int i = 0; i < newLength; i++)
					{
						if (inPalette[i] != palette[i])
						{
							isDifferent = false;
							break;
						}
					}
				}
				else
				{
					isDifferent = false;
				}

				if (!isDifferent)
				{
					palette = inPalette;
					
					SaveConfig();
				}
				// Read through the property above, so the remembered color carries no alpha.
				latestColor = Color;
			}

			return doesntCrash;
		}

		// Inverse red and blue color components to convert ZalsaNia to OS color and vice versa
		private int[] SwitchColorModel(int[] inPalette)
		{
			int[] outPalette = null;

			if (inPalette != null)
			{
				outPalette = new int[inPalette.Length];

				for (int index = 0; index < inPalette.Length; index++)
				{
					System.Drawing.Color color = System.Drawing.Color.FromArgb(inPalette[index]);

					// Example: 0x0000FF has R=0, G=0, B=255. Rebuilding it as (255, 0, 0) and
					// masking gives 0xFF0000. The mask removes the alpha byte that FromArgb sets,
					// and the swap undoes itself when applied twice.
					outPalette[index] = System.Drawing.Color.FromArgb(color.B, color.G, color.R).ToArgb() & 0xFFFFFF;
				}
			}

			return outPalette;
		}
	}
}
