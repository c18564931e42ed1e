using System;

namespace ZalsaNia.Kernel.SX.Collections.Generic
{
	/// <summary>
	/// An object (a list of items) that tells which object owns it, and when that changes.
	/// </summary>
	public interface IOwnerProvider
	{
		object Owner { get; }

		event EventHandler OwnerChanged;
	}
}
