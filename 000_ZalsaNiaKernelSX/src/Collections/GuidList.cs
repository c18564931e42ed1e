using System;

namespace ZalsaNia.Kernel.SX.Collections
{
	/// <summary>
	/// List of guids.
	/// </summary>
	[Serializable]
	public class GuidList : Generic.List<System.Guid>
	{
	}
}
