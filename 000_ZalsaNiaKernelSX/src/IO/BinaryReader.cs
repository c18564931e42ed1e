using System.IO;
using System.Text;

namespace ZalsaNia.Kernel.SX.IO
{
	/// <summary>
	/// Reads from a stream the values a <see cref="BinaryWriter"/> wrote: little-endian numbers and
	/// length-prefixed UTF-8 strings. A stream that ends before a value is complete throws
	/// <see cref="EndOfStreamException"/>.
	/// </summary>
	public class BinaryReader : IReader
	{
		#region Fields

		private readonly System.IO.BinaryReader mReader;

		private Version mFileVersion;

		#endregion

		#region Constructors

		public BinaryReader(Stream inStream)
			: this(inStream, false)
		{
		}

		/// <summary>
		/// With <paramref name="inLeavesOpen"/>, closing the reader leaves <paramref name="inStream"/> open.
		/// </summary>
		public BinaryReader(Stream inStream, bool inLeavesOpen)
		{
			mReader = new System.IO.BinaryReader(inStream, Encoding.UTF8, inLeavesOpen);
		}

		#endregion

		#region Properties

		public Version FileVersion
		{
			get { return mFileVersion; }
			set { mFileVersion = value; }
		}

		public long Position
		{
			get { return mReader.BaseStream.Position; }
			set { mReader.BaseStream.Position = value; }
		}

		public Stream Stream => mReader.BaseStream;

		#endregion

		#region Methods

		public bool ReadBoolean() => mReader.ReadBoolean();

		public byte ReadByte() => mReader.ReadByte();

		public sbyte ReadSByte() => mReader.ReadSByte();

		/// <summary>
		/// Reads exactly <paramref name="inCount"/> bytes; a count beyond the end of a seekable stream throws before any buffer is allocated.
		/// </summary>
		public byte[] ReadBytes(int inCount)
		{
			Stream lStream = mReader.BaseStream;
			long lAvailable = lStream.CanSeek ? lStream.Length - lStream.Position : inCount;
			byte[] lBytes = inCount <= lAvailable ? mReader.ReadBytes(inCount) : null;
			if (lBytes == null || lBytes.Length != inCount)
				throw new EndOfStreamException("Unable to read " + inCount + " bytes: the stream ends before.");
			return lBytes;
		}

		/// <summary>
		/// Reads up to <paramref name="inCount"/> bytes into <paramref name="outBuffer"/>; fewer only at the end of the stream.
		/// </summary>
		/// <returns>The number of bytes read, 0 at the end of the stream.</returns>
		public int ReadBytes(byte[] outBuffer, int inIndex, int inCount)
		{
			int lTotal = 0;
			int lRead;
			while (lTotal < inCount && (lRead = mReader.Read(outBuffer, inIndex + lTotal, inCount - lTotal)) > 0)
				lTotal += lRead;
			return lTotal;
		}

		public char ReadChar() => mReader.ReadChar();

		public short ReadInt16() => mReader.ReadInt16();

		public ushort ReadUInt16() => mReader.ReadUInt16();

		public int ReadInt32() => mReader.ReadInt32();

		public uint ReadUInt32() => mReader.ReadUInt32();

		public long ReadInt64() => mReader.ReadInt64();

		public ulong ReadUInt64() => mReader.ReadUInt64();

		public float ReadSingle() => mReader.ReadSingle();

		public double ReadDouble() => mReader.ReadDouble();

		public decimal ReadDecimal() => mReader.ReadDecimal();

		public string ReadString() => mReader.ReadString();

		public void Close()
		{
			mReader.Close();
		}

		public void Dispose()
		{
			Close();
		}

		#endregion
	}
}
