namespace ZalsaNia.Kernel.WX.ErrorReporting
{
	/// <summary>
	/// A running CRC-32 checksum of bytes.
	/// </summary>
	internal interface ICRC32Checksum
	{
		/// <summary>
		/// Adds bytes to the checksum.
		/// </summary>
		void Add(byte[] inBytes);

		/// <summary>
		/// Gets the checksum of the bytes added so far (the 32 bits, as a positive number).
		/// </summary>
		long Checksum { get; }
	}

	/// <summary>
	/// Makes CRC-32 checksums; an error report is identified by the checksum of its stack trace.
	/// </summary>
	internal static class CRC32Checksum
	{
		/// <summary>
		/// A checksum with the Castagnoli polynomial (CRC-32C, reflected 0x82F63B78).
		/// </summary>
		public static ICRC32Checksum CreateCRC32C()
		{
			return new TableChecksum(castagnoliTable);
		}

		private static readonly uint[] castagnoliTable = MakeTable(0x82F63B78u);

		private static uint[] MakeTable(uint inReflectedPolynomial)
		{
			uint[] lTable = new uint[256];
			for (uint i = 0; i < 256; i++)
			{
				uint lValue = i;
				for (int j = 0; j < 8; j++)
				{
					lValue = (lValue & 1) != 0 ? (lValue >> 1) ^ inReflectedPolynomial : lValue >> 1;
				}
				lTable[i] = lValue;
			}
			return lTable;
		}

		private sealed class TableChecksum : ICRC32Checksum
		{
			private readonly uint[] table;
			private uint crc = 0xFFFFFFFFu;

			public TableChecksum(uint[] inTable)
			{
				table = inTable;
			}

			public void Add(byte[] inBytes)
			{
				if (inBytes == null)
				{
					return;
				}
				foreach (byte lByte in inBytes)
				{
					crc = table[(crc ^ lByte) & 0xFF] ^ (crc >> 8);
				}
			}

			public long Checksum
			{
				get { return crc ^ 0xFFFFFFFFu; }
			}
		}
	}
}
