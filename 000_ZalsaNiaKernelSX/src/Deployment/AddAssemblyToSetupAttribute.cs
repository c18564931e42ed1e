using System;

namespace ZalsaNia.Kernel.SX.Deployment
{
	/// <summary>
	/// Puts the assembly it marks into the setups of a component.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class AddAssemblyToSetupAttribute : Attribute
	{
		public AddAssemblyToSetupAttribute(SetupComponent inComponent)
		{
			Component = inComponent;
		}

		public SetupComponent Component { get; }

		/// <summary>
		/// Whether the setup starts the assembly (an executable) at the end of the installation.
		/// </summary>
		public bool StartsOnInstall { get; set; }
	}
}
