using System;
using System.IO;
using System.IO.Compression;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// Reads a block written by a <see cref="Compressor"/>.
	/// </summary>
	public sealed class Decompressor
	{
		/// <summary>
		/// Reads the block at the position of <paramref name="inReader"/>, which is left after it, and returns a reader of its
		/// content. Throws <see cref="BadReadChecksumException"/> when the block is damaged.
		/// </summary>
		public IReader ReadCompressed(IReader inReader)
		{
			CompressionType lType = ReadHeader(inReader, out long lLength, out ulong lChecksum);
			byte[] lContent = inReader.ReadBytes(checked((int)lLength));
			if (lContent.Length != lLength || Compressor.ComputeChecksum(lContent) != lChecksum)
				throw new BadReadChecksumException("The checksum of the data read is wrong: the file is damaged.");
			if (lType == CompressionType.Deflate)
			{
				using (MemoryStream lInflated = new MemoryStream())
				{
					using (DeflateStream lDeflate = new DeflateStream(new MemoryStream(lContent), CompressionMode.Decompress))
						lDeflate.CopyTo(lInflated);
					lContent = lInflated.ToArray();
				}
			}
			return new BlockReader(lContent, inReader.FileVersion);
		}

		/// <summary>
		/// Reads the header of an uncompressed block, leaving <paramref name="inReader"/> on its content, to be read directly.
		/// </summary>
		public void CheckUncompressedBlock(IReader inReader)
		{
			if (ReadHeader(inReader, out long lLength, out ulong lChecksum) != CompressionType.None)
				throw new InvalidDataException("The block is compressed.");
		}

		private static CompressionType ReadHeader(IReader inReader, out long outLength, out ulong outChecksum)
		{
			byte lTypeByte = inReader.ReadByte();
			CompressionType lType = (CompressionType)(lTypeByte & ~Compressor.CompressedLengthFlag);
			if (lType != CompressionType.None && lType != CompressionType.Deflate)
				throw new BadReadChecksumException("Unknown block type " + lTypeByte + ": the file is damaged.");
			if ((lTypeByte & Compressor.CompressedLengthFlag) != 0)
			{
				outLength = 0;
				for (int lShift = 0; ; lShift += 7)
				{
					byte lByte = inReader.ReadByte();
					outLength |= (long)(lByte & 0x7F) << lShift;
					if ((lByte & 0x80) == 0)
						break;
				}
			}
			else
			{
				outLength = inReader.ReadInt64();
			}
			outChecksum = inReader.ReadUInt64();
			return lType;
		}
	}
}
