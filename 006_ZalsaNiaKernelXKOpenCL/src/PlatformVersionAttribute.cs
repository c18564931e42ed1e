using System;

namespace ZalsaNia.Kernel.XK.OpenCL
{
	/// <summary>
	/// Marks the lowest platform version a type, member or value needs, on the scale
	/// major * 10 + minor (11 is 1.1, 20 is 2.0); Deprecated names the version that deprecated it.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
	public sealed class PlatformVersionAttribute : Attribute
	{
		public PlatformVersionAttribute(int inVersion)
		{
			Version = inVersion;
		}

		public int Version { get; }

		/// <summary>
		/// 0 when the item is not deprecated.
		/// </summary>
		public int Deprecated { get; set; }
	}
}
