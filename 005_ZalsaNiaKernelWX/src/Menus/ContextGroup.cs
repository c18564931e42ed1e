using System;

namespace ZalsaNia.Kernel.WX.Menus
{
	/// <summary>
	/// Groups of the menu contexts: commands are offered in the context menu of the groups they support.
	/// </summary>
	[Flags]
	public enum ContextGroup : byte
	{
		/// <summary>No group.</summary>
		None = 0,

		/// <summary>Design (CAD) contexts.</summary>
		Cad = 1,

		/// <summary>Machining (CAM) contexts.</summary>
		Cam = 2,

		/// <summary>Every group.</summary>
		All = Cad | Cam
	}
}
