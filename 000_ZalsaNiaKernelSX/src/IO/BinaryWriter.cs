/*
 * Wraps a System.IO.BinaryWriter over the caller's stream behind IWriter, so that the kernel's
 * writable types write in the format BinaryReader reads. Position and Stream pass through to the
 * underlying stream, and FileVersion is only carried along for callers. Close closes the wrapped
 * writer and, with it, the stream.
 */
using System.IO;
using System.Text;

namespace ZalsaNia.Kernel.SX.IO
{
	/// <summary>
	/// Writes values to a stream: little-endian numbers and length-prefixed UTF-8 strings, read back by <see cref="BinaryReader"/>.
	/// </summary>
	public class BinaryWriter : IWriter
	{
		#region Fields

		private readonly System.IO.BinaryWriter mWriter;

		private Version mFileVersion;

		#endregion

		#region Constructors

		public BinaryWriter(Stream inStream)
		{
			// UTF-8 must match the encoding BinaryReader uses, or strings read back wrong; with no
			// leave-open flag, closing this writer also closes the stream.
			mWriter = new System.IO.BinaryWriter(inStream, Encoding.UTF8);
			mFileVersion = Version.Current;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Version whose layout is written; a copy of an older file keeps that file's version.
		/// </summary>
		public Version FileVersion
		{
			get { return mFileVersion; }
			set { mFileVersion = value; }
		}

		public long Position
		{
			get { return mWriter.BaseStream.Position; }
			// Setting this moves where the next write lands, so the stream must be seekable.
			set { mWriter.BaseStream.Position = value; }
		}

		public Stream Stream => mWriter.BaseStream;

		#endregion

		#region Methods

		public void Write(bool inValue) => mWriter.Write(inValue);

		public void Write(byte inValue) => mWriter.Write(inValue);

		public void Write(sbyte inValue) => mWriter.Write(inValue);

		/// <summary>
		/// The bytes go out with no count before them, so the reader must know the count, as
		/// Guid.Read reads 16.
		/// </summary>
		public void Write(byte[] inValue) => mWriter.Write(inValue);

		public void Write(byte[] inValue, int inIndex, int inCount) => mWriter.Write(inValue, inIndex, inCount);

		public void Write(char inValue) => mWriter.Write(inValue);

		public void Write(short inValue) => mWriter.Write(inValue);

		public void Write(ushort inValue) => mWriter.Write(inValue);

		public void Write(int inValue) => mWriter.Write(inValue);

		public void Write(uint inValue) => mWriter.Write(inValue);

		public void Write(long inValue) => mWriter.Write(inValue);

		public void Write(ulong inValue) => mWriter.Write(inValue);

		public void Write(float inValue) => mWriter.Write(inValue);

		public void Write(double inValue) => mWriter.Write(inValue);

		public void Write(decimal inValue) => mWriter.Write(inValue);

		/// <summary>
		/// The prefix is the UTF-8 byte count in 7-bit groups; a null string throws
		/// ArgumentNullException.
		/// </summary>
		public void Write(string inValue) => mWriter.Write(inValue);

		public void Flush()
		{
			mWriter.Flush();
		}

		public void Close()
		{
			mWriter.Close();
		}

		#endregion
	}
}
