using System.Drawing;

namespace ZalsaNia.Kernel.WX.Docking
{
	/// <summary>Represents a method to handle context menu requests.</summary>
	/// <param name="screenPos">Mouse position on screen.</param>
	internal delegate void ContextMenuRequestedHandler(Point screenPos);
}
