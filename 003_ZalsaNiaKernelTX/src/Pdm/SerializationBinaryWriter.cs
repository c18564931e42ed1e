using System;
using System.IO;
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
	public sealed class SerializationBinaryWriter : BinaryWriter, IWriter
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
		}

		/// <inheritdoc />
		public Version FileVersion
		{
			get { return Version.Current; }
		}
		/// <inheritdoc />
		public long Position
		{
			get { return OutStream.Position; }
			set { OutStream.Position = value; }
		}
		/// <inheritdoc />
		public Stream Stream
		{
			get { return OutStream; }
		}

		/// <summary>
		/// Puts the bytes written, with the version and the session, into the serialization info.
		/// </summary>
		protected override void Dispose(bool inDisposing)
		{
			if (info != null)
			{
				Flush();
				info.AddValue("Version", Version.Current.ToString());
				info.AddValue("SessionId", (SessionIdProviderDelegate != null ? SessionIdProviderDelegate() : SessionId.Empty).ToString());
				info.AddValue(DataName, ((MemoryStream)OutStream).ToArray());
				info = null;
			}
			base.Dispose(inDisposing);
		}

		#region Private

		private SerializationInfo info;

		#endregion
	}
}
