using Xunit;
using ZalsaNia.Kernel.SX.IO;
using Version = ZalsaNia.Kernel.SX.Version;

namespace ZalsaNia.Kernel.SX.Tests
{
	public class CoreCompressorTests
	{
		private static CoreBinaryStreams WriteBlock(CompressionType inType, bool inCompressesLength)
		{
			CoreBinaryStreams lFile = new CoreBinaryStreams();
			Compressor lCompressor = new Compressor(new Version(7, 12, 110, 0)) { DoesCompressBlockLength = inCompressesLength };
			lCompressor.PrepareStream(lFile, inType);
			lCompressor.Writer.Write(3);
			lCompressor.Writer.Write("header");
			lCompressor.CloseStream(lFile);
			lFile.Write("after");
			lFile.Position = 0;
			return lFile;
		}

		[Fact]
		public void BlockReadsBackAndLeavesTheFileAfterIt()
		{
			foreach (CompressionType lType in new[] { CompressionType.None, CompressionType.Deflate })
			{
				CoreBinaryStreams lFile = WriteBlock(lType, lType == CompressionType.Deflate);
				IReader lBlock = new Decompressor().ReadCompressed(lFile);

				Assert.Equal(3, lBlock.ReadInt32());
				Assert.Equal("header", lBlock.ReadString());
				Assert.Equal("after", lFile.ReadString());
			}
		}

		[Fact]
		public void DamagedBlockIsRefused()
		{
			CoreBinaryStreams lFile = WriteBlock(CompressionType.None, false);
			lFile.Stream.Position = 1 + 8 + 8 + 2;
			lFile.Stream.WriteByte(0xFF);
			lFile.Position = 0;

			Assert.Throws<BadReadChecksumException>(() => new Decompressor().ReadCompressed(lFile));
		}

		[Fact]
		public void UncompressedBlockContentIsReadInPlace()
		{
			CoreBinaryStreams lFile = WriteBlock(CompressionType.None, false);
			new Decompressor().CheckUncompressedBlock(lFile);

			Assert.Equal(3, lFile.ReadInt32());
			Assert.Throws<System.IO.InvalidDataException>(() => new Decompressor().CheckUncompressedBlock(WriteBlock(CompressionType.Deflate, false)));
		}
	}
}
