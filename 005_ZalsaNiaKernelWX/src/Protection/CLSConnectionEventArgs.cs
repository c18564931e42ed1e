using System;
using ZalsaNia.Kernel.SX.Protection.Cls.User;

namespace ZalsaNia.Kernel.WX.Protection
{
	/// <summary>
	/// Data of the sign-in to the cloud licence service: the user signed in.
	/// </summary>
	public class CLSConnectionEventArgs : EventArgs
	{
		public CLSConnectionEventArgs(User inUser)
		{
			User = inUser;
		}

		public User User { get; }
	}
}
