namespace ZalsaNia.Kernel.SX.IO
{
	/// <summary>
	/// Writes values that an <see cref="IReader"/> reads back in the same order.
	/// </summary>
	public interface IWriter
	{
		/// <summary>
		/// Version of the product that writes the stream.
		/// </summary>
		Version FileVersion { get; }

		long Position { get; set; }

		System.IO.Stream Stream { get; }

		void Write(bool inValue);

		void Write(byte inValue);

		void Write(sbyte inValue);

		void Write(byte[] inValue);

		void Write(byte[] inValue, int inIndex, int inCount);

		void Write(char inValue);

		void Write(short inValue);

		void Write(ushort inValue);

		void Write(int inValue);

		void Write(uint inValue);

		void Write(long inValue);

		void Write(ulong inValue);

		void Write(float inValue);

		void Write(double inValue);

		void Write(decimal inValue);

		void Write(string inValue);

		void Flush();

		void Close();
	}
}
