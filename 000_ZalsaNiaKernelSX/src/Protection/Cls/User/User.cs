using ZalsaNia.Kernel.SX.Protection.Cls.Api;

namespace ZalsaNia.Kernel.SX.Protection.Cls.User
{
	/// <summary>
	/// The user of the application signed in to the cloud licence service.
	/// </summary>
	public class User
	{
		private AuthenticatedUser profile;

		public User(AuthenticatedUser inProfile)
		{
			profile = inProfile;
		}

		public string Id => profile?.Id;

		/// <summary>
		/// Takes the profile the service gave last.
		/// </summary>
		public void UpdateProfile(AuthenticatedUser inProfile)
		{
			profile = inProfile;
		}
	}
}
