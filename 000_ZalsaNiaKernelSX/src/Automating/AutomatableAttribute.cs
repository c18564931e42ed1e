using System;

namespace ZalsaNia.Kernel.Automating
{
	/// <summary>
	/// Tells whether a type is exposed to automation clients.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface | AttributeTargets.Enum, Inherited = false)]
	public sealed class AutomatableAttribute : Attribute
	{
		public AutomatableAttribute(bool inIsAutomatable)
		{
			IsAutomatable = inIsAutomatable;
		}

		public bool IsAutomatable { get; }
	}
}
