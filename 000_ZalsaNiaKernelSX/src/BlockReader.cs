using System.IO;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// Reads the content of a block a <see cref="BlockWriter"/> wrote, from memory.
	/// </summary>
	internal sealed class BlockReader : IReader
	{
		private readonly MemoryStream stream;
		private readonly BinaryReader reader;

		public BlockReader(byte[] inContent, Version inFileVersion)
		{
			stream = new MemoryStream(inContent, false);
			reader = new BinaryReader(stream);
			FileVersion = inFileVersion;
		}

		public Version FileVersion { get; set; }

		public long Position { get => stream.Position; set => stream.Position = value; }

		public Stream Stream => stream;

		public bool ReadBoolean() => reader.ReadBoolean();
		public byte ReadByte() => reader.ReadByte();
		public sbyte ReadSByte() => reader.ReadSByte();
		public byte[] ReadBytes(int inCount) => reader.ReadBytes(inCount);
		public char ReadChar() => reader.ReadChar();
		public short ReadInt16() => reader.ReadInt16();
		public ushort ReadUInt16() => reader.ReadUInt16();
		public int ReadInt32() => reader.ReadInt32();
		public uint ReadUInt32() => reader.ReadUInt32();
		public long ReadInt64() => reader.ReadInt64();
		public ulong ReadUInt64() => reader.ReadUInt64();
		public float ReadSingle() => reader.ReadSingle();
		public double ReadDouble() => reader.ReadDouble();
		public decimal ReadDecimal() => reader.ReadDecimal();
		public string ReadString() => reader.ReadString();
		public void Close() => reader.Dispose();
	}
}
