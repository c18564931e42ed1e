using System.Drawing;

namespace ZalsaNia.Kernel.WX.Docking
{
	/// <summary>
	/// A control resized by dragging one of its <see cref="ResizeBar"/>s.
	/// </summary>
	internal interface IResizableControl
	{
		/// <summary>Colour of the bars.</summary>
		Color ResizeBarColor { get; }

		/// <summary>Thickness of the bars in pixels.</summary>
		int ResizeBarVector { get; }

		/// <summary>Colour behind the bars.</summary>
		Color BackgroundColor { get; }

		/// <summary>Tells whether the bar may be dragged now.</summary>
		bool CanBeResized(ResizeBar bar);

		/// <summary>
		/// Called when a drag of the bar starts; gives the screen rectangle the bar may move in, and
		/// false to refuse the drag.
		/// </summary>
		bool StartResizeOperation(ResizeBar bar, ref Rectangle screenBoundary);

		/// <summary>Called when the drag ends; delta is how far the bar moved along its axis.</summary>
		void EndResizeOperation(ResizeBar bar, int delta);
	}
}
