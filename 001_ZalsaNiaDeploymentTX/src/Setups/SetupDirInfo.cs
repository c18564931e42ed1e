using System;

namespace ZalsaNia.Deployment.TX.Setups
{
	/// <summary>
	/// Describes a temporary setup folder.
	/// </summary>
	internal class SetupDirInfo
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SetupDirInfo" /> class.
		/// </summary>
		/// <param name="inMSIComponentId">The MS i component id.</param>
		/// <param name="inGuid">The temporary folder component GUID .</param>
		public SetupDirInfo(int inMSIComponentId, Guid inGuid)
		{
			// Id holds the MSI component id passed in.
			Id = inMSIComponentId;
			Guid = inGuid;
		}

		/// <summary>
		/// RFU
		/// </summary>
		public int Id;

		/// <summary>
		/// The temporary folder GUID.
		/// </summary>
		public Guid Guid;
	}
}
