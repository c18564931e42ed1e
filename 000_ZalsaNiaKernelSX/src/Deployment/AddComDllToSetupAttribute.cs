using System;

namespace ZalsaNia.Kernel.SX.Deployment
{
	/// <summary>
	/// Puts the COM library it marks into the setups of a component, registered by the installation.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class AddComDllToSetupAttribute : Attribute
	{
		public AddComDllToSetupAttribute(SetupComponent inComponent)
		{
			Component = inComponent;
		}

		public SetupComponent Component { get; }
	}
}
