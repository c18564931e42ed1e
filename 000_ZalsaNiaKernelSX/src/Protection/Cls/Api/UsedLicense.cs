using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZalsaNia.Kernel.SX.Protection.Cls.Api
{
	/// <summary>
	/// A licence of the cloud licence service in use: by whom, on which computer, in which processes.
	/// </summary>
	[DataContract]
	public sealed class UsedLicense
	{
		[DataMember(Name = "licenseId")]
		public string LicenseId { get; set; }

		[DataMember(Name = "moduleId")]
		public string ModuleId { get; set; }

		[DataMember(Name = "moduleName")]
		public string ModuleName { get; set; }

		[DataMember(Name = "userName")]
		public string UserName { get; set; }

		[DataMember(Name = "computerName")]
		public string ComputerName { get; set; }

		/// <summary>
		/// Process identifiers (<see cref="License.LicenseService.ProcessIdentifier"/>) holding the licence.
		/// </summary>
		[DataMember(Name = "applicationIds")]
		public List<string> ApplicationIds { get; set; }
	}
}
