namespace ZalsaNia.Kernel.SX.IO
{
	/// <summary>
	/// Reads the values an <see cref="IWriter"/> wrote, in the same order. Disposing it closes it.
	/// </summary>
	public interface IReader : System.IDisposable
	{
		/// <summary>
		/// Version of the product that wrote the stream; readers branch on it for older layouts.
		/// </summary>
		Version FileVersion { get; set; }

		long Position { get; set; }

		System.IO.Stream Stream { get; }

		bool ReadBoolean();

		byte ReadByte();

		sbyte ReadSByte();

		byte[] ReadBytes(int inCount);

		char ReadChar();

		short ReadInt16();

		ushort ReadUInt16();

		int ReadInt32();

		uint ReadUInt32();

		long ReadInt64();

		ulong ReadUInt64();

		float ReadSingle();

		double ReadDouble();

		decimal ReadDecimal();

		string ReadString();

		void Close();
	}
}
