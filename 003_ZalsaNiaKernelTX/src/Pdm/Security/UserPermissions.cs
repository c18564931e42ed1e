using System;
using ZalsaNia.Kernel.SX.Collections.Generic;

namespace ZalsaNia.Kernel.TX.Pdm.Security
{
	/// <summary>
	/// The rights given to a user on a PDM object.
	/// </summary>
	[Serializable]
	public sealed class UserPermissions
	{
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="inUserId"> identifier of the user</param>
		/// <param name="inRights"> rights</param>
		public UserPermissions(UserId inUserId, List<Right> inRights)
		{
			userId = inUserId;
			rights = inRights;
		}

		/// <summary>
		/// Gets the identifier of the user.
		/// </summary>
		public UserId UserId => userId;
		/// <summary>
		/// Gets the rights.
		/// </summary>
		public List<Right> Rights => rights;

		#region Private

		private UserId userId;
		private List<Right> rights;

		#endregion
	}
}
