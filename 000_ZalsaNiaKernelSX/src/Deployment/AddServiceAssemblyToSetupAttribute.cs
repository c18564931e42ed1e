using System;

namespace ZalsaNia.Kernel.SX.Deployment
{
	/// <summary>
	/// Puts the service assembly it marks into the setups of a component, installed as a Windows service. Its name
	/// and description may hold {0}, replaced by the component the service is installed with.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class AddServiceAssemblyToSetupAttribute : Attribute
	{
		#region Fields

		private readonly string serviceName;
		private readonly string serviceDescription;

		#endregion

		#region Constructors

		public AddServiceAssemblyToSetupAttribute(SetupComponent inComponent, string inServiceName, string inServiceDescription)
		{
			Component = inComponent;
			serviceName = inServiceName;
			serviceDescription = inServiceDescription;
		}

		#endregion

		#region Properties

		public SetupComponent Component { get; }

		/// <summary>
		/// Whether the service starts with the system (else on demand).
		/// </summary>
		public bool AutoStart { get; set; }

		/// <summary>
		/// Names of the services the service needs started first.
		/// </summary>
		public string[] ServiceDependencies { get; set; } = new string[0];

		#endregion

		#region Methods

		public string GetServiceName(SetupComponent inComponent)
		{
			return string.Format(serviceName, inComponent);
		}

		public string GetServiceDescription(SetupComponent inComponent)
		{
			return string.Format(serviceDescription, inComponent);
		}

		#endregion
	}
}
