using System.Collections.Generic;

namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// Builds a <see cref="CString"/> character by character.
	/// </summary>
	public class CStringBuilder
	{
		#region Fields

		private readonly List<byte> mCharacters;

		#endregion

		#region Constructors

		public CStringBuilder()
		{
			mCharacters = new List<byte>();
		}

		public CStringBuilder(int inCapacity)
		{
			mCharacters = new List<byte>(inCapacity);
		}

		#endregion

		#region Properties

		public int Count => mCharacters.Count;

		public byte this[int inIndex] => mCharacters[inIndex];

		#endregion

		#region Methods

		public void Add(byte inCharacter)
		{
			mCharacters.Add(inCharacter);
		}

		public void Add(CString inString)
		{
			mCharacters.AddRange(inString.Array);
		}

		/// <summary>
		/// Adds the low byte of each character of <paramref name="inString"/>.
		/// </summary>
		public void Add(string inString)
		{
			foreach (char lCharacter in inString)
				mCharacters.Add((byte)lCharacter);
		}

		/// <summary>
		/// Adds the <paramref name="inCount"/> characters of <paramref name="inString"/> from <paramref name="inStart"/>.
		/// </summary>
		public void AddRange(CString inString, int inStart, int inCount)
		{
			for (int lIx = inStart; lIx < inStart + inCount; lIx++)
				mCharacters.Add(inString.Array[lIx]);
		}

		public void Insert(int inIndex, byte inCharacter)
		{
			mCharacters.Insert(inIndex, inCharacter);
		}

		/// <summary>
		/// Inserts <paramref name="inCount"/> times <paramref name="inCharacter"/> at <paramref name="inIndex"/>.
		/// </summary>
		public void InsertMulti(int inIndex, int inCount, byte inCharacter)
		{
			mCharacters.InsertRange(inIndex, new byte[inCount]);
			for (int lIx = inIndex; lIx < inIndex + inCount; lIx++)
				mCharacters[lIx] = inCharacter;
		}

		public void RemoveRange(int inIndex, int inCount)
		{
			mCharacters.RemoveRange(inIndex, inCount);
		}

		public void ReplaceAt(int inIndex, byte inCharacter)
		{
			mCharacters[inIndex] = inCharacter;
		}

		public void Clear()
		{
			mCharacters.Clear();
		}

		public CString ToCString()
		{
			return new CString(mCharacters.ToArray());
		}

		public override string ToString()
		{
			return ToCString().ToString();
		}

		#endregion
	}
}
