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

		/// <summary>
		/// Version of this kernel, the current version until the application sets its own.
		/// </summary>
		private static Version current = new Version(7, 18, 314, 0);

		private static VersionState currentState = VersionState.Development;

		private static VersionIteration currentIteration = VersionIteration.None;

		/// <summary>
		/// Version of the host application the current version is based on, empty when there is none.
		/// </summary>
		private static Version host = Empty;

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

		/// <summary>
		/// Version of the running product.
		/// </summary>
		public static Version Current => current;

		/// <summary>
		/// Whether the running product is a released (gold) version.
		/// </summary>
		public static bool IsCurrentRelease => currentState == VersionState.Gold;

		/// <summary>
		/// Whether the running product is a development version.
		/// </summary>
		public static bool IsCurrentDevelopment => currentState == VersionState.Development;

		/// <summary>
		/// Whether the running revision is the last one of its version: no further correction will be made.
		/// This kernel line still gets corrections.
		/// </summary>
		public static bool IsCurrentRevisionLast => false;

		/// <summary>
		/// Name of the state and iteration of the running version, e.g. "Beta b" or "Development".
		/// </summary>
		public static string CurrentIterationName
		{
			get
			{
				string lName = currentState.ToString();
				if (currentIteration != VersionIteration.None)
					lName += " " + currentIteration.ToString().ToLowerInvariant();
				return lName;
			}
		}

		/// <summary>
		/// Date the running kernel was built (written) on.
		/// </summary>
		public static DateTime CurrentVersionDate => System.IO.File.GetLastWriteTime(typeof(Version).Assembly.Location);

		#endregion

		#region Methods

		/// <summary>
		/// Sets the version of the running product; a null or empty text keeps the kernel version.
		/// </summary>
		public static void SetCurrent(string inVersionString, VersionState inState, VersionIteration inIteration)
		{
			if (!string.IsNullOrEmpty(inVersionString))
				current = new Version(inVersionString);
			currentState = inState;
			currentIteration = inIteration;
		}

		/// <summary>
		/// Sets the version of the host application the running product is based on.
		/// </summary>
		public static void SetHost(string inVersionString)
		{
			host = new Version(inVersionString);
		}

		/// <summary>
		/// Throws when a file written by <paramref name="inFileVersion"/> can not be read by the running version:
		/// a file of a later version.
		/// </summary>
		public static void CheckCurrentCanRead(Version inFileVersion)
		{
			if (inFileVersion > current)
				throw new Exception(String.TranslateAndFormat(null, "This file was saved with version {0} and can not be read by version {1}. Please update.", inFileVersion.GetReadableString(), current.GetReadableString()));
		}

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

		/// <summary>
		/// Whether this version is after major.minor.build: a later build (its revisions are of that build).
		/// </summary>
		public bool IsAfter(int inMajor, int inMinor, int inBuild)
		{
			return new Version(mMajor, mMinor, mBuild, 0).CompareTo(new Version(inMajor, inMinor, inBuild, 0)) > 0;
		}

		/// <summary>
		/// Whether this version is of major.minor with a build before the given one.
		/// </summary>
		public bool IsBuildBefore(int inMajor, int inMinor, int inBuild)
		{
			return mMajor == inMajor && mMinor == inMinor && mBuild < inBuild;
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

		/// <summary>
		/// The version packed in an int as written in files, keeping the order: major (7 bits), minor (8), build (10), revision (6).
		/// </summary>
		public static explicit operator int(Version inVersion)
		{
			return inVersion.mMajor << 24 | inVersion.mMinor << 16 | inVersion.mBuild << 6 | inVersion.mRevision;
		}

		public static explicit operator Version(int inValue)
		{
			return new Version(inValue >> 24, inValue >> 16 & 0xFF, inValue >> 6 & 0x3FF, inValue & 0x3F);
		}

		public static explicit operator Version(System.Version inVersion)
		{
			return new Version(inVersion.Major, inVersion.Minor, System.Math.Max(inVersion.Build, 0), System.Math.Max(inVersion.Revision, 0));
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
