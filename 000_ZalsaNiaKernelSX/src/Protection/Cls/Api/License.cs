using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZalsaNia.Kernel.SX.Protection.Cls.Api
{
	/// <summary>
	/// A licence the cloud licence service offers to the user: for a module or a group of a provider.
	/// </summary>
	[DataContract]
	public sealed class License
	{
		#region Properties

		[DataMember(Name = "licenseId")]
		public string LicenseId { get; set; }

		[DataMember(Name = "publisher")]
		public string Publisher { get; set; }

		[DataMember(Name = "moduleName")]
		public string ModuleName { get; set; }

		/// <summary>
		/// Identifier of the module, when the licence is for a module.
		/// </summary>
		[DataMember(Name = "moduleId")]
		public uint? ModuleId { get; set; }

		/// <summary>
		/// Identifier of the group, when the licence is for a group.
		/// </summary>
		[DataMember(Name = "groupId")]
		public uint? GroupId { get; set; }

		[DataMember(Name = "groupModuleIds")]
		public List<uint> GroupModuleIds { get; set; }

		[DataMember(Name = "applications")]
		public List<string> Applications { get; set; }

		/// <summary>
		/// Version, "major.minor".
		/// </summary>
		[DataMember(Name = "version")]
		public string Version { get; set; }

		/// <summary>
		/// Standalone, Floating or User.
		/// </summary>
		[DataMember(Name = "licenseType")]
		public string LicenseType { get; set; }

		/// <summary>
		/// End of the licence, <see cref="DateTime.MinValue"/> for none.
		/// </summary>
		[DataMember(Name = "expiresAt")]
		public DateTime ExpiresAt { get; set; }

		/// <summary>
		/// Whether an administrator gave the licence to the user.
		/// </summary>
		[DataMember(Name = "adminAttributed")]
		public bool AdminAttributed { get; set; }

		#endregion

		#region Methods

		public LicenseModuleDefinition GetModuleDefinition()
		{
			return ModuleId == null ? null : LicenseModuleDefinitionStore.Get(Publisher, ModuleId.Value, ModuleName, Applications);
		}

		public LicenseGroupDefinition GetGroupDefinition()
		{
			return GroupId == null ? null : LicenseGroupDefinitionStore.Get(Publisher, GroupId.Value, ModuleName, GroupModuleIds, Applications);
		}

		public SX.Version GetVersion()
		{
			return new SX.Version(Version);
		}

		#endregion
	}
}
