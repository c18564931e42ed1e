/*
 * Checks the Compressor and Decompressor block format. A block written between two plain integers
 * is read back whole, whether it was Deflate-compressed or stored. The outer reader ends just past
 * the block, and the block's reader takes the outer reader's file version. CheckUncompressedBlock
 * reads a stored block in place but refuses a compressed one. A flipped byte fails both the block
 * checksum and the file checksum kept by ChecksumBinaryWriter.
 */
using Xunit;
using ZalsaNia.Kernel.SX.IO;
using Version = ZalsaNia.Kernel.SX.Version;

namespace ZalsaNia.Kernel.SX.Tests
{
	public class IOCompressionTests
	{
		/// <summary>
		/// Writes 7, a block of <paramref name="inCompressionType"/> holding 1000 times "abc" and 99, then 8.
		/// </summary>
		private static byte[] WriteBlockBetweenValues(CompressionType inCompressionType, bool inCompressesLength)
		{
			System.IO.MemoryStream lStream = new System.IO.MemoryStream();
			BinaryWriter lWriter = new BinaryWriter(lStream);
			lWriter.Write(7);
			Compressor lCompressor = new Compressor(new Version(7, 18, 300, 0));
			// The tests pair this flag with the compression type: true with Deflate, false with
			// None.
			lCompressor.DoesCompressBlockLength = inCompressesLength;
			lCompressor.PrepareStream(lWriter, inCompressionType);
			for (int lIx = 0; lIx < 1000; lIx++)
				lCompressor.Writer.Write("abc");
			lCompressor.Writer.Write(99);
			lCompressor.CloseStream(lWriter);
			lWriter.Write(8);
			return lStream.ToArray();
		}

		[Theory]
		[InlineData(CompressionType.Deflate, true)]
		[InlineData(CompressionType.None, false)]
		public void BlockIsReadBackAndTheReaderLeftAfterIt(CompressionType inCompressionType, bool inCompressesLength)
		{
			byte[] lBytes = WriteBlockBetweenValues(inCompressionType, inCompressesLength);
			// 1000 copies of the same short string compress well, so with Deflate the whole output
			// must be under 1000 bytes.
			if (inCompressionType == CompressionType.Deflate)
				Assert.True(lBytes.Length < 1000);

			BinaryReader lReader = new BinaryReader(new System.IO.MemoryStream(lBytes));
			lReader.FileVersion = new Version(7, 16, 1, 0);
			Assert.Equal(7, lReader.ReadInt32());
			IReader lBlockReader = new Decompressor().ReadCompressed(lReader);
			// The block reader reports the outer reader's version (7.16.1), not the 7.18.300 given
			// to the Compressor that wrote the block.
			Assert.Equal(new Version(7, 16, 1, 0), lBlockReader.FileVersion);
			for (int lIx = 0; lIx < 1000; lIx++)
				Assert.Equal("abc", lBlockReader.ReadString());
			Assert.Equal(99, lBlockReader.ReadInt32());
			// Reading 8 here proves that ReadCompressed left the outer reader right after the
			// block.
			Assert.Equal(8, lReader.ReadInt32());
		}

		[Fact]
		public void UncompressedBlockIsReadInPlaceButACompressedOneIsRefused()
		{
			BinaryReader lReader = new BinaryReader(new System.IO.MemoryStream(WriteBlockBetweenValues(CompressionType.None, false)));
			lReader.ReadInt32();
			// For a stored block the outer reader itself is left at the block's content, so the
			// next string is read straight from it.
			new Decompressor().CheckUncompressedBlock(lReader);
			Assert.Equal("abc", lReader.ReadString());

			BinaryReader lCompressedReader = new BinaryReader(new System.IO.MemoryStream(WriteBlockBetweenValues(CompressionType.Deflate, true)));
			lCompressedReader.ReadInt32();
			Assert.Throws<System.IO.InvalidDataException>(() => new Decompressor().CheckUncompressedBlock(lCompressedReader));
		}

		[Fact]
		public void AChangedByteFailsTheBlockChecksumAndTheFileChecksum()
		{
			byte[] lBytes = WriteBlockBetweenValues(CompressionType.None, false);
			// The flipped byte lies inside the block, ahead of the trailing integer.
			lBytes[lBytes.Length - 20] ^= 0x10;
			BinaryReader lReader = new BinaryReader(new System.IO.MemoryStream(lBytes));
			lReader.ReadInt32();
			Assert.Throws<BadReadChecksumException>(() => new Decompressor().ReadCompressed(lReader));
			// Offset 4 is just after the leading integer 7, where the block starts.
			lReader.Position = 4;
			Assert.Throws<BadReadChecksumException>(() => new Decompressor().CheckUncompressedBlock(lReader));

			System.IO.MemoryStream lFile = new System.IO.MemoryStream();
			ChecksumBinaryWriter lWriter = new ChecksumBinaryWriter(lFile);
			lWriter.Write("ZalsaNia");
			// Only bytes written while EnablesChecksum is on are counted. The leading 9-byte
			// string is not, so the check is computed from offset 9.
			lWriter.EnablesChecksum = true;
			lWriter.Write(lBytes);
			lWriter.Write(3.25);
			lWriter.EnablesChecksum = false;
			byte[] lFileBytes = lFile.ToArray();
			Assert.Equal(IOPersistenceTests.ComputeFileChecksum(lFileBytes, 9), lWriter.Checksum);
			// The byte flipped here belongs to the double written last, so the recomputed XOR no
			// longer equals the writer's checksum.
			lFileBytes[lFileBytes.Length - 3] ^= 0x01;
			Assert.NotEqual(IOPersistenceTests.ComputeFileChecksum(lFileBytes, 9), lWriter.Checksum);
		}
	}
}
