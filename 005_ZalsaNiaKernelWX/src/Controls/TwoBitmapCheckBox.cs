/*
 * A button-style check box whose image switches between a checked and an unchecked bitmap each
 * time Checked changes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using ZalsaNia.Kernel.SX.Drawing;
using Bitmap = System.Drawing.Bitmap;

namespace ZalsaNia.Kernel.WX.Controls
{
	[ToolboxBitmap(typeof(CheckBox))]
	internal sealed class TwoBitmapCheckBox : CheckBox
	{
		public TwoBitmapCheckBox()
		{
			Appearance = Appearance.Button;
			FlatStyle = FlatStyle.Standard;

			checkedBitmap = null;
			uncheckedBitmap = null;
		}

		public Bitmap CheckedBitmap
		{
			set 
			{	
				checkedBitmap = value;
				
				// This alters the given bitmap itself, and a null value throws here.
				checkedBitmap.MakeTransparent((System.Drawing.Color)ZalsaNia.Kernel.SX.Drawing.Color.ImageTransparentColor);

				// Only the first bitmap assigned becomes the image, even if it doesn't match the
				// current Checked state.
				if (Image == null)
					Image = checkedBitmap;
			}
			
			get { return checkedBitmap; }
		}

		public Bitmap UnCheckedBitmap
		{
			set 
			{ 
				uncheckedBitmap = value;

				uncheckedBitmap.MakeTransparent((System.Drawing.Color)ZalsaNia.Kernel.SX.Drawing.Color.ImageTransparentColor);
				if (Image == null)
					Image = uncheckedBitmap;
			}
			get { return uncheckedBitmap; }
		}

		protected override void OnCheckedChanged(EventArgs e)
		{
			base.OnCheckedChanged (e);

			// Image is matched to Checked only here, so a bitmap assigned later appears at the
			// next toggle.
			if (Checked)
				Image = checkedBitmap;
			else
				Image = uncheckedBitmap;
		}

		private Bitmap checkedBitmap;
		private Bitmap uncheckedBitmap;
	}
}
