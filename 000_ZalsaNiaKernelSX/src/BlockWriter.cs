using System.IO;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// Writes the content of a <see cref="Compressor"/> block to memory, in the binary layout <see cref="BlockReader"/> reads.
	/// </summary>
	internal sealed class BlockWriter : IWriter
	{
		private readonly MemoryStream stream = new MemoryStream();
		private readonly BinaryWriter writer;

		public BlockWriter(Version inFileVersion)
		{
			FileVersion = inFileVersion;
			writer = new BinaryWriter(stream);
		}

		public Version FileVersion { get; }

		public long Position { get => stream.Position; set => stream.Position = value; }

		public Stream Stream => stream;

		public void Write(bool inValue) => writer.Write(inValue);
		public void Write(byte inValue) => writer.Write(inValue);
		public void Write(sbyte inValue) => writer.Write(inValue);
		public void Write(byte[] inValue) => writer.Write(inValue);
		public void Write(byte[] inValue, int inIndex, int inCount) => writer.Write(inValue, inIndex, inCount);
		public void Write(char inValue) => writer.Write(inValue);
		public void Write(short inValue) => writer.Write(inValue);
		public void Write(ushort inValue) => writer.Write(inValue);
		public void Write(int inValue) => writer.Write(inValue);
		public void Write(uint inValue) => writer.Write(inValue);
		public void Write(long inValue) => writer.Write(inValue);
		public void Write(ulong inValue) => writer.Write(inValue);
		public void Write(float inValue) => writer.Write(inValue);
		public void Write(double inValue) => writer.Write(inValue);
		public void Write(decimal inValue) => writer.Write(inValue);
		public void Write(string inValue) => writer.Write(inValue ?? string.Empty);
		public void Flush() => writer.Flush();
		public void Close() => writer.Flush();

		/// <summary>
		/// The bytes written.
		/// </summary>
		public byte[] ToArray()
		{
			writer.Flush();
			return stream.ToArray();
		}
	}
}
