using System;

namespace ZalsaNia.Kernel.WX.Drawing
{
	/// <summary>
	/// The state an item is drawn in by <see cref="Renderer"/>.
	/// </summary>
	[Flags]
	public enum ItemState
	{
		None = 0,
		Normal = None,
		Hot = 1,
		Selected = 2,
		Pressed = 4,
		Disabled = 8
	}
}
