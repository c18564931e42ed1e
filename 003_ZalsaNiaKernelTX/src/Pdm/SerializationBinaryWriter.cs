using System;
using System.IO;
using BinaryWriter = ZalsaNia.Kernel.SX.IO.BinaryWriter;
using System.Runtime.Serialization;
using ZalsaNia.Kernel.SX.IO;
using Version = ZalsaNia.Kernel.SX.Version;

namespace ZalsaNia.Kernel.TX.Pdm
{
	/// <summary>
	/// Writes an object in the file layout into a <see cref="SerializationInfo"/>, for .NET serialization
	/// (the PDM client passes objects this way); <see cref="SerializationBinaryReader"/> reads it back.
	/// The bytes go into the info when the writer is closed or disposed.
	/// </summary>
	public sealed class SerializationBinaryWriter : BinaryWriter, IWriter, IDisposable
	{
		/// <summary>
		/// Name of the bytes in the serialization info.
		/// </summary>
		internal const string DataName = "Data";

		/// <summary>
		/// Gets or sets what gives the session in which objects are written.
		/// </summary>
		public static Func<SessionId> SessionIdProviderDelegate { get; set; }

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="inInfo"> serialization info that receives the bytes</param>
		public SerializationBinaryWriter(SerializationInfo inInfo)
			: base(new MemoryStream())
		{
			info = inInfo;
			FileVersion = Version.Current;
		}

		/// <summary>
		/// Puts the bytes written, with the version and the session, into the serialization info.
		/// </summary>
		public new void Close()
		{
			if (info != null)
			{
				Flush();
				info.AddValue("Version", Version.Current.ToString());
				info.AddValue("SessionId", (SessionIdProviderDelegate != null ? SessionIdProviderDelegate() : SessionId.Empty).ToString());
				info.AddValue(DataName, ((MemoryStream)Stream).ToArray());
				info = null;
			}
			base.Close();
		}

		/// <inheritdoc />
		public void Dispose()
		{
			Close();
		}

		#region Private

		private SerializationInfo info;

		#endregion
	}
}
