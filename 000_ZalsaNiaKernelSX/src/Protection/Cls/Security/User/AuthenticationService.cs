using ZalsaNia.Kernel.SX.Protection.Cls.Api;

namespace ZalsaNia.Kernel.SX.Protection.Cls.Security.User
{
	/// <summary>
	/// The user signed in to the cloud licence service, as <see cref="Connector.IsConnected"/> found last.
	/// </summary>
	public sealed class AuthenticationService
	{
		internal AuthenticationService()
		{
		}

		/// <summary>
		/// The user signed in, null when none.
		/// </summary>
		public AuthenticatedUser User { get; internal set; }
	}
}
