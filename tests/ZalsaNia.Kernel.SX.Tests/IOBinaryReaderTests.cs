/*
 * Checks that the kernel BinaryReader throws EndOfStreamException when a stream ends early. The
 * cases are a string cut short, a length larger than the bytes left, a compressed block missing
 * its last byte, and an integer with only two bytes left. The bytes written are a string,
 * int.MaxValue used as a length, and a Deflate block of 100 zero bytes; each read then runs on a
 * shortened copy.
 */
using Xunit;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.SX.Tests
{
	public class IOBinaryReaderTests
	{
		[Fact]
		public void AStreamCutShortIsRefused()
		{
			System.IO.MemoryStream lStream = new System.IO.MemoryStream();
			BinaryWriter lWriter = new BinaryWriter(lStream);
			lWriter.Write("ZalsaNia");
			lWriter.Write(int.MaxValue);
			Compressor lCompressor = new Compressor(Version.Empty);
			lCompressor.PrepareStream(lWriter, CompressionType.Deflate);
			lCompressor.Writer.Write(new byte[100]);
			lCompressor.CloseStream(lWriter);
			byte[] lBytes = lStream.ToArray();

			// Five bytes end before the written string does.
			BinaryReader lCutString = new BinaryReader(new System.IO.MemoryStream(lBytes, 0, 5));
			Assert.Throws<System.IO.EndOfStreamException>(() => lCutString.ReadString());

			BinaryReader lReader = new BinaryReader(new System.IO.MemoryStream(lBytes, 0, lBytes.Length - 1));
			lReader.ReadString();
			long lLengthPosition = lReader.Position;
			// A length read from a damaged file is refused before a buffer of that size is made.
			Assert.Throws<System.IO.EndOfStreamException>(() => lReader.ReadBytes(lReader.ReadInt32()));
			// Skipping the four length bytes puts the reader at the block, whose last byte lies
			// beyond the shortened end.
			lReader.Position = lLengthPosition + 4;
			Assert.Throws<System.IO.EndOfStreamException>(() => new Decompressor().ReadCompressed(lReader));
			lReader.Position = lReader.Stream.Length - 2;
			Assert.Throws<System.IO.EndOfStreamException>(() => lReader.ReadInt32());
		}
	}
}
