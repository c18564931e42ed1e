using System.IO;
using System.IO.Compression;

namespace ZalsaNia.Kernel.SX.IO
{
	/// <summary>
	/// Reads a block written by <see cref="Compressor"/> and checks it against its checksum.
	/// </summary>
	public class Decompressor
	{
		#region Methods

		/// <summary>
		/// Reads the block at the position of <paramref name="inReader"/>, which is left after it.
		/// </summary>
		/// <returns>A reader of the block's values, with the file version of <paramref name="inReader"/>.</returns>
		/// <exception cref="BadReadChecksumException">The block's bytes do not give its checksum.</exception>
		public IReader ReadCompressed(IReader inReader)
		{
			CompressionType lCompressionType;
			ulong lChecksum;
			byte[] lBytes = inReader.ReadBytes(ReadHeader(inReader, out lCompressionType, out lChecksum));
			if (lCompressionType == CompressionType.Deflate)
			{
				MemoryStream lInflated = new MemoryStream();
				using (DeflateStream lDeflateStream = new DeflateStream(new MemoryStream(lBytes, false), CompressionMode.Decompress))
					lDeflateStream.CopyTo(lInflated);
				lBytes = lInflated.ToArray();
			}
			CheckChecksum(lBytes, lChecksum);

			BinaryReader lReader = new BinaryReader(new MemoryStream(lBytes, false));
			lReader.FileVersion = inReader.FileVersion;
			return lReader;
		}

		/// <summary>
		/// Checks that the block at the position of <paramref name="inReader"/> is stored uncompressed and matches its
		/// checksum, and leaves <paramref name="inReader"/> on the block's first value so that it reads the values in place.
		/// </summary>
		public void CheckUncompressedBlock(IReader inReader)
		{
			CompressionType lCompressionType;
			ulong lChecksum;
			int lLength = ReadHeader(inReader, out lCompressionType, out lChecksum);
			if (lCompressionType != CompressionType.None)
				throw new InvalidDataException("A " + lCompressionType + " block can not be read in place.");
			long lStart = inReader.Position;
			CheckChecksum(inReader.ReadBytes(lLength), lChecksum);
			inReader.Position = lStart;
		}

		/// <returns>The stored length.</returns>
		private static int ReadHeader(IReader inReader, out CompressionType outCompressionType, out ulong outChecksum)
		{
			byte lType = inReader.ReadByte();
			outCompressionType = (CompressionType)(lType & ~Compressor.CompressedLengthFlag);
			if (outCompressionType != CompressionType.None && outCompressionType != CompressionType.Deflate)
				throw new InvalidDataException("Unknown block compression type: " + (int)outCompressionType + ".");

			int lLength;
			if ((lType & Compressor.CompressedLengthFlag) != 0)
			{
				lLength = 0;
				byte lByte;
				int lShift = 0;
				do
				{
					if (lShift > 28)
						throw new InvalidDataException("Invalid block length.");
					lByte = inReader.ReadByte();
					lLength |= (lByte & 0x7F) << lShift;
					lShift += 7;
				}
				while ((lByte & 0x80) != 0);
			}
			else
			{
				lLength = inReader.ReadInt32();
			}
			if (lLength < 0)
				throw new InvalidDataException("Invalid block length: " + lLength + ".");

			outChecksum = inReader.ReadUInt64();
			return lLength;
		}

		private static void CheckChecksum(byte[] inBytes, ulong inChecksum)
		{
			if (ChecksumBinaryWriter.AddToChecksum(0, 0, inBytes, 0, inBytes.Length) != inChecksum)
				throw new BadReadChecksumException("The block read does not match its checksum: the file is damaged.");
		}

		#endregion
	}
}
