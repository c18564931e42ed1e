using System;

namespace ZalsaNia.Kernel.TX.Pdm
{
	/// <summary>
	/// Which revisions of the documents a search returns.
	/// </summary>
	[Serializable]
	public enum RevisionFilter : byte
	{
		/// <summary>
		/// Every revision.
		/// </summary>
		All,
		/// <summary>
		/// The last minor revision of the last major revision that is not obsolete.
		/// </summary>
		LastNotObsoleteMajorRevision
	}
}
