namespace ZalsaNia.Kernel.SX.Protection
{
	/// <summary>
	/// State of the protection of the whole application, as <see cref="LicenseManager.Status"/> gives it. Callers
	/// name the same state several ways; those names are aliases.
	/// </summary>
	public enum ProtectionStatus
	{
		/// <summary>
		/// No licence for the required modules, and no evaluation running.
		/// </summary>
		Unlicensed = 0,

		/// <summary>
		/// The name the licences dialog uses for <see cref="Unlicensed"/>.
		/// </summary>
		Standalone = Unlicensed,

		/// <summary>
		/// No licence, but inside the evaluation period of the evaluation modules.
		/// </summary>
		Evaluation = 1,

		/// <summary>
		/// A licence for the required modules is in force.
		/// </summary>
		Valid = 2,

		LicensedVersion = Valid,

		Authorized = Valid,

		/// <summary>
		/// The name the start-up check uses for <see cref="Valid"/>; it then asks for the licences about to expire.
		/// </summary>
		UsableButLicensedForLessDaysThanExpected = Valid,

		/// <summary>
		/// Never the state of this manager: callers skip their licence check for it, and nothing may.
		/// </summary>
		Corrupt = 3,

		/// <summary>
		/// Never the state of this manager, as <see cref="Corrupt"/>.
		/// </summary>
		OrdersError = 4,

		/// <summary>
		/// Never the state of this manager, as <see cref="Corrupt"/>.
		/// </summary>
		FakeAlwaysValid = 5,

		/// <summary>
		/// Never the state of this manager, as <see cref="Corrupt"/>.
		/// </summary>
		FloatingLicenseNotAvailable = 6
	}
}
