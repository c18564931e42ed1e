using System;

namespace ZalsaNia.Kernel.SX.Protection
{
	/// <summary>
	/// A licence installed on this computer: for a module or a group of modules of a provider.
	/// </summary>
	public abstract class License
	{
		#region Fields

		/// <summary>
		/// Days before its expiration from which a licence is shown as about to expire.
		/// </summary>
		internal const int WarningDays = 15;

		private bool isActive = true;

		#endregion

		#region Properties

		/// <summary>
		/// Name of the group, or else of the module.
		/// </summary>
		public string Name => Group != null ? Group.Name : Module != null ? Module.Name : string.Empty;

		public virtual string Provider => Group != null ? Group.Provider : Module != null ? Module.Provider : string.Empty;

		public LicenseModuleDefinition Module { get; protected set; }

		public LicenseGroupDefinition Group { get; protected set; }

		public Version Version { get; protected set; }

		public virtual DateTime? ExpirationDate => null;

		public bool IsActive => isActive;

		/// <summary>
		/// Whether the licence is a professional one (not an education licence).
		/// </summary>
		public virtual bool IsProfessional => true;

		public virtual bool IsJapaneseLocalizationLicense => false;

		/// <summary>
		/// Whether the licence grants what it is for now.
		/// </summary>
		internal bool IsInForce
		{
			get
			{
				LicenseStatus lStatus = GetStatus();
				return lStatus == LicenseStatus.Active || lStatus == LicenseStatus.Warning;
			}
		}

		/// <summary>
		/// Name of the kind of licence, as the cloud licence service names it (Standalone, Floating or User).
		/// </summary>
		internal abstract string TypeName { get; }

		#endregion

		#region Methods

		public abstract LicenseStatus GetStatus();

		/// <summary>
		/// Switches the licence on or off. With inCheck, switching on also checks at once that the licence can be had,
		/// and false is returned when it cannot.
		/// </summary>
		public virtual bool SetActive(bool inActive, bool inCheck)
		{
			isActive = inActive;
			return !inActive || !inCheck || IsInForce;
		}

		/// <summary>
		/// Whether the licence is for module inModuleId of its provider, directly or through its group.
		/// </summary>
		internal bool Grants(uint inModuleId)
		{
			return (Module != null && Module.Identifier == inModuleId) || (Group != null && Group.ModuleIds.Contains(inModuleId));
		}

		/// <summary>
		/// Whether the licence is for the same module or group as inModule or inGroup.
		/// </summary>
		internal bool IsFor(LicenseModuleDefinition inModule, LicenseGroupDefinition inGroup)
		{
			if (inGroup != null)
				return Group != null && Group.Provider == inGroup.Provider && Group.Identifier == inGroup.Identifier;
			return inModule != null && Module != null && Module.Provider == inModule.Provider && Module.Identifier == inModule.Identifier;
		}

		/// <summary>
		/// The status a licence ending at inEndDate has from the dates: expired, about to expire or active.
		/// </summary>
		internal static LicenseStatus GetDateStatus(DateTime? inEndDate)
		{
			if (inEndDate == null)
				return LicenseStatus.Active;
			if (!SystemDateVerifier.IsDateValid)
				return LicenseStatus.SystemDateInvalid;
			DateTime lNow = DateTime.UtcNow;
			if (inEndDate.Value.ToUniversalTime() <= lNow)
				return LicenseStatus.Expired;
			if (inEndDate.Value.ToUniversalTime() <= lNow.AddDays(WarningDays))
				return LicenseStatus.Warning;
			return LicenseStatus.Active;
		}

		/// <summary>
		/// The line that stores the licence in the licences file, or null for a licence not kept.
		/// </summary>
		internal abstract string ToFileLine();

		#endregion
	}
}
