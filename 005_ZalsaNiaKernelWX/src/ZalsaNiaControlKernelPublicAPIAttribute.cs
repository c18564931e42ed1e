using System;

namespace ZalsaNia.Kernel.WX
{
	/// <summary>
	/// Marks a type of the kernel that products built on the control kernel may use as public API.
	/// It carries no behaviour.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface | AttributeTargets.Enum | AttributeTargets.Delegate, Inherited = false)]
	public sealed class ZalsaNiaControlKernelPublicAPIAttribute : Attribute
	{
	}
}
