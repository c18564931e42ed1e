using System.IO;
using System.IO.Compression;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// Writes a checksummed block into a stream: <see cref="PrepareStream"/>, then write the content through <see cref="Writer"/>,
	/// then <see cref="CloseStream"/> writes the block; a <see cref="Decompressor"/> reads it back.
	/// <para>
	/// Block layout: a byte (the <see cref="CompressionType"/>, with <see cref="CompressedLengthFlag"/> when the length is
	/// 7-bit encoded), the length of the stored content (Int64, or 7-bit encoded), the checksum of the stored content (UInt64),
	/// the stored content. A block of type None stores the content as it is.
	/// </para>
	/// </summary>
	public sealed class Compressor
	{
		#region Fields

		internal const byte CompressedLengthFlag = 0x80;

		private readonly Version fileVersion;

		private CompressionType compressionType;

		private BlockWriter writer;

		#endregion

		#region Constructors

		/// <summary>
		/// <paramref name="inFileVersion"/>: version of the file the block is written in.
		/// </summary>
		public Compressor(Version inFileVersion)
		{
			fileVersion = inFileVersion;
			DoesCompressBlockLength = true;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Whether the length of the block is 7-bit encoded (in 1 to 9 bytes) rather than written in 8.
		/// </summary>
		public bool DoesCompressBlockLength { get; set; }

		/// <summary>
		/// Writer of the content of the block.
		/// </summary>
		public IWriter Writer => writer;

		#endregion

		#region Methods

		/// <summary>
		/// Starts a block of the given type that will be written to <paramref name="inWriter"/>.
		/// </summary>
		public void PrepareStream(IWriter inWriter, CompressionType inCompressionType)
		{
			compressionType = inCompressionType;
			writer = new BlockWriter(fileVersion);
		}

		/// <summary>
		/// Writes the block to <paramref name="inWriter"/>.
		/// </summary>
		public void CloseStream(IWriter inWriter)
		{
			byte[] lContent = writer.ToArray();
			if (compressionType == CompressionType.Deflate)
			{
				using (MemoryStream lCompressed = new MemoryStream())
				{
					using (DeflateStream lDeflate = new DeflateStream(lCompressed, CompressionLevel.Optimal, true))
						lDeflate.Write(lContent, 0, lContent.Length);
					lContent = lCompressed.ToArray();
				}
			}
			inWriter.Write((byte)((byte)compressionType | (DoesCompressBlockLength ? CompressedLengthFlag : 0)));
			if (DoesCompressBlockLength)
			{
				ulong lLength = (ulong)lContent.LongLength;
				for (; lLength >= 0x80; lLength >>= 7)
					inWriter.Write((byte)(lLength | 0x80));
				inWriter.Write((byte)lLength);
			}
			else
			{
				inWriter.Write(lContent.LongLength);
			}
			inWriter.Write(ComputeChecksum(lContent));
			inWriter.Write(lContent);
			writer = null;
		}

		/// <summary>
		/// 64-bit FNV-1a hash of the bytes.
		/// </summary>
		internal static ulong ComputeChecksum(byte[] inBytes)
		{
			ulong lHash = 14695981039346656037UL;
			foreach (byte lByte in inBytes)
				lHash = (lHash ^ lByte) * 1099511628211UL;
			return lHash;
		}

		#endregion
	}
}
