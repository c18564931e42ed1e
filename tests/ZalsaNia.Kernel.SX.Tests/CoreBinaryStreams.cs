using System.IO;
using ZalsaNia.Kernel.SX.IO;
using Version = ZalsaNia.Kernel.SX.Version;

namespace ZalsaNia.Kernel.SX.Tests
{
	/// <summary>
	/// IWriter and IReader over a BinaryWriter/BinaryReader, for the tests of types written through them.
	/// </summary>
	internal sealed class CoreBinaryStreams : IWriter, IReader
	{
		private readonly MemoryStream stream = new MemoryStream();
		private readonly BinaryWriter writer;
		private readonly BinaryReader reader;

		public CoreBinaryStreams()
		{
			writer = new BinaryWriter(stream);
			reader = new BinaryReader(stream);
		}

		public Version FileVersion { get; set; } = Version.Current;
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
		public void Write(string inValue) => writer.Write(inValue);
		public void Flush() => writer.Flush();
		public void Close() { }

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
	}
}
