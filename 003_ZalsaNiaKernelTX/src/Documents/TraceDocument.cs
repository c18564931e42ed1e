using ZalsaNia.Kernel.SX.Diagnostics;

namespace ZalsaNia.Kernel.TX.Documents
{
	/// <summary>
	/// Writes documents in the trace.
	/// </summary>
	public static class TraceDocument
	{
		/// <summary>
		/// Gets what identifies a document in the trace: its type, its PDM identifier and its file.
		/// </summary>
		/// <param name="inDocument"> document, or null</param>
		/// <returns>text</returns>
		public static string GetDocumentData(IDocument inDocument)
		{
			if (inDocument == null)
			{
				return "null";
			}
			return inDocument.GetType().Name + " PdmDocumentId=" + inDocument.PdmDocumentId + " File=" + inDocument.FileFullName;
		}

		/// <summary>
		/// Writes a line about a document in the trace, after the time.
		/// </summary>
		/// <param name="inDocument"> document</param>
		/// <param name="inText"> text</param>
		public static void WriteTimeAndLine(IDocument inDocument, string inText)
		{
			Trace.WriteTimeAndLine(GetDocumentData(inDocument) + ": " + inText);
		}
	}
}
