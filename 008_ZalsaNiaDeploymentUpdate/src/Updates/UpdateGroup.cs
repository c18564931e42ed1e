/*
 * Groups BaseUpdate entries that share a major.minor version and an update type. Equals and GetKey
 * both rest on that version and type pair. CompareTo orders groups newest version first, then by
 * update type name.
 */
using System;
using System.Diagnostics;
using VersionNumber = ZalsaNia.Kernel.SX.Version;

namespace ZalsaNia.Deployment.Update.Updates
{
	[DebuggerDisplay("Version = {Version} UpdateType = {UpdateType}")]
	internal class UpdateGroup : IEquatable<UpdateGroup>, IComparable<UpdateGroup>
	{
		#region Fields
		private VersionNumber version;
		private UpdateType updateType;
		private BaseUpdateList updates = new BaseUpdateList();
		#endregion

		#region Constructor
		public UpdateGroup( int inMajorVersion, int inMinorVersion, UpdateType inUpdateType )
		{
			// Build and revision are fixed at zero, so groups differ only by major and minor.
			this.version = new VersionNumber( inMajorVersion, inMinorVersion, 0, 0 );
			this.updateType = inUpdateType;
		}
		#endregion

		#region Public Properties
		public VersionNumber Version
		{
			get { return version; }
		}

		public UpdateType UpdateType
		{
			get { return updateType; }
		}

		public BaseUpdateList Updates
		{
			get { return updates; }
		}
		#endregion

		#region Public Methods
		public bool Equals(UpdateGroup inOther)
		{
			return this.Version.Equals(inOther.Version) && this.UpdateType == inOther.UpdateType;
		}
		#endregion
		
		#region public/private overriden methods

		public string GetKey()
		{
			// A null UpdateType leaves the key as the version string followed by a single space.
			return this.Version.GetMajorMinorString() + " " + this.UpdateType?.ToString();
		}

		public int CompareTo(UpdateGroup inOther)
		{
			if(this.Version != inOther.Version)
			{
				// Negated so that higher versions sort first; for example, 6.2 comes before 6.1.
				return -this.Version.CompareTo(inOther.Version);
			}
			
			return this.UpdateType.Name.CompareTo(inOther.UpdateType.Name);

		}
		#endregion
	}
}
