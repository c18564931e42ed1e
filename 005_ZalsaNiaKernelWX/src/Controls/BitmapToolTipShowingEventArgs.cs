using System.Drawing;

using ZalsaNia.Kernel.WX.Controls;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// Provides data for the BitmapToolTip event.
	/// </summary>
	public sealed class BitmapToolTipShowingEventArgs : IndexToolTipShowingEventArgs
	{
		/// <summary>
		/// Bitmap to show when user hovers a row.
		/// </summary>
		public Bitmap BitmapToShow;
	}
}
