using System;

namespace ZalsaNia.Kernel.Automating
{
	/// <summary>
	/// Version of the product an automation type or member is available since.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, Inherited = false)]
	public sealed class AvailableSinceVersionAttribute : Attribute
	{
		/// <summary>
		/// <paramref name="inVersionText"/>: "major.minor[.build[.revision]]".
		/// </summary>
		public AvailableSinceVersionAttribute(string inVersionText)
		{
			VersionText = inVersionText;
			SX.Version lVersion = new SX.Version(inVersionText);
			Version = lVersion.Major * 100 * 1000 * 1000 + lVersion.Minor * 1000 * 1000 + lVersion.Build * 1000 + lVersion.Revision;
		}

		/// <summary>
		/// The version packed in an int: major * 10^8 + minor * 10^6 + build * 10^3 + revision.
		/// </summary>
		public int Version { get; }

		public string VersionText { get; }
	}
}
