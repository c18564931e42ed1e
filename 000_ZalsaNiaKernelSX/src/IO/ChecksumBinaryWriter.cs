using System;
using System.IO;

namespace ZalsaNia.Kernel.SX.IO
{
	/// <summary>
	/// A <see cref="BinaryWriter"/> that, while <see cref="EnablesChecksum"/> is set, folds every byte it writes into
	/// <see cref="Checksum"/>: the XOR of the 64-bit words the bytes form at their offset in the stream (little-endian,
	/// words aligned on 8 bytes), the sum the document checksummer recomputes from the file.
	/// </summary>
	public class ChecksumBinaryWriter : BinaryWriter
	{
		#region Fields

		private readonly ChecksumStream mChecksumStream;

		#endregion

		#region Constructors

		public ChecksumBinaryWriter(Stream inStream)
			: this(new ChecksumStream(inStream))
		{
		}

		private ChecksumBinaryWriter(ChecksumStream inChecksumStream)
			: base(inChecksumStream)
		{
			mChecksumStream = inChecksumStream;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Whether written bytes are folded into <see cref="Checksum"/>; turned off before seeking back to patch the stored sum.
		/// </summary>
		public bool EnablesChecksum
		{
			get { return mChecksumStream.EnablesChecksum; }
			set { mChecksumStream.EnablesChecksum = value; }
		}

		public ulong Checksum => mChecksumStream.Checksum;

		#endregion

		#region Methods

		/// <summary>
		/// Folds <paramref name="inCount"/> bytes, the first of which lies at <paramref name="inPosition"/>, into <paramref name="inChecksum"/>.
		/// </summary>
		internal static ulong AddToChecksum(ulong inChecksum, long inPosition, byte[] inBuffer, int inIndex, int inCount)
		{
			for (int lIx = 0; lIx < inCount; lIx++)
				inChecksum ^= (ulong)inBuffer[inIndex + lIx] << (int)((inPosition + lIx) & 7) * 8;
			return inChecksum;
		}

		#endregion

		#region ChecksumStream

		/// <summary>
		/// Passes writes on to the stream it wraps, summing them on the way.
		/// </summary>
		private class ChecksumStream : Stream
		{
			private readonly Stream mStream;

			public bool EnablesChecksum;

			public ulong Checksum;

			public ChecksumStream(Stream inStream)
			{
				mStream = inStream;
			}

			public override bool CanRead => false;

			public override bool CanSeek => mStream.CanSeek;

			public override bool CanWrite => true;

			public override long Length => mStream.Length;

			public override long Position
			{
				get { return mStream.Position; }
				set { mStream.Position = value; }
			}

			public override void Write(byte[] inBuffer, int inIndex, int inCount)
			{
				if (EnablesChecksum)
					Checksum = AddToChecksum(Checksum, mStream.Position, inBuffer, inIndex, inCount);
				mStream.Write(inBuffer, inIndex, inCount);
			}

			public override void Flush()
			{
				mStream.Flush();
			}

			public override long Seek(long inOffset, SeekOrigin inOrigin) => mStream.Seek(inOffset, inOrigin);

			public override void SetLength(long inLength)
			{
				mStream.SetLength(inLength);
			}

			public override int Read(byte[] outBuffer, int inIndex, int inCount)
			{
				throw new NotSupportedException();
			}

			protected override void Dispose(bool inDisposing)
			{
				if (inDisposing)
					mStream.Dispose();
				base.Dispose(inDisposing);
			}
		}

		#endregion
	}
}
