using System.IO;
using System.Text;

namespace ZalsaNia.Kernel.SX.Diagnostics
{
	/// <summary>
	/// Conversions for downloaded data.
	/// </summary>
	public static class Helpers
	{
		/// <summary>
		/// The text of the bytes, in the encoding their byte order mark tells (UTF-8 without one).
		/// </summary>
		public static string GetStringFromByteArray(byte[] inBytes)
		{
			using (StreamReader lReader = new StreamReader(new MemoryStream(inBytes), Encoding.UTF8, true))
				return lReader.ReadToEnd();
		}
	}
}
