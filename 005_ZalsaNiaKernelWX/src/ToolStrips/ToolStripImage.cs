/*
 * Tool-strip button that draws only its bitmap, centred at its natural size, and replaces the base
 * painting entirely; an optional tooltip can be given to the constructor.
 */
using System.Drawing;
using ZalsaNia.Kernel.SX;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.ToolStrips
{
	sealed class ToolStripImage : ToolStripButton
	{
		public ToolStripImage()
		{
			this.ImageTransparentColor = ZalsaNia.Kernel.SX.Drawing.Color.ImageTransparentColor;
		}

		public ToolStripImage( Bitmap inBitmap, string inToolTipText ) : this()
		{
			this.Image = inBitmap;

			if( inToolTipText != null )
			{
				this.ToolTipText = inToolTipText;
				// Turning AutoToolTip off makes the given tooltip text show instead of one taken
				// from Text.
				this.AutoToolTip = false;
			}
		}

		protected override void OnPaint( PaintEventArgs e )
		{
			if( this.Image != null )
				e.Graphics.DrawImage( this.Image, ( this.Width - this.Image.Width ) / 2, ( this.Height - this.Image.Height ) / 2 );
		}
	}
}
