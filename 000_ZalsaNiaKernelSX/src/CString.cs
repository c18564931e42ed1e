using System;
using System.Text;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// Compact immutable string of one byte a character (the low byte of each char), for the many short texts of
	/// documents such as item monikers. Like a C string, reading at <see cref="Length"/> gives a 0 terminator.
	/// </summary>
	[Serializable]
	public struct CString : IComparable<CString>, IEquatable<CString>, IWritable, IMemoryUsage
	{
		#region Fields

		public static readonly CString Empty = new CString(new byte[0]);

		private readonly byte[] mArray;

		#endregion

		#region Constructors

		/// <summary>
		/// The low byte of each character of <paramref name="inString"/>.
		/// </summary>
		public CString(string inString)
		{
			mArray = new byte[inString.Length];
			for (int lIx = 0; lIx < mArray.Length; lIx++)
				mArray[lIx] = (byte)inString[lIx];
		}

		/// <summary>
		/// Reads a string written by <see cref="Write"/>.
		/// </summary>
		public CString(IReader inReader)
		{
			int lLength = inReader.ReadInt32();
			if (lLength < 0)
				throw new FormatException("Invalid string length: " + lLength + ".");
			mArray = inReader.ReadBytes(lLength);
		}

		/// <summary>
		/// The <paramref name="inLength"/> characters of <paramref name="inString"/> from <paramref name="inStart"/>.
		/// </summary>
		public CString(CString inString, int inStart, int inLength)
		{
			mArray = new byte[inLength];
			System.Array.Copy(inString.Array, inStart, mArray, 0, inLength);
		}

		/// <summary>
		/// Takes <paramref name="inArray"/> as it is.
		/// </summary>
		internal CString(byte[] inArray)
		{
			mArray = inArray;
		}

		#endregion

		#region Properties

		/// <summary>
		/// The characters; not to be changed.
		/// </summary>
		public byte[] Array => mArray ?? Empty.mArray;

		public int Length => mArray == null ? 0 : mArray.Length;

		public bool IsEmpty => Length == 0;

		public byte this[int inIndex] => inIndex == Length ? (byte)0 : mArray[inIndex];

		#endregion

		#region Methods

		/// <summary>
		/// The index of the first <paramref name="inCharacter"/>, or -1.
		/// </summary>
		public int IndexOf(byte inCharacter)
		{
			return System.Array.IndexOf(Array, inCharacter);
		}

		/// <summary>
		/// The index of the <paramref name="inEndCharacter"/> closing the bracket at <paramref name="inStart"/>, skipping
		/// the pairs of that bracket nested in between: for "{a{b}c}d" from 0 and '}', 6.
		/// </summary>
		public int FindNestedEnd(int inStart, byte inEndCharacter)
		{
			byte lStartCharacter = Array[inStart];
			int lCount = 1;
			for (int lIx = inStart + 1; lIx < Length; lIx++)
			{
				if (mArray[lIx] == inEndCharacter)
				{
					if (--lCount == 0)
						return lIx;
				}
				else if (mArray[lIx] == lStartCharacter)
				{
					lCount++;
				}
			}
			throw new FormatException("No closing '" + (char)inEndCharacter + "' for the '" + (char)lStartCharacter + "' at " + inStart + " in \"" + ToString() + "\".");
		}

		/// <summary>
		/// <paramref name="inString"/> with its ending number incremented ("{2,3}9" gives "{2,3}10"), or with "1" appended when it does not end with a digit.
		/// </summary>
		public static CString IncrementEndingNumber(CString inString)
		{
			byte[] lArray = (byte[])inString.Array.Clone();
			int lIx = lArray.Length - 1;
			if (lIx >= 0 && IsDigit(lArray[lIx]))
			{
				for (; lIx >= 0 && lArray[lIx] == '9'; lIx--)
					lArray[lIx] = (byte)'0';
				if (lIx >= 0 && IsDigit(lArray[lIx]))
				{
					lArray[lIx]++;
					return new CString(lArray);
				}
			}
			// A carry out of the first digit, or no digit: a '1' goes before the zeros, or at the end.
			byte[] lResult = new byte[lArray.Length + 1];
			System.Array.Copy(lArray, 0, lResult, 0, lIx + 1);
			lResult[lIx + 1] = (byte)'1';
			System.Array.Copy(lArray, lIx + 1, lResult, lIx + 2, lArray.Length - lIx - 1);
			return new CString(lResult);
		}

		private static bool IsDigit(byte inCharacter)
		{
			return inCharacter >= '0' && inCharacter <= '9';
		}

		/// <summary>
		/// Orders by character codes, a string before the longer strings it begins.
		/// </summary>
		public int CompareTo(CString inOther)
		{
			int lLength = System.Math.Min(Length, inOther.Length);
			for (int lIx = 0; lIx < lLength; lIx++)
			{
				if (mArray[lIx] != inOther.mArray[lIx])
					return mArray[lIx] < inOther.mArray[lIx] ? -1 : 1;
			}
			return Length.CompareTo(inOther.Length);
		}

		public bool Equals(CString inOther)
		{
			return Length == inOther.Length && CompareTo(inOther) == 0;
		}

		public override bool Equals(object inObject)
		{
			return inObject is CString lOther && Equals(lOther);
		}

		public override int GetHashCode()
		{
			int lHash = 17;
			for (int lIx = 0; lIx < Length; lIx++)
				lHash = lHash * 31 + mArray[lIx];
			return lHash;
		}

		public override string ToString()
		{
			StringBuilder lString = new StringBuilder(Length);
			for (int lIx = 0; lIx < Length; lIx++)
				lString.Append((char)mArray[lIx]);
			return lString.ToString();
		}

		/// <summary>
		/// Bytes of the character array (header and characters).
		/// </summary>
		public long FindMemoryUsage()
		{
			return mArray == null ? 0 : 24L + mArray.Length;
		}

		/// <summary>
		/// Writes the length (Int32) and the characters.
		/// </summary>
		public void Write(IWriter inWriter)
		{
			inWriter.Write(Length);
			inWriter.Write(Array);
		}

		public static bool operator ==(CString inLeft, CString inRight) => inLeft.Equals(inRight);

		public static bool operator !=(CString inLeft, CString inRight) => !inLeft.Equals(inRight);

		public static bool operator <(CString inLeft, CString inRight) => inLeft.CompareTo(inRight) < 0;

		public static bool operator >(CString inLeft, CString inRight) => inLeft.CompareTo(inRight) > 0;

		public static bool operator <=(CString inLeft, CString inRight) => inLeft.CompareTo(inRight) <= 0;

		public static bool operator >=(CString inLeft, CString inRight) => inLeft.CompareTo(inRight) >= 0;

		#endregion
	}
}
