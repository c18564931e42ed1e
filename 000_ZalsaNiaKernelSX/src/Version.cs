using System;

namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// Version of the product (major, minor, build, revision), as stored in documents and compared by the updater.
	/// </summary>
	[Serializable]
	public struct Version : IComparable<Version>, IEquatable<Version>
	{
		#region Fields

		public static readonly Version Empty = new Version(0, 0, 0, 0);

		private readonly int mMajor;
		private readonly int mMinor;
		private readonly int mBuild;
		private readonly int mRevision;

		#endregion

		#region Constructors

		public Version(int inMajor, int inMinor, int inBuild, int inRevision)
		{
			mMajor = inMajor;
			mMinor = inMinor;
			mBuild = inBuild;
			mRevision = inRevision;
		}

		/// <summary>
		/// Parses "major.minor[.build[.revision]]".
		/// </summary>
		public Version(string inText)
		{
			System.Version lVersion = System.Version.Parse(inText);
			mMajor = lVersion.Major;
			mMinor = lVersion.Minor;
			mBuild = lVersion.Build < 0 ? 0 : lVersion.Build;
			mRevision = lVersion.Revision < 0 ? 0 : lVersion.Revision;
		}

		#endregion

		#region Properties

		public int Major => mMajor;

		public int Minor => mMinor;

		public int Build => mBuild;

		public int Revision => mRevision;

		public bool IsEmpty => this == Empty;

		#endregion

		#region Methods

		public int CompareTo(Version inOther)
		{
			int lResult = mMajor.CompareTo(inOther.mMajor);
			if (lResult == 0)
				lResult = mMinor.CompareTo(inOther.mMinor);
			if (lResult == 0)
				lResult = mBuild.CompareTo(inOther.mBuild);
			if (lResult == 0)
				lResult = mRevision.CompareTo(inOther.mRevision);
			return lResult;
		}

		/// <summary>
		/// Whether this version is before major.minor.build.
		/// </summary>
		public bool IsBefore(int inMajor, int inMinor, int inBuild)
		{
			return CompareTo(new Version(inMajor, inMinor, inBuild, 0)) < 0;
		}

		public bool IsEqualOrAfter(int inMajor, int inMinor, int inBuild)
		{
			return !IsBefore(inMajor, inMinor, inBuild);
		}

		/// <summary>
		/// "major.minor", the form used in folder and registry names.
		/// </summary>
		public string GetMajorMinorString()
		{
			return mMajor + "." + mMinor;
		}

		/// <summary>
		/// "major.minor.build", the form shown to users.
		/// </summary>
		public string GetReadableString()
		{
			return mMajor + "." + mMinor + "." + mBuild;
		}

		public override string ToString()
		{
			return mMajor + "." + mMinor + "." + mBuild + "." + mRevision;
		}

		public bool Equals(Version inOther)
		{
			return CompareTo(inOther) == 0;
		}

		public override bool Equals(object inObject)
		{
			return inObject is Version lVersion && Equals(lVersion);
		}

		public override int GetHashCode()
		{
			return ((mMajor * 397 ^ mMinor) * 397 ^ mBuild) * 397 ^ mRevision;
		}

		public static bool operator ==(Version inLeft, Version inRight) => inLeft.CompareTo(inRight) == 0;

		public static bool operator !=(Version inLeft, Version inRight) => inLeft.CompareTo(inRight) != 0;

		public static bool operator <(Version inLeft, Version inRight) => inLeft.CompareTo(inRight) < 0;

		public static bool operator >(Version inLeft, Version inRight) => inLeft.CompareTo(inRight) > 0;

		public static bool operator <=(Version inLeft, Version inRight) => inLeft.CompareTo(inRight) <= 0;

		public static bool operator >=(Version inLeft, Version inRight) => inLeft.CompareTo(inRight) >= 0;

		#endregion
	}
}
