using System;
using ZalsaNia.Kernel.SX.Collections.Generic;

namespace ZalsaNia.Kernel.TX.Pdm.Security
{
	/// <summary>
	/// The rights given to a group of users on a PDM object.
	/// </summary>
	[Serializable]
	public sealed class UserGroupPermissions
	{
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="inUserGroupId"> identifier of the group</param>
		/// <param name="inRights"> rights</param>
		public UserGroupPermissions(PdmObjectId inUserGroupId, List<Right> inRights)
		{
			userGroupId = inUserGroupId;
			rights = inRights;
		}

		/// <summary>
		/// Gets the identifier of the group.
		/// </summary>
		public PdmObjectId UserGroupId => userGroupId;
		/// <summary>
		/// Gets the rights.
		/// </summary>
		public List<Right> Rights => rights;

		#region Private

		private PdmObjectId userGroupId;
		private List<Right> rights;

		#endregion
	}
}
