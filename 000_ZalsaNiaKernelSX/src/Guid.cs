using System;
using System.Runtime.InteropServices;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// Guids read and written through <see cref="IReader"/> and <see cref="IWriter"/>, and type Guids.
	/// </summary>
	public static class Guid
	{
		public static void Read(IReader inReader, ref System.Guid outGuid)
		{
			outGuid = new System.Guid(inReader.ReadBytes(16));
		}

		public static void Write(System.Guid inGuid, IWriter inWriter)
		{
			inWriter.Write(inGuid.ToByteArray());
		}

		/// <summary>
		/// Throws when the type has no explicit <see cref="GuidAttribute"/>: its Guid would change with its name.
		/// </summary>
		public static void CheckTypeHasExplicitGuidAttribute(Type inType)
		{
			if (!inType.IsDefined(typeof(GuidAttribute), false))
				throw new Exception(string.Format("Type {0} has no explicit GUID.", inType.FullName));
		}
	}
}
