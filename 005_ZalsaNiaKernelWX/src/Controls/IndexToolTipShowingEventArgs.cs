using System;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// Data of the event raised before the tool tip of an item of a list is shown: handlers may change the
	/// item index and give the two lines of the tool tip.
	/// </summary>
	public class IndexToolTipShowingEventArgs : EventArgs
	{
		/// <summary>
		/// The index of the item the tool tip is about.
		/// </summary>
		public int Index;

		/// <summary>
		/// The first line of the tool tip.
		/// </summary>
		public string TextTop;

		/// <summary>
		/// The second line of the tool tip.
		/// </summary>
		public string TextBottom;
	}
}
