/*
 * Holds one shared instance of each cloud licence service, so the user Connector.IsConnected
 * stores is the one every caller reads.
 */
namespace ZalsaNia.Kernel.SX.Protection.Cls.Security.User
{
	/// <summary>
	/// The services of the cloud licence service.
	/// </summary>
	public static class ServiceProvider
	{
		/// <summary>
		/// Both constructors are internal, so callers outside the assembly get these instances only
		/// through these properties.
		/// </summary>
		private static readonly AuthenticationService authenticationService = new AuthenticationService();
		private static readonly License.LicenseService licenseService = new License.LicenseService();

		public static AuthenticationService AuthenticationService => authenticationService;

		public static License.LicenseService LicenseService => licenseService;
	}
}
