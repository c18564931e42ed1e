namespace ZalsaNia.Kernel.SX.Protection
{
	/// <summary>
	/// State of one licence. The licences dialog shows it through the resources of this type ("$" + name).
	/// </summary>
	public enum LicenseStatus
	{
		/// <summary>
		/// Granted and in force.
		/// </summary>
		Active,

		/// <summary>
		/// In force, but expiring soon.
		/// </summary>
		Warning,

		/// <summary>
		/// Switched off by the user.
		/// </summary>
		Inactive,

		/// <summary>
		/// Not granted: no dongle or computer matching it, or no server lending it.
		/// </summary>
		Unavailable,

		Expired,

		/// <summary>
		/// The clock of the computer was set back, so dates cannot be checked.
		/// </summary>
		SystemDateInvalid,

		/// <summary>
		/// Another licence installed grants the same.
		/// </summary>
		DuplicateLicense,

		/// <summary>
		/// The licence could not be checked.
		/// </summary>
		Error,

		/// <summary>
		/// A dongle licence being received; no licence of this runtime is.
		/// </summary>
		UnderHaspLicenseReceptionTime
	}
}
