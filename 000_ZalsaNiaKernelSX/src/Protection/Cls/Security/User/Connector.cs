using System.Threading.Tasks;
using ZalsaNia.Kernel.SX.Protection.Cls.Api;

namespace ZalsaNia.Kernel.SX.Protection.Cls.Security.User
{
	/// <summary>
	/// The connection of this computer to the cloud licence service.
	/// </summary>
	public static class Connector
	{
		/// <summary>
		/// The profile of the user signed in to the service, null when no user is or the service cannot be reached;
		/// <see cref="AuthenticationService.User"/> is set to it.
		/// </summary>
		public static Task<AuthenticatedUser> IsConnected()
		{
			return Task.Run(() =>
			{
				Reply<AuthenticatedUser> lReply = License.LicenseService.Call<Reply<AuthenticatedUser>>("user/profile", new string[0]);
				AuthenticatedUser lUser = lReply != null && lReply.IsSucceed ? lReply.Result : null;
				ServiceProvider.AuthenticationService.User = lUser;
				return lUser;
			});
		}
	}
}
