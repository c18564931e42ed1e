using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Drawing;
using Bitmap = System.Drawing.Bitmap;
using Color = System.Drawing.Color;

namespace ZalsaNia.Kernel.WX.Controls
{
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(Button))]
	internal sealed class ArrowButton : PictureBox
	{
		public ArrowButton()
		{
			Size = new Size(19, 19);

			enabledUpBitmap = new Bitmap(GetType(), "ArrowButtonUp.bmp");
			// The greyed copies are made from the enabled images after the first transparency
			// pass. Both copies then have ImageTransparentColor cleared as well.
			enabledUpBitmap.MakeTransparent();
			disabledUpBitmap = ToolStripRenderer.CreateDisabledImage(enabledUpBitmap) as Bitmap;
			enabledUpBitmap.MakeTransparent(Color.ImageTransparentColor);
			disabledUpBitmap.MakeTransparent(Color.ImageTransparentColor);
			upBitmap = enabledUpBitmap;

			enabledDownBitmap = new Bitmap(GetType(), "ArrowButtonDown.bmp");
			enabledDownBitmap.MakeTransparent();
			disabledDownBitmap = ToolStripRenderer.CreateDisabledImage(enabledDownBitmap) as Bitmap;
			enabledDownBitmap.MakeTransparent(Color.ImageTransparentColor);
			disabledDownBitmap.MakeTransparent(Color.ImageTransparentColor);
			downBitmap = enabledDownBitmap;

			Image = upBitmap;
		}

		[Category("ZalsaNia")]
		[Description("Tells or sets whether the arrow is up.")]
		[DefaultValue(true)]
		public bool IsUp
		{
			get
			{
				return (isUp);
			}
			set
			{
				if (isUp != value)
				{
					isUp = value;

					if (isUp)
						Image = upBitmap;
					else Image = downBitmap;
				}
			}
		}

		/// <summary>
		/// Swaps the image set so the arrow keeps its direction while it is greyed out or restored.
		/// </summary>
		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);

			if (Enabled)
			{
				upBitmap = enabledUpBitmap;
				downBitmap = enabledDownBitmap;
			}
			else
			{
				upBitmap = disabledUpBitmap;
				downBitmap = disabledDownBitmap;
			}

			if (isUp)
				Image = upBitmap;
			else Image = downBitmap;
		}

		private Bitmap upBitmap;
		private Bitmap downBitmap;
		private Bitmap enabledUpBitmap;
		private Bitmap enabledDownBitmap;
		private Bitmap disabledUpBitmap;
		private Bitmap disabledDownBitmap;
		private bool isUp = true;
	}
}
