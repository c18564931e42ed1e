namespace ZalsaNia.Kernel.SX.Csv
{
	/// <summary>
	/// Options of a CSV document: the text between two fields and the encoding of the file.
	/// </summary>
	public class CsvDocumentOptions
	{
		/// <summary>
		/// Text written between two fields.
		/// </summary>
		public string Separator { get; set; } = ";";

		/// <summary>
		/// Encoding of the file.
		/// </summary>
		public System.Text.Encoding Encoding { get; set; } = System.Text.Encoding.UTF8;
	}
}
