using System.IO;
using System.IO.Compression;

namespace ZalsaNia.Kernel.SX.IO
{
	/// <summary>
	/// Writes a checksummed block: the values written to <see cref="Writer"/> between <see cref="PrepareStream"/> and
	/// <see cref="CloseStream"/> are stored, compressed or not, after a header holding the storage type, the stored
	/// length and the checksum of the bytes written. <see cref="Decompressor"/> reads it back.
	/// </summary>
	/// <remarks>
	/// Block layout: a byte with the <see cref="CompressionType"/>, its high bit set when the length is compressed; the stored
	/// length, as 7-bit groups (low first, high bit = more follow) or as an Int32; the UInt64 checksum of the bytes
	/// written; the stored bytes.
	/// </remarks>
	public class Compressor
	{
		#region Fields

		/// <summary>
		/// Set in the type byte when the length is written as 7-bit groups.
		/// </summary>
		internal const byte CompressedLengthFlag = 0x80;

		private readonly Version mFileVersion;

		private bool mDoesCompressBlockLength = true;

		private CompressionType mCompressionType;

		private MemoryStream mBlockStream;

		private BinaryWriter mWriter;

		#endregion

		#region Constructors

		/// <summary>
		/// <paramref name="inFileVersion"/> is the layout version the block's writer gives its writers.
		/// </summary>
		public Compressor(Version inFileVersion)
		{
			mFileVersion = inFileVersion;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Whether the block length is written in as few bytes as it needs (the default) rather than as an Int32.
		/// </summary>
		public bool DoesCompressBlockLength
		{
			get { return mDoesCompressBlockLength; }
			set { mDoesCompressBlockLength = value; }
		}

		/// <summary>
		/// The writer of the block's values, from <see cref="PrepareStream"/> to <see cref="CloseStream"/>.
		/// </summary>
		public IWriter Writer => mWriter;

		#endregion

		#region Methods

		/// <summary>
		/// Starts a block that <see cref="CloseStream"/> will write to <paramref name="inWriter"/>.
		/// </summary>
		public void PrepareStream(IWriter inWriter, CompressionType inCompressionType)
		{
			mCompressionType = inCompressionType;
			mBlockStream = new MemoryStream();
			mWriter = new BinaryWriter(mBlockStream);
			mWriter.FileVersion = mFileVersion;
		}

		/// <summary>
		/// Writes the block to <paramref name="inWriter"/> and ends it.
		/// </summary>
		public void CloseStream(IWriter inWriter)
		{
			byte[] lBytes = mBlockStream.ToArray();
			ulong lChecksum = ChecksumBinaryWriter.AddToChecksum(0, 0, lBytes, 0, lBytes.Length);
			if (mCompressionType == CompressionType.Deflate)
			{
				MemoryStream lDeflated = new MemoryStream();
				using (DeflateStream lDeflateStream = new DeflateStream(lDeflated, CompressionLevel.Optimal))
					lDeflateStream.Write(lBytes, 0, lBytes.Length);
				lBytes = lDeflated.ToArray();
			}

			inWriter.Write((byte)((byte)mCompressionType | (mDoesCompressBlockLength ? CompressedLengthFlag : 0)));
			if (mDoesCompressBlockLength)
			{
				uint lLength = (uint)lBytes.Length;
				for (; lLength >= 0x80; lLength >>= 7)
					inWriter.Write((byte)(lLength | 0x80));
				inWriter.Write((byte)lLength);
			}
			else
			{
				inWriter.Write(lBytes.Length);
			}
			inWriter.Write(lChecksum);
			inWriter.Write(lBytes);

			mWriter = null;
			mBlockStream = null;
		}

		#endregion
	}
}
